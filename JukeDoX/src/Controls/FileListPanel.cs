using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Controls
{
    /// <summary>
    /// The file list: the files of DocumentManager.FileList, moved to the top, up, down, to the
    /// bottom (buttons or dragging a row) and deleted; the file chosen becomes the current
    /// document. Play and record requests are only raised.
    /// </summary>
    internal class FileListPanel : UserControl
    {
        private readonly JDDataGridView dataGridView = new JDDataGridView { Name = "dataGridViewFiles" };
        private readonly ContextMenuStrip contextMenu = new ContextMenuStrip();
        private DocumentManager document;

        /// <summary>Set while the grid follows the document, so its selection changes are not the user's.</summary>
        private bool syncing;

        public FileListPanel()
        {
            Name = "FileListPanel";
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.AutoGenerateColumns = false;
            dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "ColumnFile", HeaderText = "ファイル名", DataPropertyName = nameof(FileListItem.FilePath),
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, SortMode = DataGridViewColumnSortMode.NotSortable,
            });
            dataGridView.CellFormatting += dataGridView_CellFormatting;
            dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            dataGridView.MoveItem += (s, e) => MoveTo(e.IndexFrom, e.IndexTo);
            dataGridView.ContextMenuStrip = contextMenu;

            contextMenu.Items.Add(new ToolStripMenuItem("このファイルを再生(&P)", null, (s, e) => Raise(FilePlay)) { Name = "playFileToolStripMenuItem" });
            contextMenu.Items.Add(new ToolStripMenuItem("このファイルを録音(&R)", null, (s, e) => Record()) { Name = "recordFileToolStripMenuItem" });
            contextMenu.Items.Add(new ToolStripMenuItem("削除(&D)", Properties.Resources.filelist_delete, (s, e) => Delete()) { Name = "deleteFileToolStripMenuItem" });
            contextMenu.Opening += (s, e) => e.Cancel = SelectedItems.Length == 0;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
            buttons.Controls.Add(Button("jdButtonTop", "先頭へ", Properties.Resources.filelist_top, (s, e) => MoveSelected(i => 0)));
            buttons.Controls.Add(Button("jdButtonUp", "上へ", Properties.Resources.filelist_up, (s, e) => MoveSelected(i => i - 1)));
            buttons.Controls.Add(Button("jdButtonDown", "下へ", Properties.Resources.filelist_down, (s, e) => MoveSelected(i => i + 1)));
            buttons.Controls.Add(Button("jdButtonBottom", "末尾へ", Properties.Resources.filelist_bottom, (s, e) => MoveSelected(i => FileCount - 1)));
            buttons.Controls.Add(Button("jdButtonDelete", "削除", Properties.Resources.filelist_delete, (s, e) => Delete()));

            Controls.Add(dataGridView);
            Controls.Add(buttons);
            Controls.Add(new Label { Text = "ファイル一覧", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 3, 0, 3) });
            Size = new System.Drawing.Size(400, 300);
        }

        [Category("JukeDoX")]
        [Description("ファイル単位での再生が要求された。")]
        public event EventHandler<FileListEventArgs> FilePlay;

        [Category("JukeDoX")]
        [Description("ファイル単位での録音が要求された。")]
        public event EventHandler<FileListEventArgs> FileRecord;

        [Category("JukeDoX")]
        [Description("複数ファイルでの録音が要求された。")]
        public event EventHandler<FileListMultiEventArgs> FileRecordMulti;

        private int FileCount => document.FileList.Count;

        /// <summary>The chosen files, in list order.</summary>
        private FileListItem[] SelectedItems
        {
            get
            {
                return dataGridView.SelectedRows.OfType<DataGridViewRow>().OrderBy(r => r.Index)
                    .Select(r => r.DataBoundItem as FileListItem).Where(i => i != null).ToArray();
            }
        }

        internal void InitData(DocumentManager doc)
        {
            document = doc;
            syncing = true;
            dataGridView.DataSource = doc.FileList;
            syncing = false;
            document.PropertyChanged += Document_PropertyChanged;
            document.FileList.ListChanged += (s, e) => SyncSelection();
            SyncSelection();
        }

        private static JDButton Button(string name, string tip, System.Drawing.Image image, EventHandler click)
        {
            var b = new JDButton { Name = name, Image = image, Size = image.Size, FlatStyle = FlatStyle.Flat, Margin = new Padding(2) };
            b.FlatAppearance.BorderSize = 0;
            new ToolTip().SetToolTip(b, tip);
            b.Click += click;
            return b;
        }

        private void Document_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DocumentManager.CurrentItem))
                SyncSelection();
        }

        /// <summary>Selects the current file's row alone.</summary>
        private void SyncSelection()
        {
            var was = syncing;
            syncing = true;
            try
            {
                dataGridView.ClearSelection();
                var index = document.CurrentItem == null ? -1 : document.FileList.IndexOf(document.CurrentItem);
                if (index >= 0 && index < dataGridView.Rows.Count)
                {
                    dataGridView.CurrentCell = dataGridView.Rows[index].Cells[0];
                    dataGridView.Rows[index].Selected = true;
                }
            }
            finally
            {
                syncing = was;
            }
        }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The name is shown, the whole path in the tool tip.
            if (e.Value is string path)
            {
                e.Value = Path.GetFileName(path);
                dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = path;
                e.FormattingApplied = true;
            }
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (syncing || document == null)
                return;
            var items = SelectedItems;
            // A choice of one file opens it; with several chosen the current one stays.
            if (items.Length == 1 && !document.SetCurrent(items[0]))
                SyncSelection();
        }

        /// <summary>Moves the first chosen file to the index that to gives for its own.</summary>
        private void MoveSelected(Func<int, int> to)
        {
            var item = SelectedItems.FirstOrDefault();
            if (item == null)
                return;
            var from = document.FileList.IndexOf(item);
            MoveTo(from, Math.Max(0, Math.Min(FileCount - 1, to(from))));
        }

        private void MoveTo(int from, int to)
        {
            syncing = true;
            try
            {
                document.FileList.Move(from, to);
            }
            finally
            {
                syncing = false;
            }
            SyncSelection();
        }

        private void Delete()
        {
            var items = SelectedItems;
            if (items.Length > 0)
                document.Remove(items);
        }

        private void Raise(EventHandler<FileListEventArgs> handler)
        {
            var item = SelectedItems.FirstOrDefault();
            if (item != null)
                handler?.Invoke(this, new FileListEventArgs(item));
        }

        private void Record()
        {
            var items = SelectedItems;
            if (items.Length == 1)
                FileRecord?.Invoke(this, new FileListEventArgs(items[0]));
            else if (items.Length > 1)
                FileRecordMulti?.Invoke(this, new FileListMultiEventArgs(items));
        }
    }
}
