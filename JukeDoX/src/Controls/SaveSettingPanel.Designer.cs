namespace Cydevex.JukeDoX.Controls
{
    partial class SaveSettingPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkBoxPerChapter = new System.Windows.Forms.CheckBox();
            this.bindingSourceRecordingSetting = new System.Windows.Forms.BindingSource(this.components);
            this.bindingSourceEncodeSetting = new System.Windows.Forms.BindingSource(this.components);
            this.labelBitRate = new System.Windows.Forms.Label();
            this.labelCodec = new System.Windows.Forms.Label();
            this.comboBoxCodec = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanelEncoding = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxBitRate = new System.Windows.Forms.ComboBox();
            this.labelPerChapter = new System.Windows.Forms.Label();
            this.labelChapterSilence = new System.Windows.Forms.Label();
            this.numericUpDownChapterSilence = new System.Windows.Forms.NumericUpDown();
            this.labelChapterSilenceDesc = new System.Windows.Forms.Label();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelGeneral = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxEncoding = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceRecordingSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceEncodeSetting)).BeginInit();
            this.tableLayoutPanelEncoding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownChapterSilence)).BeginInit();
            this.groupBoxGeneral.SuspendLayout();
            this.tableLayoutPanelGeneral.SuspendLayout();
            this.groupBoxEncoding.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxPerChapter
            // 
            this.checkBoxPerChapter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxPerChapter.AutoSize = true;
            this.checkBoxPerChapter.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSourceRecordingSetting, "RecordPerChapter", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxPerChapter.Location = new System.Drawing.Point(223, 3);
            this.checkBoxPerChapter.Name = "checkBoxPerChapter";
            this.checkBoxPerChapter.Size = new System.Drawing.Size(90, 14);
            this.checkBoxPerChapter.TabIndex = 1;
            this.checkBoxPerChapter.UseVisualStyleBackColor = true;
            // 
            // bindingSourceRecordingSetting
            // 
            this.bindingSourceRecordingSetting.DataSource = typeof(Cydevex.JukeDoX.Recording.RecordingSetting);
            // 
            // bindingSourceEncodeSetting
            // 
            this.bindingSourceEncodeSetting.DataSource = typeof(Cydevex.Audio.EncodeSetting);
            // 
            // labelBitRate
            // 
            this.labelBitRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBitRate.AutoSize = true;
            this.labelBitRate.Location = new System.Drawing.Point(3, 33);
            this.labelBitRate.Name = "labelBitRate";
            this.labelBitRate.Size = new System.Drawing.Size(214, 12);
            this.labelBitRate.TabIndex = 2;
            this.labelBitRate.Text = "音質(&R)";
            // 
            // labelCodec
            // 
            this.labelCodec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCodec.AutoSize = true;
            this.labelCodec.Location = new System.Drawing.Point(3, 7);
            this.labelCodec.Name = "labelCodec";
            this.labelCodec.Size = new System.Drawing.Size(214, 12);
            this.labelCodec.TabIndex = 0;
            this.labelCodec.Text = "保存形式(&F)";
            // 
            // comboBoxCodec
            // 
            this.comboBoxCodec.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBoxCodec.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.bindingSourceEncodeSetting, "Codec", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.comboBoxCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCodec.FormattingEnabled = true;
            this.comboBoxCodec.Location = new System.Drawing.Point(223, 3);
            this.comboBoxCodec.Name = "comboBoxCodec";
            this.comboBoxCodec.Size = new System.Drawing.Size(90, 20);
            this.comboBoxCodec.TabIndex = 1;
            // 
            // tableLayoutPanelEncoding
            // 
            this.tableLayoutPanelEncoding.ColumnCount = 3;
            this.tableLayoutPanelEncoding.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanelEncoding.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelEncoding.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelEncoding.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelEncoding.Controls.Add(this.labelCodec, 0, 0);
            this.tableLayoutPanelEncoding.Controls.Add(this.comboBoxCodec, 1, 0);
            this.tableLayoutPanelEncoding.Controls.Add(this.labelBitRate, 0, 1);
            this.tableLayoutPanelEncoding.Controls.Add(this.comboBoxBitRate, 1, 1);
            this.tableLayoutPanelEncoding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelEncoding.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanelEncoding.Name = "tableLayoutPanelEncoding";
            this.tableLayoutPanelEncoding.RowCount = 3;
            this.tableLayoutPanelEncoding.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEncoding.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelEncoding.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelEncoding.Size = new System.Drawing.Size(394, 52);
            this.tableLayoutPanelEncoding.TabIndex = 0;
            // 
            // comboBoxBitRate
            // 
            this.comboBoxBitRate.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.bindingSourceEncodeSetting, "Bitrate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.comboBoxBitRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBitRate.FormattingEnabled = true;
            this.comboBoxBitRate.Location = new System.Drawing.Point(223, 29);
            this.comboBoxBitRate.Name = "comboBoxBitRate";
            this.comboBoxBitRate.Size = new System.Drawing.Size(90, 20);
            this.comboBoxBitRate.TabIndex = 3;
            // 
            // labelPerChapter
            // 
            this.labelPerChapter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPerChapter.AutoSize = true;
            this.labelPerChapter.Location = new System.Drawing.Point(3, 4);
            this.labelPerChapter.Name = "labelPerChapter";
            this.labelPerChapter.Size = new System.Drawing.Size(164, 12);
            this.labelPerChapter.TabIndex = 0;
            this.labelPerChapter.Text = "見出しごとに分割して保存する(&P)";
            // 
            // labelChapterSilence
            // 
            this.labelChapterSilence.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelChapterSilence.AutoSize = true;
            this.labelChapterSilence.Location = new System.Drawing.Point(3, 26);
            this.labelChapterSilence.Name = "labelChapterSilence";
            this.labelChapterSilence.Size = new System.Drawing.Size(163, 12);
            this.labelChapterSilence.TabIndex = 2;
            this.labelChapterSilence.Text = "録音の末尾に無音を追加する(&S)";
            // 
            // numericUpDownChapterSilence
            // 
            this.numericUpDownChapterSilence.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSourceRecordingSetting, "ChapterSilence", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownChapterSilence.DecimalPlaces = 1;
            this.numericUpDownChapterSilence.Location = new System.Drawing.Point(223, 23);
            this.numericUpDownChapterSilence.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDownChapterSilence.Name = "numericUpDownChapterSilence";
            this.numericUpDownChapterSilence.Size = new System.Drawing.Size(90, 19);
            this.numericUpDownChapterSilence.TabIndex = 3;
            // 
            // labelChapterSilenceDesc
            // 
            this.labelChapterSilenceDesc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelChapterSilenceDesc.AutoSize = true;
            this.labelChapterSilenceDesc.Location = new System.Drawing.Point(319, 26);
            this.labelChapterSilenceDesc.Name = "labelChapterSilenceDesc";
            this.labelChapterSilenceDesc.Size = new System.Drawing.Size(17, 12);
            this.labelChapterSilenceDesc.TabIndex = 4;
            this.labelChapterSilenceDesc.Text = "秒";
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxGeneral.Controls.Add(this.tableLayoutPanelGeneral);
            this.groupBoxGeneral.Location = new System.Drawing.Point(0, 0);
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.Size = new System.Drawing.Size(400, 70);
            this.groupBoxGeneral.TabIndex = 0;
            this.groupBoxGeneral.TabStop = false;
            this.groupBoxGeneral.Text = "全般設定";
            // 
            // tableLayoutPanelGeneral
            // 
            this.tableLayoutPanelGeneral.ColumnCount = 4;
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGeneral.Controls.Add(this.labelPerChapter, 0, 0);
            this.tableLayoutPanelGeneral.Controls.Add(this.checkBoxPerChapter, 1, 0);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelChapterSilence, 0, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.numericUpDownChapterSilence, 1, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelChapterSilenceDesc, 2, 1);
            this.tableLayoutPanelGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGeneral.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanelGeneral.Name = "tableLayoutPanelGeneral";
            this.tableLayoutPanelGeneral.RowCount = 3;
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGeneral.Size = new System.Drawing.Size(394, 52);
            this.tableLayoutPanelGeneral.TabIndex = 0;
            // 
            // groupBoxEncoding
            // 
            this.groupBoxEncoding.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxEncoding.Controls.Add(this.tableLayoutPanelEncoding);
            this.groupBoxEncoding.Location = new System.Drawing.Point(0, 70);
            this.groupBoxEncoding.Name = "groupBoxEncoding";
            this.groupBoxEncoding.Size = new System.Drawing.Size(400, 70);
            this.groupBoxEncoding.TabIndex = 1;
            this.groupBoxEncoding.TabStop = false;
            this.groupBoxEncoding.Text = "音質設定";
            // 
            // SaveSettingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxGeneral);
            this.Controls.Add(this.groupBoxEncoding);
            this.Name = "SaveSettingPanel";
            this.Size = new System.Drawing.Size(400, 200);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceRecordingSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceEncodeSetting)).EndInit();
            this.tableLayoutPanelEncoding.ResumeLayout(false);
            this.tableLayoutPanelEncoding.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownChapterSilence)).EndInit();
            this.groupBoxGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.PerformLayout();
            this.groupBoxEncoding.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox checkBoxPerChapter;
        private System.Windows.Forms.Label labelBitRate;
        private System.Windows.Forms.Label labelCodec;
        private System.Windows.Forms.ComboBox comboBoxCodec;
        private System.Windows.Forms.BindingSource bindingSourceEncodeSetting;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelEncoding;
        private System.Windows.Forms.Label labelPerChapter;
        private System.Windows.Forms.Label labelChapterSilence;
        private System.Windows.Forms.NumericUpDown numericUpDownChapterSilence;
        private System.Windows.Forms.Label labelChapterSilenceDesc;
        private System.Windows.Forms.BindingSource bindingSourceRecordingSetting;
        private System.Windows.Forms.ComboBox comboBoxBitRate;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelGeneral;
        private System.Windows.Forms.GroupBox groupBoxEncoding;
    }
}
