using Cydevex.Voices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cydevex.Voices.Hitachi;

namespace Cydevex.JukeDoX.Controls
{
    /// <summary>
    /// 日立音声合成の各設定を行うパネル。
    /// </summary>
    public class HitachiSettingPanel : UserControl
    {
        /// <summary>
        /// 設定
        /// </summary>
        private VoiceSetting _Setting;

        /// <summary>
        /// コンポーネント。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 倍速モード説明 ラベル
        /// </summary>
        private System.Windows.Forms.Label labelFastModeDesc;

        /// <summary>
        /// 倍速モード 数値
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownFastMode;

        /// <summary>
        /// 日立辞書 ボタン
        /// </summary>
        private JDButton jdButtonHitachiDic;

        /// <summary>
        /// 速度 スライダ
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarSpeed;

        /// <summary>
        /// 音源 コンボボックス
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxKind;

        /// <summary>
        /// 音量 ラベル
        /// </summary>
        private System.Windows.Forms.Label labelVolume;

        /// <summary>
        /// 高さ スライダ
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarPitch;

        /// <summary>
        /// 抑揚 ラベル
        /// </summary>
        private System.Windows.Forms.Label labelInntonation;

        /// <summary>
        /// 速度小さい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelSpeedSlow;

        /// <summary>
        /// 高さ ラベル
        /// </summary>
        private System.Windows.Forms.Label labelPitch;

        /// <summary>
        /// 速度大きい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelSpeedFast;

        /// <summary>
        /// 抑揚 スライダ
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarInntonation;

        /// <summary>
        /// 倍速モード ラベル
        /// </summary>
        private System.Windows.Forms.Label labelFastMode;

        /// <summary>
        /// 高さ大きい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelPitchHigh;

        /// <summary>
        /// 音量小さい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelVolumeSmall;

        /// <summary>
        /// 抑揚大きい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelInntonationHigh;

        /// <summary>
        /// 音量 スライダ
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarVolume;

        /// <summary>
        /// 高さ小さい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelPitchLow;

        /// <summary>
        /// 音量大きい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelVolumeBig;

        /// <summary>
        /// 抑揚小さい ラベル
        /// </summary>
        private System.Windows.Forms.Label labelInntonationLow;

        /// <summary>
        /// 速度 ラベル
        /// </summary>
        private System.Windows.Forms.Label labelSpeed;

        /// <summary>
        /// 種類 ラベル
        /// </summary>
        private System.Windows.Forms.Label labelKind;

        /// <summary>
        /// テーブルレイアウト
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMid;

        /// <summary>
        /// 設定をバインドするソース。
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource;

        /// <summary>
        /// 特殊発音 ボタン
        /// </summary>
        private JDButton jdButtonExpert;


        /// <summary>
        /// テーブルレイアウト
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTop;

        /// <summary>
        /// 発音記号 ボタン
        /// </summary>
        private JDButton jdButtonSign;

        /// <summary>
        /// 速度 数値
        /// </summary>
        private NumericUpDown numericUpDownSpeed;

        /// <summary>
        /// 高さ 数値
        /// </summary>
        private NumericUpDown numericUpDownPitch;

        /// <summary>
        /// 抑揚 数値
        /// </summary>
        private NumericUpDown numericUpDownIntonation;

        /// <summary>
        /// 音量 数値
        /// </summary>
        private NumericUpDown numericUpDownVolume;

        /// <summary>
        /// 日立辞書ダイアログを開く。
        /// </summary>
        [Category("JukeDoX")]
        [Description("日立辞書ダイアログを開く。")]
        public event EventHandler HitachiDictionaryDialogOpen;

        /// <summary>
        /// 日立発音記号編集ダイアログを開く。
        /// </summary>
        [Category("JukeDoX")]
        [Description("日立発音記号編集ダイアログを開く。")]
        public event EventHandler HitachiSignDialogOpen;

        /// <summary>
        /// 日立発音記号編集ダイアログを開く。
        /// </summary>
        [Category("JukeDoX")]
        [Description("日立発音記号編集ダイアログを開く。")]
        public event EventHandler HitachiSymDialogOpen;

