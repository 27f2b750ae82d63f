namespace Cydevex.JukeDoX.Controls
{
    partial class LoadSettingPanel
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelHeaddingDesc = new System.Windows.Forms.Label();
            this.checkBoxTable = new System.Windows.Forms.CheckBox();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.labelTable = new System.Windows.Forms.Label();
            this.numericUpDownHeadding = new System.Windows.Forms.NumericUpDown();
            this.labelHeadding = new System.Windows.Forms.Label();
            this.checkBoxEmptyParagraph = new System.Windows.Forms.CheckBox();
            this.labelEmptyParagraph = new System.Windows.Forms.Label();
            this.checkBoxAozora = new System.Windows.Forms.CheckBox();
            this.labelAozora = new System.Windows.Forms.Label();
            this.tableLayoutPanelRuby = new System.Windows.Forms.TableLayoutPanel();
            this.labelReplaceRuby = new System.Windows.Forms.Label();
            this.checkBoxReplaceRuby = new System.Windows.Forms.CheckBox();
            this.labelShiori = new System.Windows.Forms.Label();
            this.checkBoxShiori = new System.Windows.Forms.CheckBox();
            this.groupBoxRuby = new System.Windows.Forms.GroupBox();
            this.groupBoxWord = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelWord = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxText = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelText = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxPdf = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelPdf = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeadding)).BeginInit();
            this.tableLayoutPanelRuby.SuspendLayout();
            this.groupBoxRuby.SuspendLayout();
            this.groupBoxWord.SuspendLayout();
            this.tableLayoutPanelWord.SuspendLayout();
            this.groupBoxText.SuspendLayout();
            this.tableLayoutPanelText.SuspendLayout();
            this.groupBoxPdf.SuspendLayout();
            this.tableLayoutPanelPdf.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelHeaddingDesc
            // 
            this.labelHeaddingDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.labelHeaddingDesc.AutoSize = true;
            this.labelHeaddingDesc.Location = new System.Drawing.Point(333, 34);
            this.labelHeaddingDesc.Name = "labelHeaddingDesc";
            this.labelHeaddingDesc.Size = new System.Drawing.Size(48, 12);
            this.labelHeaddingDesc.TabIndex = 4;
            this.labelHeaddingDesc.Text = "段目まで";
            // 
            // checkBoxTable
            // 
            this.checkBoxTable.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.checkBoxTable.AutoSize = true;
            this.checkBoxTable.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource, "DocxTableAsTable", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxTable.Location = new System.Drawing.Point(265, 61);
            this.checkBoxTable.Name = "checkBoxTable";
            this.checkBoxTable.Size = new System.Drawing.Size(15, 14);
            this.checkBoxTable.TabIndex = 6;
            this.checkBoxTable.UseVisualStyleBackColor = true;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Cydevex.JukeDoX.Documents.ReaderSetting);
            // 
            // labelTable
            // 
            this.labelTable.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.labelTable.AutoSize = true;
            this.labelTable.Location = new System.Drawing.Point(3, 62);
            this.labelTable.Name = "labelTable";
            this.labelTable.Size = new System.Drawing.Size(178, 12);
            this.labelTable.TabIndex = 5;
            this.labelTable.Text = "テーブルをグリッド形式で読み込む(&T)";
            // 
            // numericUpDownHeadding
            // 
            this.numericUpDownHeadding.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.numericUpDownHeadding.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "DocxHeaddingDepth", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownHeadding.Location = new System.Drawing.Point(265, 31);
            this.numericUpDownHeadding.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDownHeadding.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHeadding.Name = "numericUpDownHeadding";
            this.numericUpDownHeadding.Size = new System.Drawing.Size(62, 19);
            this.numericUpDownHeadding.TabIndex = 3;
            this.numericUpDownHeadding.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // labelHeadding
            // 
            this.labelHeadding.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.labelHeadding.AutoSize = true;
            this.labelHeadding.Location = new System.Drawing.Point(3, 34);
            this.labelHeadding.Name = "labelHeadding";
            this.labelHeadding.Size = new System.Drawing.Size(172, 12);
            this.labelHeadding.TabIndex = 2;
            this.labelHeadding.Text = "チャプターとして扱う見出しレベル(&C)";
            // 
            // checkBoxEmptyParagraph
            // 
            this.checkBoxEmptyParagraph.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.checkBoxEmptyParagraph.AutoSize = true;
            this.checkBoxEmptyParagraph.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource, "DocxIgnoreEmptyParagraph", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxEmptyParagraph.Location = new System.Drawing.Point(265, 6);
            this.checkBoxEmptyParagraph.Name = "checkBoxEmptyParagraph";
            this.checkBoxEmptyParagraph.Size = new System.Drawing.Size(15, 14);
            this.checkBoxEmptyParagraph.TabIndex = 1;
            this.checkBoxEmptyParagraph.UseVisualStyleBackColor = true;
            // 
            // labelEmptyParagraph
            // 
            this.labelEmptyParagraph.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.labelEmptyParagraph.AutoSize = true;
            this.labelEmptyParagraph.Location = new System.Drawing.Point(3, 7);
            this.labelEmptyParagraph.Name = "labelEmptyParagraph";
            this.labelEmptyParagraph.Size = new System.Drawing.Size(180, 12);
            this.labelEmptyParagraph.TabIndex = 0;
            this.labelEmptyParagraph.Text = "内容のないチャプターを表示しない(&E)";
            // 
            // checkBoxAozora
            // 
            this.checkBoxAozora.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.checkBoxAozora.AutoSize = true;
            this.checkBoxAozora.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource, "DeleteAozoraRuby", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxAozora.Location = new System.Drawing.Point(223, 4);
            this.checkBoxAozora.Name = "checkBoxAozora";
            this.checkBoxAozora.Size = new System.Drawing.Size(15, 14);
            this.checkBoxAozora.TabIndex = 1;
            this.checkBoxAozora.UseVisualStyleBackColor = true;
            // 
            // labelAozora
            // 
            this.labelAozora.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.labelAozora.AutoSize = true;
            this.labelAozora.Location = new System.Drawing.Point(3, 5);
            this.labelAozora.Name = "labelAozora";
            this.labelAozora.Size = new System.Drawing.Size(173, 12);
            this.labelAozora.TabIndex = 0;
            this.labelAozora.Text = "青空文庫形式のルビを削除する(&A)";
            // 
            // tableLayoutPanelRuby
            // 
            this.tableLayoutPanelRuby.ColumnCount = 2;
            this.tableLayoutPanelRuby.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.tableLayoutPanelRuby.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelRuby.Controls.Add(this.labelReplaceRuby, 0, 0);
            this.tableLayoutPanelRuby.Controls.Add(this.checkBoxReplaceRuby, 1, 0);
            this.tableLayoutPanelRuby.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelRuby.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanelRuby.Name = "tableLayoutPanelRuby";
            this.tableLayoutPanelRuby.RowCount = 1;
            this.tableLayoutPanelRuby.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelRuby.Size = new System.Drawing.Size(394, 32);
            this.tableLayoutPanelRuby.TabIndex = 0;
            // 
            // labelReplaceRuby
            // 
            this.labelReplaceRuby.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.labelReplaceRuby.AutoSize = true;
            this.labelReplaceRuby.Location = new System.Drawing.Point(3, 10);
            this.labelReplaceRuby.Name = "labelReplaceRuby";
            this.labelReplaceRuby.Size = new System.Drawing.Size(228, 12);
            this.labelReplaceRuby.TabIndex = 0;
            this.labelReplaceRuby.Text = "ルビが設定されている場合読みで置き換える(&R)";
            // 
            // checkBoxReplaceRuby
            // 
            this.checkBoxReplaceRuby.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.checkBoxReplaceRuby.AutoSize = true;
            this.checkBoxReplaceRuby.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource, "ReplaceRuby", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxReplaceRuby.Location = new System.Drawing.Point(265, 9);
            this.checkBoxReplaceRuby.Name = "checkBoxReplaceRuby";
            this.checkBoxReplaceRuby.Size = new System.Drawing.Size(15, 14);
            this.checkBoxReplaceRuby.TabIndex = 1;
            this.checkBoxReplaceRuby.UseVisualStyleBackColor = true;
            // 
            // labelShiori
            // 
            this.labelShiori.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.labelShiori.AutoSize = true;
            this.labelShiori.Location = new System.Drawing.Point(3, 10);
            this.labelShiori.Name = "labelShiori";
            this.labelShiori.Size = new System.Drawing.Size(106, 12);
            this.labelShiori.TabIndex = 0;
            this.labelShiori.Text = "しおり単位で読込(&B)";
            // 
            // checkBoxShiori
            // 
            this.checkBoxShiori.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.checkBoxShiori.AutoSize = true;
            this.checkBoxShiori.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource, "PdfOutlineMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxShiori.Location = new System.Drawing.Point(223, 9);
            this.checkBoxShiori.Name = "checkBoxShiori";
            this.checkBoxShiori.Size = new System.Drawing.Size(15, 14);
            this.checkBoxShiori.TabIndex = 1;
            this.checkBoxShiori.UseVisualStyleBackColor = true;
            // 
            // groupBoxRuby
            // 
            this.groupBoxRuby.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxRuby.Controls.Add(this.tableLayoutPanelRuby);
            this.groupBoxRuby.Location = new System.Drawing.Point(0, 0);
            this.groupBoxRuby.Name = "groupBoxRuby";
            this.groupBoxRuby.Size = new System.Drawing.Size(400, 50);
            this.groupBoxRuby.TabIndex = 0;
            this.groupBoxRuby.TabStop = false;
            this.groupBoxRuby.Text = "Word・Excel文書読み込み設定";
            // 
            // groupBoxWord
            // 
            this.groupBoxWord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxWord.Controls.Add(this.tableLayoutPanelWord);
            this.groupBoxWord.Location = new System.Drawing.Point(0, 50);
            this.groupBoxWord.Name = "groupBoxWord";
            this.groupBoxWord.Size = new System.Drawing.Size(400, 100);
            this.groupBoxWord.TabIndex = 1;
            this.groupBoxWord.TabStop = false;
            this.groupBoxWord.Text = "Word文書(.docx)読み込み設定";
            // 
            // tableLayoutPanelWord
            // 
            this.tableLayoutPanelWord.ColumnCount = 3;
            this.tableLayoutPanelWord.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.tableLayoutPanelWord.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.33333F));
            this.tableLayoutPanelWord.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16F));
            this.tableLayoutPanelWord.Controls.Add(this.labelEmptyParagraph, 0, 0);
            this.tableLayoutPanelWord.Controls.Add(this.checkBoxEmptyParagraph, 1, 0);
            this.tableLayoutPanelWord.Controls.Add(this.labelHeadding, 0, 1);
            this.tableLayoutPanelWord.Controls.Add(this.numericUpDownHeadding, 1, 1);
            this.tableLayoutPanelWord.Controls.Add(this.labelHeaddingDesc, 2, 1);
            this.tableLayoutPanelWord.Controls.Add(this.labelTable, 0, 2);
            this.tableLayoutPanelWord.Controls.Add(this.checkBoxTable, 1, 2);
            this.tableLayoutPanelWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelWord.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanelWord.Name = "tableLayoutPanelWord";
            this.tableLayoutPanelWord.RowCount = 3;
            this.tableLayoutPanelWord.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanelWord.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33332F));
            this.tableLayoutPanelWord.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanelWord.Size = new System.Drawing.Size(394, 82);
            this.tableLayoutPanelWord.TabIndex = 0;
            // 
            // groupBoxText
            // 
            this.groupBoxText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxText.Controls.Add(this.tableLayoutPanelText);
            this.groupBoxText.Location = new System.Drawing.Point(0, 150);
            this.groupBoxText.Name = "groupBoxText";
            this.groupBoxText.Size = new System.Drawing.Size(400, 40);
            this.groupBoxText.TabIndex = 2;
            this.groupBoxText.TabStop = false;
            this.groupBoxText.Text = "テキスト文書(.txt)読み込み設定";
            // 
            // tableLayoutPanelText
            // 
            this.tableLayoutPanelText.ColumnCount = 2;
            this.tableLayoutPanelText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanelText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelText.Controls.Add(this.labelAozora, 0, 0);
            this.tableLayoutPanelText.Controls.Add(this.checkBoxAozora, 1, 0);
            this.tableLayoutPanelText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelText.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanelText.Name = "tableLayoutPanelText";
            this.tableLayoutPanelText.RowCount = 1;
            this.tableLayoutPanelText.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelText.Size = new System.Drawing.Size(394, 22);
            this.tableLayoutPanelText.TabIndex = 0;
            // 
            // groupBoxPdf
            // 
            this.groupBoxPdf.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPdf.Controls.Add(this.tableLayoutPanelPdf);
            this.groupBoxPdf.Location = new System.Drawing.Point(0, 190);
            this.groupBoxPdf.Name = "groupBoxPdf";
            this.groupBoxPdf.Size = new System.Drawing.Size(400, 50);
            this.groupBoxPdf.TabIndex = 3;
            this.groupBoxPdf.TabStop = false;
            this.groupBoxPdf.Text = "PDF文書読み込み設定";
            // 
            // tableLayoutPanelPdf
            // 
            this.tableLayoutPanelPdf.ColumnCount = 2;
            this.tableLayoutPanelPdf.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanelPdf.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPdf.Controls.Add(this.labelShiori, 0, 0);
            this.tableLayoutPanelPdf.Controls.Add(this.checkBoxShiori, 1, 0);
            this.tableLayoutPanelPdf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelPdf.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanelPdf.Name = "tableLayoutPanelPdf";
            this.tableLayoutPanelPdf.RowCount = 1;
            this.tableLayoutPanelPdf.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPdf.Size = new System.Drawing.Size(394, 32);
            this.tableLayoutPanelPdf.TabIndex = 0;
            // 
            // LoadSettingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxRuby);
            this.Controls.Add(this.groupBoxWord);
            this.Controls.Add(this.groupBoxText);
            this.Controls.Add(this.groupBoxPdf);
            this.Name = "LoadSettingPanel";
            this.Size = new System.Drawing.Size(400, 252);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeadding)).EndInit();
            this.tableLayoutPanelRuby.ResumeLayout(false);
            this.tableLayoutPanelRuby.PerformLayout();
            this.groupBoxRuby.ResumeLayout(false);
            this.groupBoxWord.ResumeLayout(false);
            this.tableLayoutPanelWord.ResumeLayout(false);
            this.tableLayoutPanelWord.PerformLayout();
            this.groupBoxText.ResumeLayout(false);
            this.tableLayoutPanelText.ResumeLayout(false);
            this.tableLayoutPanelText.PerformLayout();
            this.groupBoxPdf.ResumeLayout(false);
            this.tableLayoutPanelPdf.ResumeLayout(false);
            this.tableLayoutPanelPdf.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label labelHeaddingDesc;
        private System.Windows.Forms.CheckBox checkBoxTable;
        private System.Windows.Forms.Label labelTable;
        private System.Windows.Forms.NumericUpDown numericUpDownHeadding;
        private System.Windows.Forms.Label labelHeadding;
        private System.Windows.Forms.CheckBox checkBoxEmptyParagraph;
        private System.Windows.Forms.Label labelEmptyParagraph;
        private System.Windows.Forms.CheckBox checkBoxAozora;
        private System.Windows.Forms.Label labelAozora;
        private System.Windows.Forms.BindingSource bindingSource;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRuby;
        private System.Windows.Forms.Label labelShiori;
        private System.Windows.Forms.CheckBox checkBoxShiori;
        private System.Windows.Forms.Label labelReplaceRuby;
        private System.Windows.Forms.CheckBox checkBoxReplaceRuby;
        private System.Windows.Forms.GroupBox groupBoxRuby;
        private System.Windows.Forms.GroupBox groupBoxWord;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelWord;
        private System.Windows.Forms.GroupBox groupBoxText;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelText;
        private System.Windows.Forms.GroupBox groupBoxPdf;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPdf;
    }
}
