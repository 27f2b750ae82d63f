/*
 * Lets the user edit a voice dictionary in a fixed-size dialog. It has a list of word and reading
 * entries, two input boxes, and buttons to register, delete, import, export, save and restore. An
 * intonation editor tied to the reading box is shown only for the Hitachi engine. After each
 * change to the dictionary, ResetList rebuilds the list, and each item's Tag holds its entry
 * object, so selection is matched by reference against those tags. Changes stay in the dictionary
 * object until Save. Closing with unsaved changes asks whether to save: a save that is refused
 * cancels the close, and declining to save restores the dictionary.
 */
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.GUI.Controls;
using Cydevex.Voices.Hitachi.Winforms.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Cydevex.Voices.GUI
{
    /// <summary>
    /// ユーザー辞書の編集ダイアログ。語の一覧、登録、変更、削除、読み込み、書き出し、保存、元に戻す。
    /// 日立の辞書では読みのアクセントと区切りを HitachiIntonationControl で編集する。
    /// </summary>
    public class DictionaryEditDialog : Form
    {
        /// <summary>
        /// 日立の辞書に登録できる語数 (10000 語以上ではユーザー辞書が正しく認識されない)
        /// </summary>
        private const int HitachiDicLimit = 9999;

        /// <summary>
        /// Supplies the file dialogs and the choice of entries to import, so the dialog itself
        /// shows neither.
        /// </summary>
        private readonly IDictionaryEditDialogFactory factory;
        private readonly IVoiceDictionary dictionary;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="factory">ファイル選択と読み込む語の選択</param>
        /// <param name="d">編集する辞書</param>
        public DictionaryEditDialog(IDictionaryEditDialogFactory factory, IVoiceDictionary d)
        {
            this.InitializeComponent();
            this.factory = factory;
            this.dictionary = d;
            this.Text = string.Format(HitachiResources.DictionaryEditTitle, d.DisplayName);
            // For other engines the intonation editor is hidden and the height is cut to its top
            // edge. With the designer layout the client size goes from 600×520 to 600×335.
            if (!this.IsHitachi)
            {
                this.hitachiIntonationControl.Visible = false;
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.hitachiIntonationControl.Top);
            }
            this.ResetList();
        }

        private bool IsHitachi
        {
            get { return this.dictionary.Engine == VoiceEngine.Hitachi; }
        }

        /// <summary>
        /// 一覧で選ばれている語
        /// </summary>
        private VoiceDictionaryEntry SelectedEntry
        {
            // MultiSelect is off, so there is at most one selected item; with none selected this
            // gives null.
            get { return (this.listViewEntries.SelectedItems.Count == 1) ? (VoiceDictionaryEntry)this.listViewEntries.SelectedItems[0].Tag : null; }
        }

        /// <summary>
        /// 単語と読みを入力欄に置く。登録済みの語なら一覧で選び、読みが null なら登録済みの読みを置く。
        /// </summary>
        public void SetEntry(string word, string reading)
        {
            // Selecting an item raises SelectedIndexChanged, which fills the boxes from that
            // entry. The two assignments below run afterwards, so the word and reading passed in
            // win. If the word is unregistered, registered is null and no item matches, because
            // every Tag holds an entry.
            var registered = this.dictionary.Get(word);
            foreach (ListViewItem item in this.listViewEntries.Items)
            {
                item.Selected = (item.Tag == registered);
                if (item.Selected)
                {
                    item.EnsureVisible();
                }
            }
            this.textBoxWord.Text = word;
            // The reading passed in comes first, then the registered reading, then empty.
            this.textBoxReading.Text = reading ?? registered?.Reading ?? string.Empty;
        }

        private void ResetList()
        {
            this.listViewEntries.BeginUpdate();
            this.listViewEntries.Items.Clear();
            foreach (var e in this.dictionary)
            {
                // The entry object itself is stored as the Tag, which SelectedEntry and SetEntry
                // rely on.
                this.listViewEntries.Items.Add(new ListViewItem(new[] { e.Word, e.Reading }) { Tag = e });
            }
            this.listViewEntries.EndUpdate();
        }

        private void listViewEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            var entry = this.SelectedEntry;
            // Deselecting leaves the boxes as they were, since entry is then null.
            if (entry != null)
            {
                this.textBoxWord.Text = entry.Word;
                this.textBoxReading.Text = entry.Reading;
            }
        }

        private void textBoxReading_TextChanged(object sender, EventArgs e)
        {
            if (this.IsHitachi)
            {
                // Every edit of the reading rebuilds the accent and break markers from the new
                // text; the returned reading is not used here.
                this.hitachiIntonationControl.Reset(this.textBoxReading.Text);
            }
        }

        /// <summary>
        /// アクセントか区切りが変わったら読みに戻す
        /// </summary>
        private void hitachiIntonationControl_ValueChanged(object sender, EventArgs e)
        {
            // Writing the text raises textBoxReading_TextChanged, which resets the control from
            // the new reading.
            this.textBoxReading.Text = this.hitachiIntonationControl.Values.ToString();
        }

        /// <summary>
        /// 入力欄の語を登録する。選んでいない登録済みの語は上書きを確かめる。
        /// </summary>
        private void buttonRegister_Click(object sender, EventArgs e)
        {
            var word = this.textBoxWord.Text.Trim();
            // 日立の辞書の読みは、アクセント編集と同じく読めるカナと区切りだけにする
            var reading = this.IsHitachi ? this.hitachiIntonationControl.Reset(this.textBoxReading.Text) : this.textBoxReading.Text.Trim();
            // Checks run after trimming and the Hitachi reset, so a reading that reduces to
            // nothing also gets the EmptyReading warning.
            if (word.Length == 0)
            {
                this.Warn(HitachiResources.EmptyWord, HitachiResources.InputErrorCaption);
                return;
            }
            if (reading.Length == 0)
            {
                this.Warn(HitachiResources.EmptyReading, HitachiResources.InputErrorCaption);
                return;
            }
            var old = this.dictionary.Get(word);
            // Asks only when the word is registered but is not the selected entry; changing the
            // selected entry overwrites it without asking.
            if (old != null && old != this.SelectedEntry && !this.Confirm(HitachiResources.DicOverwriteConfirm, HitachiResources.DicOverwriteConfirmCaption))
            {
                return;
            }
            // The old entry is removed before the new one is registered. Its Kind is carried over,
            // while a new word gets Kind 0.
            if (old != null)
            {
                this.dictionary.UnRegister(old.Word);
            }
            this.dictionary.Register(new VoiceDictionaryEntry { Word = word, Reading = reading, Kind = old?.Kind ?? 0 });
            this.ResetList();
            // A null reading makes SetEntry select the word in the rebuilt list and show the
            // stored reading.
            this.SetEntry(word, null);
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            var entry = this.SelectedEntry;
            if (entry == null)
            {
                return;
            }
            this.dictionary.UnRegister(entry.Word);
            this.ResetList();
            // Both boxes are cleared because no entry stays selected after the list is rebuilt.
            this.textBoxWord.Text = string.Empty;
            this.textBoxReading.Text = string.Empty;
        }

        /// <summary>
        /// ファイルの語を、選ばれたものだけ登録する (登録済みの語は置き換える)
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            var path = this.factory.OpenLoadFileDialog();
            // A null path means the file dialog was cancelled.
            if (path == null)
            {
                return;
            }
            var entries = VoiceDictionaryFile.Read(path).ToList();
            // Only the entries SelectImport returns are added, and each one replaces a registered
            // word of the same name.
            foreach (var entry in this.factory.SelectImport(entries, this.dictionary))
            {
                if (this.dictionary.Contains(entry.Word))
                {
                    this.dictionary.UnRegister(entry.Word);
                }
                this.dictionary.Register(entry);
            }
            this.ResetList();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Suggests the dictionary's display name plus ".txt" as the file name; a null path
            // means the dialog was cancelled.
            var path = this.factory.OpenSaveFileDialog(this.dictionary.DisplayName + ".txt");
            if (path != null)
            {
                VoiceDictionaryFile.Write(path, this.dictionary);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            this.Save();
        }

        private void buttonRestore_Click(object sender, EventArgs e)
        {
            // The list is rebuilt afterwards so that it shows the restored entries.
            this.dictionary.Restore();
            this.ResetList();
        }

        /// <summary>
        /// 辞書を保存する。日立の辞書が登録できる語数を超えていれば保存しない。
        /// </summary>
        /// <returns>保存したらTrue</returns>
        private bool Save()
        {
            // Counts every entry. For Hitachi, 10000 words shows the warning with 10000 and 9999
            // and returns false without saving, while 9999 words is saved.
            var count = this.dictionary.Count();
            if (this.IsHitachi && count > HitachiDicLimit)
            {
                this.Warn(string.Format(HitachiResources.HitachiDicLimit, count, HitachiDicLimit), HitachiResources.HitachiDicLimitCaption);
                return false;
            }
            this.dictionary.Save();
            this.ResetList();
            return true;
        }

        /// <summary>
        /// 閉じるとき、変更があれば保存するか尋ね、保存しないなら元に戻す
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // FormClosing handlers run first. Setting e.Cancel afterwards still stops the close,
            // because it is read after this method returns.
            base.OnFormClosing(e);
            if (this.dictionary.IsDirty())
            {
                if (this.Confirm(HitachiResources.ConfirmDicSave, HitachiResources.ConfirmDicSaveCaption))
                {
                    // A refused save, such as one over the Hitachi limit, keeps the dialog open so
                    // words can be removed.
                    e.Cancel = !this.Save();
                }
                else
                {
                    // Declining to save discards the unsaved changes before the dialog closes.
                    this.dictionary.Restore();
                }
            }
        }

        private bool Confirm(string text, string caption)
        {
            // Only Yes counts as agreement; No or closing the box gives false.
            return (MessageBox.Show(this, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }

        private void Warn(string text, string caption)
        {
            MessageBox.Show(this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// buttonClose has DialogResult.Cancel and is the CancelButton, so in a modal dialog both
        /// it and Esc close the dialog through OnFormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewEntries = new System.Windows.Forms.ListView();
            this.columnHeaderWord = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderReading = new System.Windows.Forms.ColumnHeader();
            this.labelWord = new System.Windows.Forms.Label();
            this.textBoxWord = new System.Windows.Forms.TextBox();
            this.labelReading = new System.Windows.Forms.Label();
            this.textBoxReading = new System.Windows.Forms.TextBox();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonRestore = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.hitachiIntonationControl = new Cydevex.Voices.GUI.Controls.HitachiIntonationControl();
            this.SuspendLayout();
            // 
            // listViewEntries
            // 
            this.listViewEntries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderWord,
            this.columnHeaderReading});
            this.listViewEntries.FullRowSelect = true;
            this.listViewEntries.HideSelection = false;
            this.listViewEntries.Location = new System.Drawing.Point(10, 10);
            this.listViewEntries.MultiSelect = false;
            this.listViewEntries.Name = "listViewEntries";
            this.listViewEntries.Size = new System.Drawing.Size(450, 250);
            this.listViewEntries.TabIndex = 0;
            this.listViewEntries.UseCompatibleStateImageBehavior = false;
            this.listViewEntries.View = System.Windows.Forms.View.Details;
            this.listViewEntries.SelectedIndexChanged += new System.EventHandler(this.listViewEntries_SelectedIndexChanged);
            // 
            // columnHeaderWord
            // 
            this.columnHeaderWord.Text = "単語";
            this.columnHeaderWord.Width = 180;
            // 
            // columnHeaderReading
            // 
            this.columnHeaderReading.Text = "読み";
            this.columnHeaderReading.Width = 240;
            // 
            // labelWord
            // 
            this.labelWord.AutoSize = true;
            this.labelWord.Location = new System.Drawing.Point(10, 273);
            this.labelWord.Name = "labelWord";
            this.labelWord.Text = "単語(&W)";
            // 
            // textBoxWord
            // 
            this.textBoxWord.Location = new System.Drawing.Point(70, 270);
            this.textBoxWord.Name = "textBoxWord";
            this.textBoxWord.Size = new System.Drawing.Size(270, 19);
            this.textBoxWord.TabIndex = 1;
            // 
            // labelReading
            // 
            this.labelReading.AutoSize = true;
            this.labelReading.Location = new System.Drawing.Point(10, 303);
            this.labelReading.Name = "labelReading";
            this.labelReading.Text = "読み(&Y)";
            // 
            // textBoxReading
            // 
            this.textBoxReading.Location = new System.Drawing.Point(70, 300);
            this.textBoxReading.Name = "textBoxReading";
            this.textBoxReading.Size = new System.Drawing.Size(270, 19);
            this.textBoxReading.TabIndex = 2;
            this.textBoxReading.TextChanged += new System.EventHandler(this.textBoxReading_TextChanged);
            // 
            // buttonRegister
            // 
            this.buttonRegister.Location = new System.Drawing.Point(350, 268);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(110, 25);
            this.buttonRegister.TabIndex = 3;
            this.buttonRegister.Text = "登録(&R)";
            this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(350, 298);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(110, 25);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "削除(&D)";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(470, 10);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(120, 30);
            this.buttonImport.TabIndex = 5;
            this.buttonImport.Text = "読み込み(&I)";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.Location = new System.Drawing.Point(470, 45);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(120, 30);
            this.buttonExport.TabIndex = 6;
            this.buttonExport.Text = "書き出し(&E)";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(470, 160);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(120, 30);
            this.buttonSave.TabIndex = 7;
            this.buttonSave.Text = "保存(&S)";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonRestore
            // 
            this.buttonRestore.Location = new System.Drawing.Point(470, 195);
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.Size = new System.Drawing.Size(120, 30);
            this.buttonRestore.TabIndex = 8;
            this.buttonRestore.Text = "元に戻す(&U)";
            this.buttonRestore.Click += new System.EventHandler(this.buttonRestore_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(470, 230);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(120, 30);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = "閉じる(&C)";
            // 
            // hitachiIntonationControl
            // 
            this.hitachiIntonationControl.Location = new System.Drawing.Point(10, 335);
            this.hitachiIntonationControl.Name = "hitachiIntonationControl";
            this.hitachiIntonationControl.Size = new System.Drawing.Size(580, 175);
            this.hitachiIntonationControl.TabIndex = 10;
            this.hitachiIntonationControl.ValueChanged += new System.EventHandler(this.hitachiIntonationControl_ValueChanged);
            // 
            // DictionaryEditDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(600, 520);
            this.Controls.Add(this.listViewEntries);
            this.Controls.Add(this.labelWord);
            this.Controls.Add(this.textBoxWord);
            this.Controls.Add(this.labelReading);
            this.Controls.Add(this.textBoxReading);
            this.Controls.Add(this.buttonRegister);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonRestore);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.hitachiIntonationControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DictionaryEditDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Stays null unless components are added, which is why Dispose checks it.
        /// </summary>
        private IContainer components = null;
        private ListView listViewEntries;
        private ColumnHeader columnHeaderWord;
        private ColumnHeader columnHeaderReading;
        private Label labelWord;
        private TextBox textBoxWord;
        private Label labelReading;
        private TextBox textBoxReading;
        private Button buttonRegister;
        private Button buttonDelete;
        private Button buttonImport;
        private Button buttonExport;
        private Button buttonSave;
        private Button buttonRestore;
        private Button buttonClose;
        private HitachiIntonationControl hitachiIntonationControl;
    }
}
