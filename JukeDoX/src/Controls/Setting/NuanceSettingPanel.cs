/*
 * Lists the voices of a NuanceSAPIVoices source as display text and raises OpenNuanceDic when the
 * dictionary button is clicked. The host must call InitGUI to fill the list and must handle the
 * event to open a dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cydevex.Voices.Nuance.SAPI;

namespace Cydevex.JukeDoX.Controls.Setting
{
    /// <summary>
    /// Nuance 音声のページ: インストールされている Nuance 音声と、そのユーザー辞書を開くボタン。
    /// </summary>
    public class NuanceSettingPanel : UserControl
    {
        private readonly ListBox listBoxVoices = new ListBox { Name = "listBoxVoices", Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Button buttonDictionary = new Button { Name = "buttonDictionary", Text = "ユーザー辞書(&D)...", AutoSize = true };

        [Category("JukeDoX")]
        [Description("Nuance辞書設定ダイアログを開く。")]
        public event EventHandler OpenNuanceDic;

        public NuanceSettingPanel()
        {
            // Handlers receive the panel as sender, not the button, and get empty event arguments.
            buttonDictionary.Click += (s, e) => OpenNuanceDic?.Invoke(this, EventArgs.Empty);
            var group = new GroupBox { Text = "Nuance 音声", Dock = DockStyle.Fill };
            group.Controls.Add(listBoxVoices);
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            bottom.Controls.Add(buttonDictionary);
            // The fill group is added before the bottom strip, so WinForms docks the strip first
            // and the group takes the space that is left.
            Controls.Add(group);
            Controls.Add(bottom);
            Name = "NuanceSettingPanel";
            Size = new Size(400, 250);
        }

        public void InitGUI(NuanceSAPIVoices nuance)
        {
            // Each entry is the voice name followed by its culture name in parentheses, and the
            // list holds only these strings.
            listBoxVoices.DataSource = nuance.GetVoices().Select(v => $"{v.Name} ({v.Culture.Name})").ToArray();
        }
    }
}
