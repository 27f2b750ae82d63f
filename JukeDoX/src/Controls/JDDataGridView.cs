using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cydevex.JukeDoX.Controls
{
    /// <summary>The jd data grid view.</summary>
    public class JDDataGridView : DataGridView
    {
        /// <summary>The scroll timer.</summary>
        private readonly Timer scrollTimer;
        /// <summary>The drag box from mouse down.</summary>
        private Rectangle dragBoxFromMouseDown;
        /// <summary>The row index from drog over.</summary>
        private int rowIndexFromDrogOver;
        /// <summary>The row index from mouse down.</summary>
        private int rowIndexFromMouseDown;
        /// <summary>The row index of item under mouse to drop.</summary>
        private int rowIndexOfItemUnderMouseToDrop;
        /// <summary>The scroll enabled.</summary>
        private bool scrollEnabled = false;

        /// <summary>The event handler.</summary>
        public event EventHandler DragBegin;
        /// <summary>The event handler.</summary>
        public event EventHandler DragEnd;
        /// <summary>The event handler.</summary>
        public event EventHandler<JDDataGridViewEventArg> MoveItem;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The timer only re-arms scrolling every 100 ms, which limits auto-scroll during a drag to
        /// about one row per tick.
        /// </summary>
        public JDDataGridView()
        {
            InitializeComponent();
            scrollTimer = new Timer(components);
            scrollTimer.Interval = 100;
            scrollTimer.Enabled = false;
            scrollTimer.Tick += scrollTimer_Tick;
        }

        /// <summary>The on cell mouse double click.</summary>
        /// <param name="e">The e.</param>
        protected override void OnCellMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>The on cell mouse down.</summary>
        /// <param name="e">The e.</param>
        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseDown(e);
            //右クリック
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                if (!this.Rows[e.RowIndex].Selected)
                {
                    ClearSelection();
                    Rows[e.RowIndex].Selected = true;
                }
            }
        }

        /// <summary>The on cell mouse move.</summary>
        /// <param name="e">The e.</param>
        protected override void OnCellMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseMove(e);
            // A drag starts only when the left button moves outside the system drag box around the
            // press point on a row, so a small jitter while clicking does not start one. e is
            // relative to the cell and the box to the grid, so the cell's place is added back.
            var cell = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left
                && dragBoxFromMouseDown != Rectangle.Empty
                && !dragBoxFromMouseDown.Contains(cell.X + e.X, cell.Y + e.Y)
                && rowIndexFromMouseDown >= 0
                && Rows.Count > 0)
                DoDragDrop(Rows[rowIndexFromMouseDown], DragDropEffects.Move);
        }

        /// <summary>The on cell mouse up.</summary>
        /// <param name="e">The e.</param>
        protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseUp(e);
            // Resetting to -1 stops a later mouse move from dragging a row that was pressed
            // earlier.
            rowIndexFromMouseDown = -1;
            scrollTimer.Stop();
            // AllowDrop is on only between a row press and its release or drop, so the grid
            // accepts drops only while one of its own rows is in hand.
            AllowDrop = false;
        }

        /// <summary>The on data error.</summary>
        /// <param name="displayErrorDialogIfNoHandler">The display error dialog if no handler.</param>
        /// <param name="e">The e.</param>
        protected override void OnDataError(bool displayErrorDialogIfNoHandler,
            DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>The on drag drop.</summary>
        /// <param name="e">The e.</param>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            // File drops are ignored here, which leaves them to other handlers.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }

            // DragBegin fires before the move is worked out, and DragEnd fires after the timer
            // stops, whether or not a move happened.
            if (DragBegin != null)
            {
                DragBegin(this, EventArgs.Empty);
            }

            var clientPoint = PointToClient(new Point(e.X, e.Y));
            rowIndexOfItemUnderMouseToDrop = HitTest(clientPoint.X, clientPoint.Y).RowIndex;

            // A drop outside any row (-1) or a missing source row produces no MoveItem. Moving the
            // row is left to the MoveItem handler, because this control only reports both indexes.
            if (rowIndexOfItemUnderMouseToDrop >= 0 && rowIndexFromMouseDown >= 0
                && e.Effect == DragDropEffects.Move)
            {
                var arg = new JDDataGridViewEventArg();
                arg.IndexFrom = rowIndexFromMouseDown;
                arg.IndexTo = rowIndexOfItemUnderMouseToDrop;

                if (MoveItem != null)
                {
                    MoveItem(this, arg);
                }

                ClearSelection();
                // Selects the target index after the handler runs; this assumes the handler left
                // at least that many rows.
                Rows[rowIndexOfItemUnderMouseToDrop].Selected = true;
            }

            scrollTimer.Stop();
            AllowDrop = false;
            if (DragEnd != null)
            {
                DragEnd(this, EventArgs.Empty);
            }
        }

        /// <summary>The on drag enter.</summary>
        /// <param name="e">The e.</param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }

            e.Effect = DragDropEffects.Move;
        }

        /// <summary>The on drag over.</summary>
        /// <param name="e">The e.</param>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }

            var clientPoint = PointToClient(new Point(e.X, e.Y));
            var hit = HitTest(clientPoint.X, clientPoint.Y);
            // Refresh erases the yellow frame drawn straight onto the screen, so leaving the cells
            // clears it.
            if (hit.Type != DataGridViewHitTestType.Cell)
            {
                Refresh();
                return;
            }

            // Refreshing only when the row changes stops the frame flickering while the pointer
            // stays on one row.
            if (rowIndexFromDrogOver != hit.RowIndex)
            {
                Refresh();
            }

            rowIndexFromDrogOver = hit.RowIndex;
            var rect = GetRowDisplayRectangle(rowIndexFromDrogOver, true);
            // The frame is drawn on a temporary Graphics, so it is never part of the grid's own
            // painting and the next repaint removes it.
            using (var g = CreateGraphics())
            {
                using (var p = new Pen(Color.Yellow, 2.0f))
                {
                    g.DrawRectangle(p, rect);
                }
            }

            //スクロール処理
            var pointer = PointToClient(new Point(e.X, e.Y));
            // Within 20 px under the headers or above the bottom edge the grid scrolls one row;
            // scrollEnabled is cleared at once so the next step waits for a timer tick.
            if (pointer.Y < ColumnHeadersHeight + 20)
            {
                if (VerticalScrollBar.Value > 0
                    && scrollEnabled)
                {
                    FirstDisplayedScrollingRowIndex -= 1;
                    scrollEnabled = false;
                }
            }
            else if (pointer.Y > Height - 20)
            {
                if (VerticalScrollBar.Value < VerticalScrollBar.Maximum
                    && scrollEnabled)
                {
                    FirstDisplayedScrollingRowIndex += 1;
                    scrollEnabled = false;
                }
            }
        }

        /// <summary>The on mouse down.</summary>
        /// <param name="e">The e.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Recorded on every press; -1 (header or empty area) turns off drag detection by
            // emptying the drag box.
            rowIndexFromMouseDown = HitTest(e.X, e.Y).RowIndex;
            if (rowIndexFromMouseDown != -1)
            {
                var dragSize = SystemInformation.DragSize;

                //マウス位置を中心にドラッグ開始判定用の矩形を作成します。
                //マウスがこの矩形の外に出たらDragDropを開始する
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                    e.Y - (dragSize.Height / 2)), dragSize);
                // Started on a row press and stopped on its release or a drop.
                scrollTimer.Start();
                AllowDrop = true;
            }
            else
            {
                dragBoxFromMouseDown = Rectangle.Empty;
            }
        }

        /// <summary>The on row pre paint.</summary>
        /// <param name="e">The e.</param>
        protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
        {
            //フォーカス枠は描画しない
            e.PaintParts &= ~DataGridViewPaintParts.Focus;

            base.OnRowPrePaint(e);
        }


        /// <summary>The scroll timer_ tick.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            // Re-arms one auto-scroll step for OnDragOver.
            scrollEnabled = true;
        }

        /// <param name="disposing">true if disposing.</param>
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
        }
    }
}
