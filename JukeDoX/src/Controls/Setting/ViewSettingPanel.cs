/*
 * Edits a ViewSetting. Zoom and image display are two-way bound through a BindingSource, while the
 * font is chosen in a FontDialog and its name is written to a label by hand. Setting swaps the
 * bound object and moves the PropertyChanged subscription from the old setting to the new one, so
 * the font label follows TextFont changes while that setting is assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cydevex.JukeDoX.Controls.Setting
{
    /// <summary>
    /// 表示設定 (ViewSetting) のページ: 表示倍率、文字のフォント、画像の表示。
    /// </summary>
    public class ViewSettingPanel : UserControl
    {
        private readonly BindingSource bindingSource = new BindingSource { DataSource = typeof(ViewSetting) };
        /// <summary>
        /// The zoom box accepts 0.5 to 5 in steps of 0.5 and shows one decimal place.
        /// </summary>
        private readonly NumericUpDown numericUpDownZoom = new NumericUpDown { Name = "numericUpDownZoom", DecimalPlaces = 1, Increment = 0.5m, Minimum = 0.5m, Maximum = 5m, Width = 60 };
        private readonly Label labelFontName = new Label { Name = "labelFontName", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
        private readonly Button buttonFont = new Button { Name = "buttonFont", Text = "フォント(&F)...", AutoSize = true };
        private readonly CheckBox checkBoxShowImage = new CheckBox { Name = "checkBoxShowImage", Text = "画像を表示する(&M)", AutoSize = true };
        private ViewSetting _Setting;

        public ViewSettingPanel()
        {
            // Value and Checked write back on every change because of OnPropertyChanged.
            numericUpDownZoom.DataBindings.Add(new Binding("Value", bindingSource, nameof(ViewSetting.ZoomRatio), true, DataSourceUpdateMode.OnPropertyChanged));
            checkBoxShowImage.DataBindings.Add(new Binding("Checked", bindingSource, nameof(ViewSetting.ShowImage), true, DataSourceUpdateMode.OnPropertyChanged));
            buttonFont.Click += buttonFont_Click;

            var group = new GroupBox { Text = "文書の表示設定", Dock = DockStyle.Top, Height = 130 };
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.Controls.Add(new Label { Text = "表示倍率(&Z)", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(numericUpDownZoom, 1, 0);
            table.Controls.Add(buttonFont, 0, 1);
            table.Controls.Add(labelFontName, 1, 1);
            table.Controls.Add(checkBoxShowImage, 0, 2);
            table.SetColumnSpan(checkBoxShowImage, 2);
            group.Controls.Add(table);
            Controls.Add(group);
            Name = "ViewSettingPanel";
            Size = new Size(400, 250);
        }

        [Category("JukeDoX"), Description("設定")]
        public ViewSetting Setting
        {
            get
            {
                return _Setting;
            }
            set
            {
                if (_Setting == value) return;
                // With no setting, bind to the type so the controls keep their bindings.
                bindingSource.DataSource = (object)value ?? typeof(ViewSetting);
                // The old setting is unsubscribed before the field is replaced, so a setting that
                // is no longer shown cannot keep updating this label.
                if (_Setting != null) _Setting.PropertyChanged -= Setting_PropertyChanged;
                _Setting = value;
                if (_Setting != null) _Setting.PropertyChanged += Setting_PropertyChanged;
                // Refreshes the label for the new setting right away, or shows the default caption
                // when the new value is null.
                ShowFontName();
            }
        }

        // The font's name is shown by hand: Mono's binding of a Font to a label's text throws.
        private void Setting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewSetting.TextFont)) ShowFontName();
        }

        private void ShowFontName()
        {
            // A null setting and a null TextFont both fall back to the default caption.
            labelFontName.Text = _Setting?.TextFont?.Name ?? "既定のフォント";
        }

        private void buttonFont_Click(object sender, EventArgs e)
        {
            // Without a setting there is no place to store the chosen font, so the dialog is not
            // shown.
            if (_Setting == null) return;
            // The dialog opens on the current font, or on the panel's own font when none is set.
            // The using block disposes the dialog after the choice is made.
            using (var d = new FontDialog { Font = _Setting.TextFont ?? Font })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                    _Setting.TextFont = d.Font;
            }
        }
    }
}
