/*
 * Hosts the settings screen: an engine combo bound to the voice settings' default engine above a
 * tab control with one panel per settings section. The host calls InitGUI with the voice control
 * and encoder to fill the combo and prepare the engine panels, and calls InitData with a
 * SettingManager to give each panel its section. Picking an engine switches to that engine's tab
 * and records it as the default. The shared context menu resets the section of the tab it was
 * opened on. Dialog requests from the child panels are raised again as this control's own events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cydevex.Audio;
using Cydevex.JukeDoX.Controls;
using Cydevex.JukeDoX.Controls.Setting;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Controls
{
    /// <summary>
    /// Engine selector plus one tab per settings area, all working on a single SettingManager
    /// handed in by InitData.
    /// </summary>
    internal class SettingPanel : UserControl
    {
        /// <summary>
        /// Null until InitData runs. The save and combo handlers check for null, but the reset
        /// handler does not.
        /// </summary>
        SettingManager setting;
        /// <summary>
        /// Set by InitGUI and read only when the SAPI page is reset.
        /// </summary>
        VoiceControl voiceControl;

        /// <summary>
        /// Owns the context menu and the binding source, so Dispose releases both through it.
        /// </summary>
        private IContainer components;
        private ComboBox comboBoxEngine;
        private Label labelEngine;
        private TabControl tabControl;
        private TabPage tabPageJPN;
        private TabPage tabPageWinVoice;
        private TabPage tabPageNuance;
        private TabPage tabPageSave;
        private TabPage tabPageReading;
        private TabPage tabPageView;
        private TabPage tabPageLoad;
        private HitachiSettingPanel hitachiSettingPanel;
        private WinVoiceSettingPanel winVoiceSettingPanel;
        private LoadSettingPanel loadSettingPanel;
        private SaveSettingPanel saveSettingPanel;
        private ViewSettingPanel viewSettingPanel;
        private TableLayoutPanel tableLayoutPanel;
        private JDButton jdButtonSave;
        private BindingSource bindingSource;
        private ReadingSettingPanel readingSettingPanel;
        private NuanceSettingPanel nuanceSettingPanel;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem resetPageSettingToolStripMenuItem;

        /// <summary>
        /// This control opens none of these dialogs itself; a host must subscribe to react to the
        /// child panels' buttons.
        /// </summary>
        [Category("JukeDoX")]
        [Description("日立辞書設定ダイアログ")]
        public event EventHandler HitachiDictDialogOpen;
        [Category("JukeDoX")]
        [Description("日立記号読みダイアログ")]
        public event EventHandler HitachiSignDialogOpen;
        [Category("JukeDoX")]
        [Description("日立発音記号列ダイアログ")]
        public event EventHandler HitachiSymDialogOpen;
        [Category("JukeDoX")]
        [Description("SAPI辞書設定ダイアログ")]
        public event EventHandler SAPIDictDialogOpen;
        [Category("JukeDoX")]
        [Description("Nuance辞書設定ダイアログ")]
        public event EventHandler OpenNuanceDic;
        #region コンストラクタ

        public SettingPanel()
        {
            InitializeComponent();
        }

        #endregion


        #region 初期化設定

        /// <summary>
        /// Hands each settings section to its tab's panel and keeps the manager for saving and page
        /// resets.
        /// </summary>
        public void InitData(SettingManager value)
        {
            this.setting = value;
            // Rebinds the combo's SelectedValue to this VoiceSetting's DefaultEngine, replacing
            // the type-only source set in InitializeComponent.
            this.bindingSource.DataSource = value.VoiceSetting;

            // The Hitachi, load, reading and view panels take their section through a Setting
            // property. The SAPI and save panels use an InitData call, and the save panel gets two
            // sections.
            this.hitachiSettingPanel.Setting = value.VoiceSetting;
            this.winVoiceSettingPanel.InitData(value.VoiceSetting);

            this.saveSettingPanel.InitData(value.EncoderSetting, value.RecordSetting);

            this.loadSettingPanel.Setting = value.ReaderSetting;
            this.readingSettingPanel.Setting = value.ReadingSetting;
            this.viewSettingPanel.Setting = value.ViewSetting;
        }

        /// <summary>
        /// Fills the engine combo and gives each engine panel its runtime object. The Hitachi and
        /// MS panels are always prepared; the Nuance panel is prepared only when that engine
        /// reports support.
        /// </summary>
        internal void InitGUI(VoiceControl vc, VoiceEncoder e)
        {
            voiceControl = vc;

            InitComboBoX();

            saveSettingPanel.InitGUI(e);
            hitachiSettingPanel.InitGUI(vc.Hitachi);
            winVoiceSettingPanel.InitGUI(vc.MS);

            if (vc.Nuance.IsNuanceSupported())
            {
                nuanceSettingPanel.InitGUI(vc.Nuance);
            }
            else
            {
                // When the optional engine is unsupported, its tab is removed and its panel is
                // never initialized.
                tabControl.Controls.Remove(tabPageNuance);
            }
        }

        private void comboBoxEngine_SelectedValueChanged(object sender, EventArgs e)
        {
            // Before ValueMember is set, and while the list is being bound, SelectedValue can be
            // the Tuple itself or null. The nullable cast turns both into no engine, and the
            // handler returns.
            var engine = (sender as ComboBox).SelectedValue as VoiceEngine?;
            if (!engine.HasValue)
                return;
            // Only the two engines offered by the combo switch tabs. Any other value leaves the
            // tab and the default engine unchanged.
            switch (engine.Value)
            {
                case VoiceEngine.Hitachi:
                    tabControl.SelectedTab = tabPageJPN;
                    // The combo is filled in InitGUI, which can raise this event before InitData
                    // has supplied the settings, so the write is skipped while setting is null.
                    if (setting != null)
                        setting.VoiceSetting.DefaultEngine = VoiceEngine.Hitachi;
                    break;
                case VoiceEngine.MS:
                    tabControl.SelectedTab = tabPageWinVoice;
                    if (setting != null)
                        setting.VoiceSetting.DefaultEngine = VoiceEngine.MS;
                    break;
            }
        }

        /// <summary>
        /// Child dialog requests are raised again with this panel as sender and empty args.
        /// </summary>
        private void hitachiSettingPanel_HitachiSignDialogOpen(object sender, EventArgs e)
        {
            this.HitachiSignDialogOpen?.Invoke(this, EventArgs.Empty);
        }
        private void hitachiSettingPanel_HitachiDictionaryDialogOpen(object sender, EventArgs e)
        {
            this.HitachiDictDialogOpen?.Invoke(this, EventArgs.Empty);
        }
        private void hitachiSettingPanel_HitachiSymDialogOpen(object sender, EventArgs e)
        {
            this.HitachiSymDialogOpen?.Invoke(this, EventArgs.Empty);
        }
        private void nuanceSettingPanel_OpenNuanceDic(object sender, EventArgs e)
        {
            this.OpenNuanceDic?.Invoke(this, EventArgs.Empty);
        }


        private void InitComboBoX()
        {
            // Item1 is the text shown in the list and Item2 the engine value it selects. Hitachi
            // is listed first.
            var lang = new Tuple<string, VoiceEngine>[]
            {
                Tuple.Create("日本語", VoiceEngine.Hitachi),
                Tuple.Create("外国語", VoiceEngine.MS)
            };

            // DataSource is assigned before the members, so the first change events see Tuples and
            // return early. Item2 must stay a VoiceEngine to match the DefaultEngine binding.
            comboBoxEngine.DataSource = lang;
            comboBoxEngine.DisplayMember = "Item1";
            comboBoxEngine.ValueMember = "Item2";
        }
        #endregion

        /// <summary>
        /// The button starts hidden, so this runs only if it is shown elsewhere. With no manager
        /// yet, the click does nothing.
        /// </summary>
        private void jdButtonSave_Click(object sender, EventArgs e)
        {
            if (setting != null)
            {
                setting.SaveAll();
            }
        }

        private void winVoiceSettingPanel_MsDictionaryDialogOpen(object sender, EventArgs e)
        {
            this.SAPIDictDialogOpen?.Invoke(this, EventArgs.Empty);
        }

        private void resetPageSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Finds the tab page that opened the shared context menu. The optional-engine tab has
            // no context menu, so it never reaches here. InitData must have run first, since
            // setting is used here without a null check.
            var tab = sender.GetSourceControl<TabPage>();
            // If no page is found, or the page is not listed here, no branch matches and no
            // settings change.
            if (tab == tabPageJPN)
            {
                setting.ResetHitachSetting();
            }
            else if (tab == tabPageWinVoice)
            {
                // The SAPI reset also needs the voice control, so InitGUI must have run as well as
                // InitData.
                setting.ResetSAPISetting(voiceControl);
            }
            else if (tab == tabPageLoad)
            {
                setting.ResetLoadSetting();
            }
            else if (tab == tabPageSave)
            {
                setting.ResetSaveSetting();
            }
            else if (tab == tabPageReading)
            {
                setting.ResetReadingSetting();
            }
            else if (tab == tabPageView)
            {
                setting.ResetViewSetting();
            }
        }

        /// <summary>
        /// Disposing the container also releases the menu and binding source; child controls are
        /// released by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while controls are built and resumed at the end, and the binding
        /// source is wrapped in BeginInit and EndInit so its typed source settles before the combo
        /// binding uses it. The table has three equal columns: a fixed 40-pixel first row holds the
        /// label, combo and save button, and the second row fills the rest with the tab control
        /// spanning all columns. Every tab page except the optional-engine one shares the single
        /// reset context menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.comboBoxEngine = new ComboBox();
            this.labelEngine = new Label();
            this.tabControl = new TabControl();
            this.tabPageJPN = new TabPage();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.resetPageSettingToolStripMenuItem = new ToolStripMenuItem();
            this.tabPageWinVoice = new TabPage();
            this.tabPageNuance = new TabPage();
            this.tabPageLoad = new TabPage();
            this.tabPageSave = new TabPage();
            this.tabPageReading = new TabPage();
            this.tabPageView = new TabPage();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.hitachiSettingPanel = new HitachiSettingPanel();
            this.winVoiceSettingPanel = new WinVoiceSettingPanel();
            this.nuanceSettingPanel = new NuanceSettingPanel();
            this.loadSettingPanel = new LoadSettingPanel();
            this.saveSettingPanel = new SaveSettingPanel();
            this.readingSettingPanel = new ReadingSettingPanel();
            this.viewSettingPanel = new ViewSettingPanel();
            this.jdButtonSave = new JDButton();
            this.bindingSource = new BindingSource(this.components);
            this.tabControl.SuspendLayout();
            this.tabPageJPN.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.tabPageWinVoice.SuspendLayout();
            this.tabPageNuance.SuspendLayout();
            this.tabPageLoad.SuspendLayout();
            this.tabPageSave.SuspendLayout();
            this.tabPageReading.SuspendLayout();
            this.tabPageView.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEngine
            // 
            this.comboBoxEngine.Anchor = AnchorStyles.None;
            this.comboBoxEngine.DataBindings.Add(new Binding("SelectedValue", this.bindingSource, "DefaultEngine", true));
            this.comboBoxEngine.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxEngine.FormattingEnabled = true;
            this.comboBoxEngine.Location = new Point(139, 10);
            this.comboBoxEngine.Name = "comboBoxEngine";
            this.comboBoxEngine.Size = new Size(120, 20);
            this.comboBoxEngine.TabIndex = 1;
            this.comboBoxEngine.SelectedValueChanged += new EventHandler(this.comboBoxEngine_SelectedValueChanged);
            // 
            // labelEngine
            // 
            this.labelEngine.Anchor = AnchorStyles.None;
            this.labelEngine.AutoSize = true;
            this.labelEngine.Location = new Point(26, 14);
            this.labelEngine.Name = "labelEngine";
            this.labelEngine.Size = new Size(81, 12);
            this.labelEngine.TabIndex = 0;
            this.labelEngine.Text = "音声エンジン(&E)";
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanel.SetColumnSpan(this.tabControl, 3);
            this.tabControl.Controls.Add(this.tabPageJPN);
            this.tabControl.Controls.Add(this.tabPageWinVoice);
            this.tabControl.Controls.Add(this.tabPageNuance);
            this.tabControl.Controls.Add(this.tabPageLoad);
            this.tabControl.Controls.Add(this.tabPageSave);
            this.tabControl.Controls.Add(this.tabPageReading);
            this.tabControl.Controls.Add(this.tabPageView);
            this.tabControl.Location = new Point(3, 43);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(394, 274);
            this.tabControl.TabIndex = 3;
            // 
            // tabPageJPN
            // 
            this.tabPageJPN.ContextMenuStrip = this.contextMenuStrip;
            this.tabPageJPN.Controls.Add(this.hitachiSettingPanel);
            this.tabPageJPN.Location = new Point(4, 22);
            this.tabPageJPN.Name = "tabPageJPN";
            this.tabPageJPN.Padding = new Padding(3);
            this.tabPageJPN.Size = new Size(386, 248);
            this.tabPageJPN.TabIndex = 0;
            this.tabPageJPN.Text = "音声設定";
            this.tabPageJPN.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.resetPageSettingToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(221, 26);
            // 
            // resetPageSettingToolStripMenuItem
            // 
            this.resetPageSettingToolStripMenuItem.Name = "resetPageSettingToolStripMenuItem";
            this.resetPageSettingToolStripMenuItem.Size = new Size(220, 22);
            this.resetPageSettingToolStripMenuItem.Text = "このページの設定を初期化する";
            this.resetPageSettingToolStripMenuItem.Click += new EventHandler(this.resetPageSettingToolStripMenuItem_Click);
            // 
            // tabPageWinVoice
            // 
            this.tabPageWinVoice.ContextMenuStrip = this.contextMenuStrip;
            this.tabPageWinVoice.Controls.Add(this.winVoiceSettingPanel);
            this.tabPageWinVoice.Location = new Point(4, 22);
            this.tabPageWinVoice.Name = "tabPageWinVoice";
            this.tabPageWinVoice.Padding = new Padding(3);
            this.tabPageWinVoice.Size = new Size(386, 248);
            this.tabPageWinVoice.TabIndex = 1;
            this.tabPageWinVoice.Text = "外国語";
            this.tabPageWinVoice.UseVisualStyleBackColor = true;
            // 
            // tabPageNuance
            // 
            this.tabPageNuance.Controls.Add(this.nuanceSettingPanel);
            this.tabPageNuance.Location = new Point(4, 22);
            this.tabPageNuance.Name = "tabPageNuance";
            this.tabPageNuance.Padding = new Padding(3);
            this.tabPageNuance.Size = new Size(386, 248);
            this.tabPageNuance.TabIndex = 2;
            this.tabPageNuance.Text = "オプション";
            this.tabPageNuance.UseVisualStyleBackColor = true;
            // 
            // tabPageLoad
            // 
            this.tabPageLoad.ContextMenuStrip = this.contextMenuStrip;
            this.tabPageLoad.Controls.Add(this.loadSettingPanel);
            this.tabPageLoad.Location = new Point(4, 22);
            this.tabPageLoad.Name = "tabPageLoad";
            this.tabPageLoad.Padding = new Padding(3);
            this.tabPageLoad.Size = new Size(386, 248);
            this.tabPageLoad.TabIndex = 6;
            this.tabPageLoad.Text = "読込設定";
            this.tabPageLoad.UseVisualStyleBackColor = true;
            // 
            // tabPageSave
            // 
            this.tabPageSave.ContextMenuStrip = this.contextMenuStrip;
            this.tabPageSave.Controls.Add(this.saveSettingPanel);
            this.tabPageSave.Location = new Point(4, 22);
            this.tabPageSave.Name = "tabPageSave";
            this.tabPageSave.Padding = new Padding(3);
            this.tabPageSave.Size = new Size(386, 248);
            this.tabPageSave.TabIndex = 3;
            this.tabPageSave.Text = "保存設定";
            this.tabPageSave.UseVisualStyleBackColor = true;
            // 
            // tabPageReading
            // 
            this.tabPageReading.ContextMenuStrip = this.contextMenuStrip;
            this.tabPageReading.Controls.Add(this.readingSettingPanel);
            this.tabPageReading.Location = new Point(4, 22);
            this.tabPageReading.Name = "tabPageReading";
            this.tabPageReading.Padding = new Padding(3);
            this.tabPageReading.Size = new Size(386, 248);
            this.tabPageReading.TabIndex = 4;
            this.tabPageReading.Text = "読上設定";
            this.tabPageReading.UseVisualStyleBackColor = true;
            // 
            // tabPageView
            // 
            this.tabPageView.ContextMenuStrip = this.contextMenuStrip;
            this.tabPageView.Controls.Add(this.viewSettingPanel);
            this.tabPageView.Location = new Point(4, 22);
            this.tabPageView.Name = "tabPageView";
            this.tabPageView.Padding = new Padding(3);
            this.tabPageView.Size = new Size(386, 248);
            this.tabPageView.TabIndex = 5;
            this.tabPageView.Text = "表示設定";
            this.tabPageView.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.Controls.Add(this.labelEngine, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.jdButtonSave, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.comboBoxEngine, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.tabControl, 0, 1);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(400, 320);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // hitachiSettingPanel
            // 
            this.hitachiSettingPanel.Dock = DockStyle.Fill;
            this.hitachiSettingPanel.Location = new Point(3, 3);
            this.hitachiSettingPanel.Name = "hitachiSettingPanel";
            this.hitachiSettingPanel.Setting = null;
            this.hitachiSettingPanel.Size = new Size(380, 242);
            this.hitachiSettingPanel.TabIndex = 0;
            this.hitachiSettingPanel.HitachiDictionaryDialogOpen += new EventHandler(this.hitachiSettingPanel_HitachiDictionaryDialogOpen);
            this.hitachiSettingPanel.HitachiSignDialogOpen += new EventHandler(this.hitachiSettingPanel_HitachiSignDialogOpen);
            this.hitachiSettingPanel.HitachiSymDialogOpen += new EventHandler(this.hitachiSettingPanel_HitachiSymDialogOpen);
            // 
            // winVoiceSettingPanel
            // 
            this.winVoiceSettingPanel.Dock = DockStyle.Fill;
            this.winVoiceSettingPanel.Location = new Point(3, 3);
            this.winVoiceSettingPanel.Name = "winVoiceSettingPanel";
            this.winVoiceSettingPanel.Size = new Size(380, 242);
            this.winVoiceSettingPanel.TabIndex = 0;
            this.winVoiceSettingPanel.MsDictionaryDialogOpen += new EventHandler(this.winVoiceSettingPanel_MsDictionaryDialogOpen);
            // 
            // nuanceSettingPanel
            // 
            this.nuanceSettingPanel.Dock = DockStyle.Fill;
            this.nuanceSettingPanel.Location = new Point(3, 3);
            this.nuanceSettingPanel.Name = "nuanceSettingPanel";
            this.nuanceSettingPanel.Size = new Size(380, 242);
            this.nuanceSettingPanel.TabIndex = 0;
            this.nuanceSettingPanel.OpenNuanceDic += new EventHandler(this.nuanceSettingPanel_OpenNuanceDic);
            // 
            // loadSettingPanel
            // 
            this.loadSettingPanel.Dock = DockStyle.Fill;
            this.loadSettingPanel.Location = new Point(3, 3);
            this.loadSettingPanel.Name = "loadSettingPanel";
            this.loadSettingPanel.Setting = null;
            this.loadSettingPanel.Size = new Size(380, 242);
            this.loadSettingPanel.TabIndex = 0;
            // 
            // saveSettingPanel
            // 
            this.saveSettingPanel.Dock = DockStyle.Fill;
            this.saveSettingPanel.Location = new Point(3, 3);
            this.saveSettingPanel.Name = "saveSettingPanel";
            this.saveSettingPanel.Size = new Size(380, 242);
            this.saveSettingPanel.TabIndex = 0;
            // 
            // readingSettingPanel
            // 
            this.readingSettingPanel.Dock = DockStyle.Fill;
            this.readingSettingPanel.Location = new Point(3, 3);
            this.readingSettingPanel.Name = "readingSettingPanel";
            this.readingSettingPanel.Setting = null;
            this.readingSettingPanel.Size = new Size(380, 242);
            this.readingSettingPanel.TabIndex = 0;
            // 
            // viewSettingPanel
            // 
            this.viewSettingPanel.Dock = DockStyle.Fill;
            this.viewSettingPanel.Location = new Point(3, 3);
            this.viewSettingPanel.Name = "viewSettingPanel";
            this.viewSettingPanel.Setting = null;
            this.viewSettingPanel.Size = new Size(380, 242);
            this.viewSettingPanel.TabIndex = 0;
            // 
            // jdButtonSave
            // 
            this.jdButtonSave.Anchor = AnchorStyles.None;
            this.jdButtonSave.Image = Cydevex.JukeDoX.Properties.Resources.setting_save;
            this.jdButtonSave.Location = new Point(302, 7);
            this.jdButtonSave.Name = "jdButtonSave";
            this.jdButtonSave.Size = new Size(62, 26);
            this.jdButtonSave.TabIndex = 2;
            this.jdButtonSave.UseVisualStyleBackColor = true;
            this.jdButtonSave.Visible = false;
            this.jdButtonSave.Click += new EventHandler(this.jdButtonSave_Click);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(VoiceSetting);
            // 
            // SettingPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "SettingPanel";
            this.Size = new Size(400, 320);
            this.tabControl.ResumeLayout(false);
            this.tabPageJPN.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.tabPageWinVoice.ResumeLayout(false);
            this.tabPageNuance.ResumeLayout(false);
            this.tabPageLoad.ResumeLayout(false);
            this.tabPageSave.ResumeLayout(false);
            this.tabPageReading.ResumeLayout(false);
            this.tabPageView.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