        /// <summary>
        /// 新しい <see cref="HitachiSettingPanel"/> クラスの インスタンスを生成する。
        /// </summary>
        public HitachiSettingPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 設定を取得または設定する。
        /// </summary>
        [Category("JukeDoX")]
        [Description("設定")]
        public VoiceSetting Setting
        {
            get { return this._Setting; }
            set
            {
                if (this._Setting == value)
                {
                    return;
                }
                if (value != null)
                {
                    this.bindingSource.DataSource = value;
                    // Under Mono a control's write does not make the other control bound to the same value re-read it.
                    value.PropertyChanged += (s, e) => this.bindingSource.ResetBindings(false);
                }
                else
                {
                    this.bindingSource.DataSource = typeof(VoiceSetting);
                }
                this._Setting = value;
            }
        }

        /// <summary>
        /// 初期値を設定する
        /// </summary>
        internal void InitGUI(HitVoiceControl hitachi)
        {
            var voices = hitachi.GetVoices().ToArray();

            this.comboBoxKind.DataSource = voices;
            this.comboBoxKind.DisplayMember = "FullName";
            this.comboBoxKind.ValueMember = "Number";
        }

        /// <summary>
        /// 特殊発音 ボタンをクリックした。
        /// </summary>
        private void jdButtonExpert_Click(object sender, EventArgs e)
        {
            this.HitachiSymDialogOpen?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 日立辞書を開く ボタンをクリックした。
        /// </summary>
        private void jdButtonHitachiDic_Click(object sender, EventArgs e)
        {
            this.HitachiDictionaryDialogOpen?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 発音記号 ボタンをクリックした。
        /// </summary>
        private void jdButtonSign_Click(object sender, EventArgs e)
        {
            this.HitachiSignDialogOpen?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// 使用したリソースのクリーンアップを行う。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// デザイナのサポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないで下さい。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelFastModeDesc = new System.Windows.Forms.Label();
            this.numericUpDownFastMode = new System.Windows.Forms.NumericUpDown();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.trackBarSpeed = new System.Windows.Forms.TrackBar();
            this.comboBoxKind = new System.Windows.Forms.ComboBox();
            this.labelVolume = new System.Windows.Forms.Label();
            this.trackBarPitch = new System.Windows.Forms.TrackBar();
            this.labelInntonation = new System.Windows.Forms.Label();
            this.labelSpeedSlow = new System.Windows.Forms.Label();
            this.labelPitch = new System.Windows.Forms.Label();
            this.labelSpeedFast = new System.Windows.Forms.Label();
            this.trackBarInntonation = new System.Windows.Forms.TrackBar();
            this.labelFastMode = new System.Windows.Forms.Label();
            this.labelPitchHigh = new System.Windows.Forms.Label();
            this.labelVolumeSmall = new System.Windows.Forms.Label();
            this.labelInntonationHigh = new System.Windows.Forms.Label();
            this.trackBarVolume = new System.Windows.Forms.TrackBar();
            this.labelPitchLow = new System.Windows.Forms.Label();
            this.labelVolumeBig = new System.Windows.Forms.Label();
            this.labelInntonationLow = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelKind = new System.Windows.Forms.Label();
            this.tableLayoutPanelMid = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDownSpeed = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPitch = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownIntonation = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownVolume = new System.Windows.Forms.NumericUpDown();
            this.tableLayoutPanelTop = new System.Windows.Forms.TableLayoutPanel();
            this.jdButtonExpert = new Cydevex.JukeDoX.Controls.JDButton();
            this.jdButtonSign = new Cydevex.JukeDoX.Controls.JDButton();
            this.jdButtonHitachiDic = new Cydevex.JukeDoX.Controls.JDButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFastMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPitch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarInntonation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
            this.tableLayoutPanelMid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPitch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntonation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVolume)).BeginInit();
            this.tableLayoutPanelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelFastModeDesc
            // 
            this.labelFastModeDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFastModeDesc.Location = new System.Drawing.Point(130, 206);
            this.labelFastModeDesc.Name = "labelFastModeDesc";
            this.labelFastModeDesc.Size = new System.Drawing.Size(238, 20);
            this.labelFastModeDesc.TabIndex = 4;
            this.labelFastModeDesc.Text = "※倍速モードは0.1～3.0の値を入力してください";
            this.labelFastModeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericUpDownFastMode
            // 
            this.numericUpDownFastMode.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiFast", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownFastMode.DecimalPlaces = 1;
            this.numericUpDownFastMode.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownFastMode.Location = new System.Drawing.Point(80, 207);
            this.numericUpDownFastMode.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            65536});
            this.numericUpDownFastMode.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownFastMode.Name = "numericUpDownFastMode";
            this.numericUpDownFastMode.Size = new System.Drawing.Size(41, 19);
            this.numericUpDownFastMode.TabIndex = 3;
            this.numericUpDownFastMode.Value = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Cydevex.Voices.VoiceSetting);
            // 
            // trackBarSpeed
            // 
            this.trackBarSpeed.AutoSize = false;
            this.trackBarSpeed.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiSpeed", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.trackBarSpeed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarSpeed.LargeChange = 1;
            this.trackBarSpeed.Location = new System.Drawing.Point(95, 3);
            this.trackBarSpeed.Maximum = 9;
            this.trackBarSpeed.Name = "trackBarSpeed";
            this.trackBarSpeed.Size = new System.Drawing.Size(218, 25);
            this.trackBarSpeed.TabIndex = 1;
            this.trackBarSpeed.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarSpeed.Value = 4;
            // 
            // comboBoxKind
            // 
            this.comboBoxKind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelTop.SetColumnSpan(this.comboBoxKind, 4);
            this.comboBoxKind.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.bindingSource, "HitachiKind", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.comboBoxKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKind.FormattingEnabled = true;
            this.comboBoxKind.Location = new System.Drawing.Point(54, 3);
            this.comboBoxKind.Name = "comboBoxKind";
            this.comboBoxKind.Size = new System.Drawing.Size(343, 20);
            this.comboBoxKind.TabIndex = 1;
            // 
            // labelVolume
            // 
            this.labelVolume.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelVolume.AutoSize = true;
            this.labelVolume.Location = new System.Drawing.Point(3, 102);
            this.labelVolume.Name = "labelVolume";
            this.labelVolume.Size = new System.Drawing.Size(45, 12);
            this.labelVolume.TabIndex = 12;
            this.labelVolume.Text = "音量(&V)";
            // 
            // trackBarPitch
            // 
            this.trackBarPitch.AutoSize = false;
            this.trackBarPitch.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiPitch", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.trackBarPitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarPitch.LargeChange = 1;
            this.trackBarPitch.Location = new System.Drawing.Point(95, 34);
            this.trackBarPitch.Maximum = 9;
            this.trackBarPitch.Name = "trackBarPitch";
            this.trackBarPitch.Size = new System.Drawing.Size(218, 25);
            this.trackBarPitch.TabIndex = 5;
            this.trackBarPitch.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarPitch.Value = 5;
            // 
            // labelInntonation
            // 
            this.labelInntonation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelInntonation.AutoSize = true;
            this.labelInntonation.Location = new System.Drawing.Point(3, 71);
            this.labelInntonation.Name = "labelInntonation";
            this.labelInntonation.Size = new System.Drawing.Size(40, 12);
            this.labelInntonation.TabIndex = 8;
            this.labelInntonation.Text = "抑揚(&I)";
            // 
            // labelSpeedSlow
            // 
            this.labelSpeedSlow.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelSpeedSlow.AutoSize = true;
            this.labelSpeedSlow.Location = new System.Drawing.Point(62, 9);
            this.labelSpeedSlow.Name = "labelSpeedSlow";
            this.labelSpeedSlow.Size = new System.Drawing.Size(27, 12);
            this.labelSpeedSlow.TabIndex = 2;
            this.labelSpeedSlow.Text = "遅い";
            // 
            // labelPitch
            // 
            this.labelPitch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPitch.AutoSize = true;
            this.labelPitch.Location = new System.Drawing.Point(3, 40);
            this.labelPitch.Name = "labelPitch";
            this.labelPitch.Size = new System.Drawing.Size(40, 12);
            this.labelPitch.TabIndex = 4;
            this.labelPitch.Text = "高さ(&P)";
            // 
            // labelSpeedFast
            // 
            this.labelSpeedFast.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSpeedFast.AutoSize = true;
            this.labelSpeedFast.Location = new System.Drawing.Point(319, 9);
            this.labelSpeedFast.Name = "labelSpeedFast";
            this.labelSpeedFast.Size = new System.Drawing.Size(27, 12);
            this.labelSpeedFast.TabIndex = 3;
            this.labelSpeedFast.Text = "速い";
            // 
            // trackBarInntonation
            // 
            this.trackBarInntonation.AutoSize = false;
            this.trackBarInntonation.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiIntonation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.trackBarInntonation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarInntonation.LargeChange = 1;
            this.trackBarInntonation.Location = new System.Drawing.Point(95, 65);
            this.trackBarInntonation.Maximum = 9;
            this.trackBarInntonation.Name = "trackBarInntonation";
            this.trackBarInntonation.Size = new System.Drawing.Size(218, 25);
            this.trackBarInntonation.TabIndex = 9;
            this.trackBarInntonation.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarInntonation.Value = 5;
            // 
            // labelFastMode
            // 
            this.labelFastMode.AutoSize = true;
            this.labelFastMode.Location = new System.Drawing.Point(0, 210);
            this.labelFastMode.Name = "labelFastMode";
            this.labelFastMode.Size = new System.Drawing.Size(74, 12);
            this.labelFastMode.TabIndex = 2;
            this.labelFastMode.Text = "倍速モード(&M)";
            // 
            // labelPitchHigh
            // 
            this.labelPitchHigh.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPitchHigh.AutoSize = true;
            this.labelPitchHigh.Location = new System.Drawing.Point(319, 40);
            this.labelPitchHigh.Name = "labelPitchHigh";
            this.labelPitchHigh.Size = new System.Drawing.Size(27, 12);
            this.labelPitchHigh.TabIndex = 7;
            this.labelPitchHigh.Text = "高い";
            // 
            // labelVolumeSmall
            // 
            this.labelVolumeSmall.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelVolumeSmall.AutoSize = true;
            this.labelVolumeSmall.Location = new System.Drawing.Point(54, 102);
            this.labelVolumeSmall.Name = "labelVolumeSmall";
            this.labelVolumeSmall.Size = new System.Drawing.Size(35, 12);
            this.labelVolumeSmall.TabIndex = 14;
            this.labelVolumeSmall.Text = "小さい";
            // 
            // labelInntonationHigh
            // 
            this.labelInntonationHigh.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelInntonationHigh.AutoSize = true;
            this.labelInntonationHigh.Location = new System.Drawing.Point(319, 71);
            this.labelInntonationHigh.Name = "labelInntonationHigh";
            this.labelInntonationHigh.Size = new System.Drawing.Size(27, 12);
            this.labelInntonationHigh.TabIndex = 11;
            this.labelInntonationHigh.Text = "高い";
            // 
            // trackBarVolume
            // 
            this.trackBarVolume.AutoSize = false;
            this.trackBarVolume.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiVolume", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.trackBarVolume.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarVolume.LargeChange = 1;
            this.trackBarVolume.Location = new System.Drawing.Point(95, 96);
            this.trackBarVolume.Maximum = 9;
            this.trackBarVolume.Name = "trackBarVolume";
            this.trackBarVolume.Size = new System.Drawing.Size(218, 25);
            this.trackBarVolume.TabIndex = 13;
            this.trackBarVolume.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarVolume.Value = 5;
            // 
            // labelPitchLow
            // 
            this.labelPitchLow.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelPitchLow.AutoSize = true;
            this.labelPitchLow.Location = new System.Drawing.Point(62, 40);
            this.labelPitchLow.Name = "labelPitchLow";
            this.labelPitchLow.Size = new System.Drawing.Size(27, 12);
            this.labelPitchLow.TabIndex = 6;
            this.labelPitchLow.Text = "低い";
            // 
            // labelVolumeBig
            // 
            this.labelVolumeBig.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelVolumeBig.AutoSize = true;
            this.labelVolumeBig.Location = new System.Drawing.Point(319, 102);
            this.labelVolumeBig.Name = "labelVolumeBig";
            this.labelVolumeBig.Size = new System.Drawing.Size(36, 12);
            this.labelVolumeBig.TabIndex = 15;
            this.labelVolumeBig.Text = "大きい";
            // 
            // labelInntonationLow
            // 
            this.labelInntonationLow.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelInntonationLow.AutoSize = true;
            this.labelInntonationLow.Location = new System.Drawing.Point(62, 71);
            this.labelInntonationLow.Name = "labelInntonationLow";
            this.labelInntonationLow.Size = new System.Drawing.Size(27, 12);
            this.labelInntonationLow.TabIndex = 10;
            this.labelInntonationLow.Text = "低い";
            // 
            // labelSpeed
            // 
            this.labelSpeed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.Location = new System.Drawing.Point(3, 9);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(44, 12);
            this.labelSpeed.TabIndex = 0;
            this.labelSpeed.Text = "速度(&S)";
            // 
            // labelKind
            // 
            this.labelKind.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelKind.AutoSize = true;
            this.labelKind.Location = new System.Drawing.Point(3, 7);
            this.labelKind.Name = "labelKind";
            this.labelKind.Size = new System.Drawing.Size(45, 12);
            this.labelKind.TabIndex = 0;
            this.labelKind.Text = "種類(&G)";
            // 
            // tableLayoutPanelMid
            // 
            this.tableLayoutPanelMid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelMid.ColumnCount = 6;
            this.tableLayoutPanelMid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMid.Controls.Add(this.labelSpeed, 0, 0);
            this.tableLayoutPanelMid.Controls.Add(this.labelSpeedSlow, 1, 0);
            this.tableLayoutPanelMid.Controls.Add(this.trackBarSpeed, 2, 0);
            this.tableLayoutPanelMid.Controls.Add(this.numericUpDownSpeed, 4, 0);
            this.tableLayoutPanelMid.Controls.Add(this.labelSpeedFast, 3, 0);
            this.tableLayoutPanelMid.Controls.Add(this.labelPitch, 0, 1);
            this.tableLayoutPanelMid.Controls.Add(this.labelPitchLow, 1, 1);
            this.tableLayoutPanelMid.Controls.Add(this.trackBarPitch, 2, 1);
            this.tableLayoutPanelMid.Controls.Add(this.labelPitchHigh, 3, 1);
            this.tableLayoutPanelMid.Controls.Add(this.numericUpDownPitch, 4, 1);
            this.tableLayoutPanelMid.Controls.Add(this.labelInntonation, 0, 2);
            this.tableLayoutPanelMid.Controls.Add(this.labelInntonationLow, 1, 2);
            this.tableLayoutPanelMid.Controls.Add(this.trackBarInntonation, 2, 2);
            this.tableLayoutPanelMid.Controls.Add(this.labelInntonationHigh, 3, 2);
            this.tableLayoutPanelMid.Controls.Add(this.numericUpDownIntonation, 4, 2);
            this.tableLayoutPanelMid.Controls.Add(this.labelVolume, 0, 3);
            this.tableLayoutPanelMid.Controls.Add(this.labelVolumeSmall, 1, 3);
            this.tableLayoutPanelMid.Controls.Add(this.trackBarVolume, 2, 3);
            this.tableLayoutPanelMid.Controls.Add(this.labelVolumeBig, 3, 3);
            this.tableLayoutPanelMid.Controls.Add(this.numericUpDownVolume, 4, 3);
            this.tableLayoutPanelMid.Location = new System.Drawing.Point(0, 70);
            this.tableLayoutPanelMid.Name = "tableLayoutPanelMid";
            this.tableLayoutPanelMid.RowCount = 5;
            this.tableLayoutPanelMid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMid.Size = new System.Drawing.Size(400, 130);
            this.tableLayoutPanelMid.TabIndex = 1;
            // 
            // numericUpDownSpeed
            // 
            this.numericUpDownSpeed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numericUpDownSpeed.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiSpeed", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownSpeed.Location = new System.Drawing.Point(361, 6);
            this.numericUpDownSpeed.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDownSpeed.Name = "numericUpDownSpeed";
            this.numericUpDownSpeed.Size = new System.Drawing.Size(36, 19);
            this.numericUpDownSpeed.TabIndex = 16;
            this.numericUpDownSpeed.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // numericUpDownPitch
            // 
            this.numericUpDownPitch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numericUpDownPitch.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiPitch", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownPitch.Location = new System.Drawing.Point(361, 37);
            this.numericUpDownPitch.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDownPitch.Name = "numericUpDownPitch";
            this.numericUpDownPitch.Size = new System.Drawing.Size(36, 19);
            this.numericUpDownPitch.TabIndex = 17;
            this.numericUpDownPitch.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // numericUpDownIntonation
            // 
            this.numericUpDownIntonation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numericUpDownIntonation.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiIntonation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownIntonation.Location = new System.Drawing.Point(361, 68);
            this.numericUpDownIntonation.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDownIntonation.Name = "numericUpDownIntonation";
            this.numericUpDownIntonation.Size = new System.Drawing.Size(36, 19);
            this.numericUpDownIntonation.TabIndex = 18;
            this.numericUpDownIntonation.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // numericUpDownVolume
            // 
            this.numericUpDownVolume.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numericUpDownVolume.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "HitachiVolume", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownVolume.Location = new System.Drawing.Point(361, 99);
            this.numericUpDownVolume.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDownVolume.Name = "numericUpDownVolume";
            this.numericUpDownVolume.Size = new System.Drawing.Size(36, 19);
            this.numericUpDownVolume.TabIndex = 19;
            this.numericUpDownVolume.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // tableLayoutPanelTop
            // 
            this.tableLayoutPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelTop.ColumnCount = 5;
            this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelTop.Controls.Add(this.labelKind, 0, 0);
            this.tableLayoutPanelTop.Controls.Add(this.comboBoxKind, 1, 0);
            this.tableLayoutPanelTop.Controls.Add(this.jdButtonExpert, 4, 1);
            this.tableLayoutPanelTop.Controls.Add(this.jdButtonSign, 3, 1);
            this.tableLayoutPanelTop.Controls.Add(this.jdButtonHitachiDic, 2, 1);
            this.tableLayoutPanelTop.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelTop.Name = "tableLayoutPanelTop";
            this.tableLayoutPanelTop.RowCount = 3;
            this.tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelTop.Size = new System.Drawing.Size(400, 70);
            this.tableLayoutPanelTop.TabIndex = 0;
            // 
            // jdButtonExpert
            // 
            this.jdButtonExpert.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jdButtonExpert.Image = global::Cydevex.JukeDoX.Properties.Resources.setting_sym;
            this.jdButtonExpert.Location = new System.Drawing.Point(287, 29);
            this.jdButtonExpert.Name = "jdButtonExpert";
            this.jdButtonExpert.Size = new System.Drawing.Size(110, 26);
            this.jdButtonExpert.TabIndex = 3;
            this.jdButtonExpert.UseVisualStyleBackColor = true;
            this.jdButtonExpert.Click += new System.EventHandler(this.jdButtonExpert_Click);
            // 
            // jdButtonSign
            // 
            this.jdButtonSign.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jdButtonSign.Image = global::Cydevex.JukeDoX.Properties.Resources.setting_sign;
            this.jdButtonSign.Location = new System.Drawing.Point(193, 29);
            this.jdButtonSign.Name = "jdButtonSign";
            this.jdButtonSign.Size = new System.Drawing.Size(88, 26);
            this.jdButtonSign.TabIndex = 4;
            this.jdButtonSign.UseVisualStyleBackColor = true;
            this.jdButtonSign.Click += new System.EventHandler(this.jdButtonSign_Click);
            // 
            // jdButtonHitachiDic
            // 
            this.jdButtonHitachiDic.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.jdButtonHitachiDic.Image = global::Cydevex.JukeDoX.Properties.Resources.setting_dict;
            this.jdButtonHitachiDic.Location = new System.Drawing.Point(100, 29);
            this.jdButtonHitachiDic.Name = "jdButtonHitachiDic";
            this.jdButtonHitachiDic.Size = new System.Drawing.Size(87, 27);
            this.jdButtonHitachiDic.TabIndex = 2;
            this.jdButtonHitachiDic.UseVisualStyleBackColor = true;
            this.jdButtonHitachiDic.Click += new System.EventHandler(this.jdButtonHitachiDic_Click);
            // 
            // HitachiSettingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelTop);
            this.Controls.Add(this.tableLayoutPanelMid);
            this.Controls.Add(this.labelFastMode);
            this.Controls.Add(this.numericUpDownFastMode);
            this.Controls.Add(this.labelFastModeDesc);
            this.Name = "HitachiSettingPanel";
            this.Size = new System.Drawing.Size(400, 250);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFastMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPitch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarInntonation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
            this.tableLayoutPanelMid.ResumeLayout(false);
            this.tableLayoutPanelMid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPitch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntonation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVolume)).EndInit();
            this.tableLayoutPanelTop.ResumeLayout(false);
            this.tableLayoutPanelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
