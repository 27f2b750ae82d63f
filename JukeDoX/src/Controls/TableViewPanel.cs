/*
 * Shows an ITable in a grid whose cell values are the DocumentTableCell objects themselves,
 * formatted to their text, with the current cell's images in a lower pane that collapses when
 * there are none. Reset fills the grid, SelectCell and the highlight methods mark the cell being
 * read, and InputTag inserts tags into the cell being edited or the current cell. Context menus on
 * cells and on the edit box turn the current cell, the selected range or the edit box's text
 * selection into events, and the host handles playing, recording and dictionary entry.
 */
namespace Cydevex.JukeDoX.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Cydevex.JukeDoX.Documents;
    using Cydevex.JukeDoX.Playback;
    using Cydevex.Voices.Reading;
    using Serilog;

    /// <summary>
    /// 表編集画面。TextBlockViewPanel の表版: 表のセルを JDDataGridView に並べ、セルの編集はその
    /// セルの文章に書き戻す。再生・録音・辞書登録の要求はイベントで知らせる。
    /// </summary>
    internal class TableViewPanel : UserControl, IEditStateService
    {
        private readonly ILogger _logger = Log.ForContext<TableViewPanel>();
        private readonly TableGridView dataGridView = new TableGridView { Name = "dataGridViewTable" };
        /// <summary>
        /// The image pane starts collapsed, and ShowCellImages opens it only when there are images
        /// to show.
        /// </summary>
        private readonly SplitContainer splitContainer = new SplitContainer { Name = "splitContainer", Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Panel2Collapsed = true };
        private readonly FlowLayoutPanel flowLayoutPanelImages = new FlowLayoutPanel { Name = "flowLayoutPanelImages", Dock = DockStyle.Fill, AutoScroll = true };
        private readonly ContextMenuStrip contextMenuStripCell = new ContextMenuStrip();
        private readonly ContextMenuStrip contextMenuStripEdit = new ContextMenuStrip();

        private Font _TextFont = DefaultFont;
        private float _ZoomFactor = 1f;
        private bool _ShowImage = true;

        /// <summary>読み上げ中 (SelectCell) のセル。</summary>
        private DataGridViewCell readingCell;

        public TableViewPanel()
        {
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridView.BackgroundColor = SystemColors.Window;
            dataGridView.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridView.Dock = DockStyle.Fill;
            // Editing starts on a keystroke or F2, and the double-click override in TableGridView
            // also starts it with the mouse.
            dataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridView.RowHeadersWidth = 50;
            dataGridView.ContextMenuStrip = contextMenuStripCell;
            dataGridView.CellFormatting += dataGridView_CellFormatting;
            // An edit can change the number of lines in a cell, so row heights are refitted after
            // each edit.
            dataGridView.CellEndEdit += (s, e) => FitRows();
            // The image pane follows the current cell, so moving to another cell replaces the
            // images.
            dataGridView.CurrentCellChanged += (s, e) => ShowCellImages();
            dataGridView.EditingControlShowing += (s, e) =>
            {
                // The edit box gets the menu for its text selection instead of the cell menu.
                e.Control.ContextMenuStrip = contextMenuStripEdit;
                // Mono の TextBox は自前の ContextMenu を先に出す
                e.Control.ContextMenu = null;
            };
            dataGridView.RightCellMouseDown += dataGridView_RightCellMouseDown;

            AddItem(contextMenuStripCell, "playCellToolStripMenuItem", "セルの文章を再生(&P)", false, () => RaiseText(TextPlay));
            AddItem(contextMenuStripCell, "recordCellToolStripMenuItem", "セルの文章を録音(&R)", true, () => RaiseText(TextRecord));
            AddItem(contextMenuStripCell, "playSelectionToolStripMenuItem", "選択セルを再生(&S)", false, () => RaiseTable(TableSelectionPlay, false));
            AddItem(contextMenuStripCell, "recordSelectionToolStripMenuItem", "選択セルを録音(&T)", true, () => RaiseTable(TableSelectionRecord, false));
            AddItem(contextMenuStripCell, "recordPerCellToolStripMenuItem", "選択セルをセルごとに録音(&C)", true, () => RaiseTable(TableSelectionPerCellRecord, false));
            // The "from" items pass true, so RaiseTable uses only the current cell rather than the
            // whole selection.
            AddItem(contextMenuStripCell, "playFromToolStripMenuItem", "選択セルから再生(&H)", false, () => RaiseTable(FromTableSelectionPlay, true));
            AddItem(contextMenuStripCell, "recordFromToolStripMenuItem", "選択セルから録音(&G)", true, () => RaiseTable(FromTableSelectionRecord, true));
            // The cell menu opens only when a table is shown and at least one cell is selected.
            contextMenuStripCell.Opening += (s, e) => e.Cancel = Table == null || dataGridView.SelectedCells.Count == 0;
            // These items act on the text selected in the cell's edit box, so they do nothing
            // unless a cell is being edited.
            AddItem(contextMenuStripEdit, "playTextSelectionToolStripMenuItem", "選択範囲を再生(&S)", false, () => RaiseSelection(TextSelectionPlay));
            AddItem(contextMenuStripEdit, "recordTextSelectionToolStripMenuItem", "選択範囲を録音(&T)", true, () => RaiseSelection(TextSelectionRecord));
            AddItem(contextMenuStripEdit, "registerDictionaryToolStripMenuItem", "辞書登録(&D)", false, () => RaiseSelection(RegisterDictionary));

            splitContainer.Panel1.Controls.Add(dataGridView);
            splitContainer.Panel2.Controls.Add(flowLayoutPanelImages);
            Controls.Add(splitContainer);
            Name = "TableViewPanel";
            Size = new Size(600, 600);
        }

        #region 呼び出し元とのやり取りイベント
        public event EventHandler<TableSelectedEventArgs> FromTableSelectionPlay;

        public event EventHandler<TableSelectedEventArgs> FromTableSelectionRecord;

        public event EventHandler<TableSelectedEventArgs> TableSelectionPlay;

        public event EventHandler<TableSelectedEventArgs> TableSelectionRecord;

        public event EventHandler<TableSelectedEventArgs> TableSelectionPerCellRecord;

        public event EventHandler<TextSelectionEventArgs> RegisterDictionary;

        public event EventHandler<TextSelectionEventArgs> TextSelectionPlay;

        public event EventHandler<TextSelectionEventArgs> TextSelectionRecord;

        public event EventHandler<TextEventArgs> TextPlay;

        public event EventHandler<TextEventArgs> TextRecord;
        #endregion

        #region プロパティ
        /// <summary>表示中の表。</summary>
        public ITable Table { get; private set; }

        /// <summary>選択セルを読む順 (TableSelection に載せる)。</summary>
        public XlsxReadmode ReadMode { get; set; } = XlsxReadmode.RowFirst;

        /// <summary>読み上げ中のセルの背景色。</summary>
        public Color ReadingColor { get; set; } = Color.Yellow;

        public Font TextFont
        {
            get { return _TextFont; }
            set
            {
                _TextFont = value;
                ApplyFont();
            }
        }

        public float ZoomFactor
        {
            get { return _ZoomFactor; }
            set
            {
                _ZoomFactor = value;
                ApplyFont();
            }
        }

        public bool ShowImage
        {
            get { return _ShowImage; }
            set
            {
                _ShowImage = value;
                ShowCellImages();
            }
        }
        #endregion

        internal void InitGui(TagList tag)
        {
            // セルはタグを色付けしない (表の文字は一色で描かれる)。
        }

        internal void SuspendAll()
        {
            // Pairs with ResumeAll, which resumes the same three controls in reverse order.
            SuspendLayout();
            splitContainer.SuspendLayout();
            dataGridView.SuspendLayout();
        }

        internal void ResumeAll()
        {
            dataGridView.ResumeLayout();
            splitContainer.ResumeLayout();
            ResumeLayout();
        }

        public void Reset()
        {
            // Clearing readingCell drops the highlight target along with the old rows.
            // ShowCellImages then collapses the image pane because there is no current cell.
            Table = null;
            readingCell = null;
            dataGridView.Rows.Clear();
            dataGridView.Columns.Clear();
            ShowCellImages();
        }

        /// <summary>表を並べる。列見出しは A, B, ...、行見出しは 1, 2, ...。</summary>
        public void Reset(ITable table)
        {
            // The parameterless Reset runs first, so the previous table, rows and columns are gone
            // before new ones are added.
            Reset();
            Table = table;
            // The column count is the larger of ColumnCount and the longest row, so every row's
            // cells fit. For example, ColumnCount 3 with one row of 5 cells gives 5 columns.
            // DefaultIfEmpty keeps Max from throwing on a table with no rows.
            var columns = Math.Max(table.ColumnCount, table.Select(r => r.Count).DefaultIfEmpty(0).Max());
            for (var i = 0; i < columns; i++)
            {
                dataGridView.Columns.Add(new JDDataGridViewColumn
                {
                    Name = "Column" + i, HeaderText = ColumnName(i), Width = 150, SortMode = DataGridViewColumnSortMode.NotSortable,
                });
            }
            foreach (var r in table)
            {
                var index = dataGridView.Rows.Add();
                var row = dataGridView.Rows[index];
                // The header number comes from the row's own Index plus one, not from the row's
                // position in the grid.
                row.HeaderCell.Value = (r.Index + 1).ToString();
                for (var i = 0; i < r.Count; i++)
                    row.Cells[i].Value = r[i];
            }
            dataGridView.ClearSelection();
            FitRows();
            ShowCellImages();
        }

        /// <summary>編集中のセルの文章を書き戻して編集を終える。</summary>
        internal void EndEdit()
        {
            dataGridView.EndEdit();
        }

        /// <summary>そのセルを選び、見えるところへ送る。読み上げのハイライトの対象になる。</summary>
        public void SelectCell(DocumentTableCell cell)
        {
            // A cell that is not in this grid is ignored, and the highlight stays where it was.
            var target = Find(cell);
            if (target == null)
                return;
            // 前に読んだセルの色は戻す
            ResetHighlight();
            readingCell = target;
            dataGridView.ClearSelection();
            // Making the cell current scrolls it into view and refreshes the image pane through
            // CurrentCellChanged.
            dataGridView.CurrentCell = target;
            target.Selected = true;
        }

        #region IEditStateService メンバ
        /// <summary>
        /// 編集中のセルではキャレットの位置に、そうでなければ現在のセルの文章の先頭にタグを入れる。
        /// </summary>
        public void InputTag(string tag, string param)
        {
            string tagText = $@"<{tag}{param}>";
            // While a cell is being edited, the tag goes into the edit box and becomes part of the
            // cell text only when that edit ends.
            if (dataGridView.EditingControl is TextBox box)
            {
                // Collapsing the selection first makes the tag go in at the caret instead of
                // replacing any selected text.
                box.SelectionLength = 0;
                box.SelectedText = tagText;
            }
            else if (dataGridView.CurrentCell?.Value is DocumentTableCell cell)
            {
                // The cell object changes, not the grid value, so the grid is told to repaint that
                // cell. For example, text ABC with tag b and an empty param becomes <b>ABC.
                cell.Text = tagText + cell.Text;
                dataGridView.InvalidateCell(dataGridView.CurrentCell);
            }
        }

        public void SetHighlight(IReadingInfo ri, int opt)
        {
            // Only the cell kept by SelectCell is colored, and the reading info and option are not
            // used.
            if (readingCell != null)
                readingCell.Style.BackColor = ReadingColor;
        }

        public void ResetHighlight()
        {
            // Color.Empty makes the cell fall back to the grid's default style.
            if (readingCell != null)
                readingCell.Style.BackColor = Color.Empty;
        }
        #endregion

        private static string ColumnName(int i)
        {
            var name = "";
            // The index is made one-based, then each pass takes the last letter from (i - 1) % 26
            // and drops it with (i - 1) / 26. For example, index 27 becomes 28, which gives B and
            // then A, so the name is AB. Index 25 gives Z.
            for (i++; i > 0; i = (i - 1) / 26)
                name = (char)('A' + (i - 1) % 26) + name;
            return name;
        }

        private static void AddItem(ContextMenuStrip menu, string name, string text, bool record, Action click)
        {
            var item = new ToolStripMenuItem(text) { Name = name };
            item.Click += (s, e) => click();
            // 試用版では録音しない
            if (record && CompilerOptions.IsEvaluation())
                item.Enabled = false;
            menu.Items.Add(item);
        }

        private DataGridViewCell Find(DocumentTableCell cell)
        {
            // Scans every cell for the very same DocumentTableCell instance, so a different cell
            // with equal text does not match.
            return dataGridView.Rows.OfType<DataGridViewRow>().SelectMany(r => r.Cells.OfType<DataGridViewCell>())
                .FirstOrDefault(c => ReferenceEquals(c.Value, cell));
        }

        private void ApplyFont()
        {
            var f = _TextFont ?? DefaultFont;
            // The zoom is floored at 0.1, so a zoom of 0 or below still gives a usable font size.
            // For example, a 10-point font at zoom 1.5 becomes 15 points.
            dataGridView.DefaultCellStyle.Font = new Font(f.FontFamily, f.Size * Math.Max(_ZoomFactor, 0.1f), f.Style);
            FitRows();
        }

        /// <summary>
        /// Mono sizes the rows only when asked, and a little short for a big font; text taller
        /// than its row is not drawn at all. Each row gets room for its lines.
        /// </summary>
        private void FitRows()
        {
            // The built-in sizing runs first, and the loop below only raises row heights, never
            // lowers them.
            dataGridView.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCells);
            var height = (dataGridView.DefaultCellStyle.Font ?? dataGridView.Font).Height;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Lines are counted by splitting on newline characters, and the row takes the
                // largest count among its cells. A row with no cells counts as one line.
                var lines = row.Cells.Cast<DataGridViewCell>().Select(c => ((c.Value as DocumentTableCell)?.Text ?? "").Split('\n').Length).DefaultIfEmpty(1).Max();
                // For example, a font 20 pixels high and a cell with two newlines give 3 lines, so
                // the row is at least 70 pixels high.
                row.Height = Math.Max(row.Height, lines * height + 10);
            }
        }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // セルの値は DocumentTableCell。表示と編集はその文章。
            if (e.Value is DocumentTableCell cell)
            {
                e.Value = cell.Text;
                e.FormattingApplied = true;
            }
        }

        private void dataGridView_RightCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicks on headers or outside the cells report -1 indexes and change nothing.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            // 選ばれていないセルの右クリックは、そのセルだけを選ぶ
            var clicked = dataGridView[e.ColumnIndex, e.RowIndex];
            // A right click on a cell that is already selected keeps the whole selection, so the
            // range items act on all selected cells.
            if (!clicked.Selected)
            {
                dataGridView.ClearSelection();
                dataGridView.CurrentCell = clicked;
                clicked.Selected = true;
            }
        }

        private void ShowCellImages()
        {
            TextBlockViewPanel.ClearImages(flowLayoutPanelImages);
            if (dataGridView.CurrentCell?.Value is DocumentTableCell cell)
            {
                foreach (var provider in cell.ImageProviders)
                {
                    try
                    {
                        flowLayoutPanelImages.Controls.Add(new PictureBox { Image = TextBlockViewPanel.LoadImage(provider.GetImage()), SizeMode = PictureBoxSizeMode.AutoSize });
                    }
                    catch (Exception ex)
                    {
                        // An image that fails to load is logged and skipped, and the cell's other
                        // images are still shown.
                        _logger.Here().Error(ex, "");
                    }
                }
            }
            // The pane is hidden when images are turned off or when no image was added, although
            // loaded images stay in the flow panel.
            splitContainer.Panel2Collapsed = !ShowImage || flowLayoutPanelImages.Controls.Count == 0;
        }

        private DocumentTableCell CurrentDocumentCell => dataGridView.CurrentCell?.Value as DocumentTableCell;

        private void RaiseText(EventHandler<TextEventArgs> handler)
        {
            var cell = CurrentDocumentCell;
            if (cell != null)
                handler?.Invoke(this, new TextEventArgs(cell));
        }

        /// <summary>選択セルを囲む範囲、from では現在のセル (そこから先を読む)。</summary>
        private void RaiseTable(EventHandler<TableSelectedEventArgs> handler, bool from)
        {
            // In from mode the only cell is the current one, which may be null and is checked
            // below.
            var cells = from ? new[] { dataGridView.CurrentCell } : dataGridView.SelectedCells.OfType<DataGridViewCell>().ToArray();
            if (Table == null || cells.Length == 0 || cells[0] == null)
                return;
            // The range is the bounding rectangle of the chosen cells in grid indexes. For
            // example, cells at columns 1 and 3 in rows 1 and 4 give columns 1 to 3 and rows 1 to
            // 4, including the unselected cells inside. ReadMode sets the reading order.
            var selection = new TableSelection(Table,
                cells.Min(c => c.ColumnIndex), cells.Max(c => c.ColumnIndex),
                cells.Min(c => c.RowIndex), cells.Max(c => c.RowIndex), ReadMode);
            handler?.Invoke(this, new TableSelectedEventArgs(selection));
        }

        private void RaiseSelection(EventHandler<TextSelectionEventArgs> handler)
        {
            var cell = CurrentDocumentCell;
            // Only a cell being edited has a text selection, so outside editing this does nothing.
            if (cell == null || !(dataGridView.EditingControl is TextBox box))
                return;
            // Start and length refer to the edit box text, which can differ from the stored cell
            // text until the edit ends.
            handler?.Invoke(this, new TextSelectionEventArgs(new TextSelection(Table, cell, box.SelectionStart, box.SelectionLength)));
        }

        /// <summary>
        /// 表用の JDDataGridView: 行のドラッグ移動はせず (ドラッグはセルの範囲選択)、右クリックは
        /// 行でなくセルを選び (TableViewPanel が扱う)、ダブルクリックで編集を始める。
        /// </summary>
        private class TableGridView : JDDataGridView
        {
            /// <summary>
            /// The empty override keeps the base class's cell mouse-move handling from running
            /// while the mouse is dragged.
            /// </summary>
            protected override void OnCellMouseMove(DataGridViewCellMouseEventArgs e)
            {
            }

            /// <summary>右ボタンの CellMouseDown (JDDataGridView の行選択の代わり)。</summary>
            public event DataGridViewCellMouseEventHandler RightCellMouseDown;

            /// <summary>
            /// 右ボタンは RightCellMouseDown だけ。Mono の OnMouseDown はボタンを問わず選択をクリックしたセルに変えるので基底に渡さない。
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Right)
                {
                    base.OnMouseDown(e);
                    return;
                }
                // Off the cells the hit test gives -1 indexes, which the handler in TableViewPanel
                // ignores.
                var hit = HitTest(e.X, e.Y);
                RightCellMouseDown?.Invoke(this, new DataGridViewCellMouseEventArgs(hit.ColumnIndex, hit.RowIndex, e.X, e.Y, e));
            }

            protected override void OnCellMouseDoubleClick(DataGridViewCellMouseEventArgs e)
            {
                // Only a double-click on a real cell starts editing. False leaves the cell text
                // unselected, and the base handler is not called.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    BeginEdit(false);
            }
        }
    }
}
