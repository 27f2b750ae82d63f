/*
 * Lets the user choose which symbol groups the speech device reads aloud, and saves that choice to
 * the device and its settings. The constructor builds the sign data from the stored setting
 * string. The group list box picks which subset of those signs the grid binds to, and the check
 * box column is bound to each item's Read property. Saving turns the sign data into a string and
 * compares it with the stored setting. If they differ and the user confirms, it writes the string
 * to the device and stores what the device reports back. Closing the form runs the same save path.
 */
using Cydevex.Voices.Hitachi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cydevex.Voices.GUI
{
    /// <summary>
    /// 記号読み上げの設定を行うダイアログ
    /// </summary>
    public class HitachiSignDialog : Form
    {
        /// <summary>
        /// 記号読み上げデータ
        /// </summary>
        private readonly HitachiSign hitachiSign;

        /// <summary>
        /// 読み上げ装置
        /// </summary>
        private readonly HitVoiceControl hitachi;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="hv">読み上げ装置</param>
        public HitachiSignDialog(HitVoiceControl hv) : this()
        {
            // hitachi must be assigned before the next line, because Original reads its Setting;
            // the chained private constructor has already run, so the list box was bound while
            // both fields were still null.
            this.hitachi = hv;
            this.hitachiSign = new HitachiSign(this.Original);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private HitachiSignDialog()
        {
            // InitializeComponent must come first because InitListBox uses listBoxGroupe, which it
            // creates.
            this.InitializeComponent();
            this.InitListBox();
        }

        /// <summary>
        /// 初期化された記号読み上げ種類
        /// </summary>
        private string Original
        {
            // This stored string is both the source of the sign data and the baseline
            // CheckNeedSave compares against; after Save it holds the value read back from the
            // device.
            get { return this.hitachi.Setting.HitachiReadSign; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // 初期選択状態のデータグリッドビューに設定する
            this.listBoxGroupe.SelectedIndex = 0;
            // Called directly because selecting index 0 raises no change event when it is already
            // selected, and any event raised while binding in the constructor returned early
            // because hitachiSign was still null.
            this.SelectGroupe();
        }

        /// <summary>
        /// 記号読み上げ設定ダイアログが閉じられるときの処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Runs after the base handler and regardless of e.Cancel, so closing by the close
            // button, by Escape through CancelButton or by the title bar can each show the save
            // prompt when the signs differ from the stored setting.
            this.TrySave();
        }

        /// <summary>
        /// 記号読み上げグループ名とグループのペアデータ群を得る
        /// </summary>
        /// <returns>記号読み上げグループ名とグループのペアデータ群</returns>
        private IEnumerable<Tuple<string, SignGroupe?>> GetDS()
        {
            // The first entry pairs the all-signs label with a null group, which SelectGroupe
            // treats as showing every sign; each later entry maps a group's display name to that
            // group, in list order.
            yield return Tuple.Create<string, SignGroupe?>(Hitachi.Winforms.Properties.HitachiResources.AllSigns, null);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.Symbol.GetName(), SignGroupe.Symbol);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.Sentence.GetName(), SignGroupe.Sentence);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.Bracket.GetName(), SignGroupe.Bracket);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.Arithmetic.GetName(), SignGroupe.Arithmetic);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.Comparison.GetName(), SignGroupe.Comparison);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.Condition.GetName(), SignGroupe.Condition);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.InternalCode.GetName(), SignGroupe.InternalCode);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.ControlCode.GetName(), SignGroupe.ControlCode);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.UnitPrefix.GetName(), SignGroupe.UnitPrefix);
            yield return Tuple.Create<string, SignGroupe?>(SignGroupe.Ra.GetName(), SignGroupe.Ra);
        }

        /// <summary>
        /// データグリッドビューを初期化する
        /// </summary>
        /// <param name="dataSource">記号読み上げ設定</param>
        private void InitDataGridView(IBindingList dataSource)
        {
            this.dataGridViewSigns.SuspendLayout();
            // With auto generation off, only the three designer columns appear, each bound through
            // its DataPropertyName to GroupeName, Kind or Read.
            this.dataGridViewSigns.AutoGenerateColumns = false;
            this.dataGridViewSigns.DataSource = dataSource;
            this.dataGridViewSigns.ResumeLayout();
        }

        /// <summary>
        /// リストボックスを初期化する
        /// </summary>
        private void InitListBox()
        {
            // 記号読み上げ設定を作る
            var pairs = this.GetDS().ToArray();

            //  リストボックス作る
            this.listBoxGroupe.DataSource = pairs;
            // Item1 and Item2 are the Tuple property names, so the list shows the label and
            // SelectedValue yields the nullable group.
            this.listBoxGroupe.DisplayMember = "Item1";
            this.listBoxGroupe.ValueMember = "Item2";
        }

        /// <summary>
        /// リストボックスの選択が変わったとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxGroupe_SelectedValueChanged(object sender, EventArgs e)
        {
            // The list box raises this while InitListBox binds its data source in the private
            // constructor, before hitachiSign exists.
            if (this.hitachiSign == null)
            {
                return;
            }
            this.SelectGroupe();
        }

        /// <summary>
        /// 記号読み上げグループを選択
        /// </summary>
        private void SelectGroupe()
        {
            // A null SelectedValue, from the all-signs entry or from no selection, fails the
            // pattern, so the full Signs list is bound directly.
            if (!(this.listBoxGroupe.SelectedValue is SignGroupe sg))
            {
                this.InitDataGridView(this.hitachiSign.Signs);
                return;
            }

            // Each group change builds a fresh filtered list; for example, choosing Bracket binds
            // only the items whose Groupe equals Bracket.
            var list = this.hitachiSign.Signs.Where(s => (s.Groupe == sg)).ToList();
            var bindList = new BindingList<SignItem>(list);
            this.InitDataGridView(bindList);
        }

        /// <summary>
        /// 初期State戻すボタンが押されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonInitialize_Click(object sender, EventArgs e)
        {
            // Resets the sign data only; nothing reaches the device or the setting until TrySave
            // runs.
            this.hitachiSign.Default();
        }

        /// <summary>
        /// 閉じるボタンが押されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 保存ボタンが押されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            this.TrySave();
        }

        /// <summary>
        /// 記号読み上げ設定を保存する
        /// </summary>
        private void TrySave()
        {
            // The current sign data is turned into one string so it can be compared with, and
            // written as, the stored setting.
            var sign = this.hitachiSign.GetString();
            // The prompt appears only when that string differs from Original, since && skips
            // ConfirmSave otherwise; a No answer leaves the device and the setting unchanged.
            if (this.CheckNeedSave(sign) && this.ConfirmSave())
            {
                this.Save(sign);
            }
        }

        /// <summary>
        /// 保存の必要があるか
        /// </summary>
        /// <param name="signs">確認する設定</param>
        /// <returns>保存する必要ならTrue</returns>
        private bool CheckNeedSave(string signs)
        {
            // Ordinal string inequality, so any differing character counts as a change.
            return (this.Original != signs);
        }

        /// <summary>
        /// 保存の確認
        /// </summary>
        /// <returns>保存するならTrue</returns>
        private bool ConfirmSave()
        {
            var text = Hitachi.Winforms.Properties.HitachiResources.ConfirmDicSave;
            var caption = Hitachi.Winforms.Properties.HitachiResources.ConfirmDicSaveCaption;

            return (MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }

        /// <summary>
        /// 記号読み上げ設定を保存する
        /// </summary>
        /// <param name="sign">記号読み上げ設定</param>
        private void Save(string sign)
        {
            // The device is set first and then queried, so the stored setting records what the
            // device reports rather than the requested string, and later checks compare against
            // that value.
            this.hitachi.SetReadSigns(sign);
            var current = this.hitachi.GetReadSigns();
            this.hitachi.Setting.HitachiReadSign = current;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this null check keeps disposal from
            // failing.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonInitialize = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.listBoxGroupe = new System.Windows.Forms.ListBox();
            this.dataGridViewSigns = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSigns)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonInitialize
            // 
            this.buttonInitialize.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.buttonInitialize.Location = new System.Drawing.Point(195, 525);
            this.buttonInitialize.Name = "buttonInitialize";
            this.buttonInitialize.Size = new System.Drawing.Size(120, 30);
            this.buttonInitialize.TabIndex = 7;
            this.buttonInitialize.Text = "初期状態に戻す(&D)";
            this.buttonInitialize.UseVisualStyleBackColor = false;
            this.buttonInitialize.Click += new System.EventHandler(this.buttonInitialize_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(455, 525);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(120, 30);
            this.buttonClose.TabIndex = 12;
            this.buttonClose.Text = "閉じる(&C)";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.buttonSave.Location = new System.Drawing.Point(325, 525);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(120, 30);
            this.buttonSave.TabIndex = 11;
            this.buttonSave.Text = "保存(&S)";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // listBoxGroupe
            // 
            this.listBoxGroupe.FormattingEnabled = true;
            this.listBoxGroupe.ItemHeight = 12;
            this.listBoxGroupe.Location = new System.Drawing.Point(10, 10);
            this.listBoxGroupe.Name = "listBoxGroupe";
            this.listBoxGroupe.Size = new System.Drawing.Size(90, 220);
            this.listBoxGroupe.TabIndex = 13;
            this.listBoxGroupe.SelectedValueChanged += new System.EventHandler(this.listBoxGroupe_SelectedValueChanged);
            // 
            // dataGridViewSigns
            // 
            this.dataGridViewSigns.AllowUserToAddRows = false;
            this.dataGridViewSigns.AllowUserToDeleteRows = false;
            this.dataGridViewSigns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewSigns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSigns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.dataGridViewSigns.Location = new System.Drawing.Point(110, 10);
            this.dataGridViewSigns.Name = "dataGridViewSigns";
            this.dataGridViewSigns.RowHeadersVisible = false;
            this.dataGridViewSigns.RowTemplate.Height = 21;
            this.dataGridViewSigns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSigns.Size = new System.Drawing.Size(470, 505);
            this.dataGridViewSigns.TabIndex = 14;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "GroupeName";
            this.Column1.Frozen = true;
            this.Column1.HeaderText = "種類";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.DataPropertyName = "Kind";
            this.Column2.HeaderText = "記号";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.DataPropertyName = "Read";
            this.Column3.HeaderText = "読む";
            this.Column3.Name = "Column3";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "GroupeName";
            this.dataGridViewTextBoxColumn1.Frozen = true;
            this.dataGridViewTextBoxColumn1.HeaderText = "種類";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Kind";
            this.dataGridViewTextBoxColumn2.HeaderText = "記号";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // HitachiSignDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(584, 561);
            this.Controls.Add(this.listBoxGroupe);
            this.Controls.Add(this.dataGridViewSigns);
            this.Controls.Add(this.buttonInitialize);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(480, 360);
            this.Name = "HitachiSignDialog";
            this.ShowInTaskbar = false;
            this.Text = "記号読み上げ設定";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSigns)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private Button buttonInitialize;
        private Button buttonClose;
        public Button buttonSave;
        private ListBox listBoxGroupe;
        private DataGridView dataGridViewSigns;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        /// <summary>
        /// Column1 to Column3 are the grid's only added columns; Column3 is the one editable
        /// column, a check box bound to Read.
        /// </summary>
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewCheckBoxColumn Column3;
    }
}
