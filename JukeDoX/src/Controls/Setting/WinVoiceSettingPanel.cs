/*
 * Edits the Windows-voice part of a VoiceSetting: a voice drop-down, rate and volume each shown by
 * a track bar and a number box bound to the same member, and a button that raises
 * MsDictionaryDialogOpen. InitData attaches the setting object. InitGUI fills the voice list from
 * an MSVoiceControl and then re-reads the voice binding so the current value is shown against the
 * new list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cydevex.Voices;
using Cydevex.Voices.MS;

namespace Cydevex.JukeDoX.Controls.Setting
{
    /// <summary>
    /// Windows 音声 (外国語) の設定: 話者、速度、音量と、Windows 音声の辞書を開くボタン。
    /// </summary>
    public class WinVoiceSettingPanel : UserControl
    {
        private readonly BindingSource bindingSource = new BindingSource { DataSource = typeof(VoiceSetting) };
        private readonly ComboBox comboBoxVoice = new ComboBox { Name = "comboBoxVoice", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        /// <summary>
        /// Rate runs from -10 to 10 with a page step of 1. Volume below runs from 0 to 100 with a
        /// page step of 10, the same ranges as the number boxes beside them.
        /// </summary>
        private readonly TrackBar trackBarRate = Bar("trackBarRate", -10, 10, 1);
        private readonly NumericUpDown numericUpDownRate = new NumericUpDown { Name = "numericUpDownRate", Minimum = -10, Maximum = 10, Width = 50 };
        private readonly TrackBar trackBarVolume = Bar("trackBarVolume", 0, 100, 10);
        private readonly NumericUpDown numericUpDownVolume = new NumericUpDown { Name = "numericUpDownVolume", Minimum = 0, Maximum = 100, Width = 50 };
        private readonly Button buttonDictionary = new Button { Name = "buttonDictionary", Text = "辞書(&D)...", AutoSize = true };

        [Category("JukeDoX")]
        [Description("Windows 音声の辞書ダイアログを開く。")]
        public event EventHandler MsDictionaryDialogOpen;

        public WinVoiceSettingPanel()
        {
            // Each rate or volume pair is bound to one member, so a change in either control goes
            // into the same setting property.
            Bind(comboBoxVoice, "SelectedValue", nameof(VoiceSetting.MSVoice));
            Bind(trackBarRate, "Value", nameof(VoiceSetting.MSRate));
            Bind(numericUpDownRate, "Value", nameof(VoiceSetting.MSRate));
            Bind(trackBarVolume, "Value", nameof(VoiceSetting.MSVolume));
            Bind(numericUpDownVolume, "Value", nameof(VoiceSetting.MSVolume));
            buttonDictionary.Click += (s, e) => MsDictionaryDialogOpen?.Invoke(this, EventArgs.Empty);

            var table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 3, RowCount = 4, AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.Controls.Add(Caption("話者(&G)"), 0, 0);
            table.Controls.Add(comboBoxVoice, 1, 0);
            table.SetColumnSpan(comboBoxVoice, 2);
            table.Controls.Add(Caption("速度(&S)"), 0, 1);
            table.Controls.Add(trackBarRate, 1, 1);
            table.Controls.Add(numericUpDownRate, 2, 1);
            table.Controls.Add(Caption("音量(&V)"), 0, 2);
            table.Controls.Add(trackBarVolume, 1, 2);
            table.Controls.Add(numericUpDownVolume, 2, 2);
            table.Controls.Add(buttonDictionary, 0, 3);
            table.SetColumnSpan(buttonDictionary, 2);
            Controls.Add(table);
            Name = "WinVoiceSettingPanel";
            Size = new Size(400, 250);
        }

        /// <summary>
        /// 設定を結び付ける (null は結び付けない)。
        /// </summary>
        public void InitData(VoiceSetting value)
        {
            // A null value binds to the type, which keeps the bindings alive with no object behind
            // them. For a real setting, each property change resets all bindings, so after the
            // rate box is set to 3 the rate track bar also shows 3.
            bindingSource.DataSource = (object)value ?? typeof(VoiceSetting);
            // Under Mono a control's write does not make the other control bound to the same value re-read it.
            if (value != null)
                value.PropertyChanged += (s, e) => bindingSource.ResetBindings(false);
        }

        /// <summary>
        /// インストールされている話者を選べるようにする。
        /// </summary>
        public void InitGUI(MSVoiceControl ms)
        {
            var voices = ms.GetVoices().ToArray();
            // Each item shows the voice name followed by its culture name in parentheses, while
            // SelectedValue, and through it MSVoice, holds only the name.
            comboBoxVoice.DataSource = voices.Select(v => Tuple.Create($"{v.Name} ({v.Culture.Name})", v.Name)).ToArray();
            comboBoxVoice.DisplayMember = "Item1";
            comboBoxVoice.ValueMember = "Item2";
            // No voice chosen reads with the default voice, the first one: it is shown as chosen.
            var binding = comboBoxVoice.DataBindings["SelectedValue"];
            // With no installed voices the null value stays null, so an unset MSVoice selects
            // nothing.
            binding.NullValue = voices.FirstOrDefault()?.Name;
            // Re-reading applies the new null value and the new item list to the current setting
            // at once.
            binding.ReadValue();
        }

        private void Bind(Control c, string property, string member)
        {
            c.DataBindings.Add(new Binding(property, bindingSource, member, true, DataSourceUpdateMode.OnPropertyChanged));
        }

        private static TrackBar Bar(string name, int min, int max, int large)
        {
            // AutoSize is off, so the fixed 25-pixel height holds and the bar stays short inside
            // its table row.
            return new TrackBar { Name = name, Minimum = min, Maximum = max, LargeChange = large, TickStyle = TickStyle.None, AutoSize = false, Height = 25, Dock = DockStyle.Fill };
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        }
    }
}
