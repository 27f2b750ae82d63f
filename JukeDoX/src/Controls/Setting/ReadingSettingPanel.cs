/*
 * Edits the TableReadmode of a ReadingSetting through a drop-down bound by a BindingSource. The
 * host assigns Setting, and each choice made in the list is written straight into that object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cydevex.JukeDoX.Playback;

namespace Cydevex.JukeDoX.Controls.Setting
{
    /// <summary>
    /// 読上設定 (ReadingSetting) のページ。
    /// </summary>
    public class ReadingSettingPanel : UserControl
    {
        private readonly BindingSource bindingSource = new BindingSource { DataSource = typeof(ReadingSetting) };
        private readonly ComboBox comboBoxTableReadmode = new ComboBox { Name = "comboBoxTableReadmode", DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private ReadingSetting _Setting;

        public ReadingSettingPanel()
        {
            // Each entry pairs a caption with its XlsxReadmode value. DisplayMember and
            // ValueMember below show Item1 and use Item2 as SelectedValue.
            comboBoxTableReadmode.DataSource = new[]
            {
                Tuple.Create("行ごと", XlsxReadmode.RowFirst),
                Tuple.Create("列ごと", XlsxReadmode.ColumnFirst),
            };
            comboBoxTableReadmode.DisplayMember = "Item1";
            comboBoxTableReadmode.ValueMember = "Item2";
            // OnPropertyChanged writes to the setting as soon as the selection changes, not when
            // the control is validated, so the setting is current without leaving the control.
            comboBoxTableReadmode.DataBindings.Add(new Binding("SelectedValue", bindingSource, nameof(ReadingSetting.TableReadmode), true, DataSourceUpdateMode.OnPropertyChanged));

            var group = new GroupBox { Text = "表の読み上げ設定", Dock = DockStyle.Top, Height = 60 };
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
            flow.Controls.Add(new Label { Text = "表のセルを読む順(&T)", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            flow.Controls.Add(comboBoxTableReadmode);
            group.Controls.Add(flow);
            Controls.Add(group);
            Name = "ReadingSettingPanel";
            Size = new Size(400, 250);
        }

        [Category("JukeDoX"), Description("設定")]
        public ReadingSetting Setting
        {
            get
            {
                return _Setting;
            }
            set
            {
                // Assigning the instance that is already bound returns at once and leaves the
                // bindings untouched.
                if (_Setting == value) return;
                // With no setting, bind to the type so the controls keep their bindings.
                bindingSource.DataSource = (object)value ?? typeof(ReadingSetting);
                _Setting = value;
            }
        }
    }
}
