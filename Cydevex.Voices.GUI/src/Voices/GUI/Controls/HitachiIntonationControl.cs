/*
 * Shows a reading as a row of child columns, one per element, and lets the user set an accent and
 * add or remove separators by clicking and through context menus. Reset passes the string to a new
 * HitachiDictReading, stores it in Values and rebuilds the children, and LayoutControls gives each
 * child a width by weight. The children paint nothing of their own, so OnPaint walks them and
 * draws backgrounds, guide lines, accent dots, text and the line joining the dots, converting each
 * child's screen geometry into this control's client coordinates. The click and menu handlers
 * change elements inside Values and raise ValueChanged, but they do not rebuild or invalidate the
 * children.
 */
using Cydevex.Voices.Hitachi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Cydevex.Voices.GUI.Controls
{
    public class HitachiIntonationControl : UserControl
    {
        /// <summary>
        /// NativeMethods
        /// </summary>
        private class NativeMethods
        {
            /// <summary>
            /// Passing a window handle stops that window from redrawing; passing IntPtr.Zero, as
            /// Resume does, lifts the lock.
            /// </summary>
            [DllImport("user32.dll")]
            public static extern bool LockWindowUpdate(IntPtr hWndLock);
        }

        /// <summary>
        /// 値の変更イベント
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// 値取得
        /// </summary>
        public HitachiDictReading Values { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HitachiIntonationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 値をリセットします
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string Reset(string value)
        {
            // The returned text is values.ToString(), not the input, so the caller receives the
            // string as the new model renders it.
            HitachiDictReading values = new HitachiDictReading(value);
            // ResetControl also replaces Values, so later clicks and menu edits act on this new
            // object.
            ResetControl(values);
            return values.ToString();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Column widths are proportional to the current DisplayRectangle width, so they are
            // recomputed on every resize.
            LayoutControls();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // For each child the order is background, guide line, dot, then text, so each step
            // draws over the one before.
            foreach (IntonationControl c in this.Controls.OfType<IntonationControl>())
            {
                DrawBackGound(e.Graphics, c);
                DrawLine(e.Graphics, c);
                DrawPoint(e.Graphics, c);
                DrawText(e.Graphics, c);
            }
            // Drawn after the loop, so no column's background fill covers the connecting line.
            DrawP2PLine(e.Graphics);
        }

        /// <summary>
        /// グループの背景を書きます
        /// </summary>
        /// <param name="g"></param>
        /// <param name="c"></param>
        private void DrawBackGound(Graphics g, IntonationControl c)
        {
            System.Drawing.Rectangle rect = c.GetBackGroundScreenRect();
            System.Drawing.Rectangle rect2 = this.RectangleToClient(rect);
            // Char columns get the darker fill; every other type gets ControlDark, the same as
            // this control's BackColor, so those columns blend with the surrounding area.
            if (c.Value.ElementType == ElementType.Char)
            {
                g.FillRectangle(SystemBrushes.ControlDarkDark, rect2);
            }
            else
            {
                g.FillRectangle(SystemBrushes.ControlDark, rect2);
            }
        }

        /// <summary>
        /// 線を書きます
        /// </summary>
        /// <param name="g"></param>
        /// <param name="c"></param>
        private void DrawLine(Graphics g, IntonationControl c)
        {
            // The rectangle has zero width, so its top-left and bottom-right corners give a
            // vertical segment through the column's centre.
            System.Drawing.Rectangle rect = c.GetLineScrennRectangle();
            System.Drawing.Point ppS = new System.Drawing.Point(rect.Left, rect.Top);
            System.Drawing.Point ppE = new System.Drawing.Point(rect.Right, rect.Bottom);
            System.Drawing.Point cpS = this.PointToClient(ppS);
            System.Drawing.Point cpE = this.PointToClient(ppE);
            // The checks run in order, so an element flagged as a phrase separator is drawn in
            // turquoise even if it is also a word separator; an element matching none of the three
            // gets no line.
            if (c.Value.IsPhraseSepalater)
            {
                using (Pen p = new Pen(Color.PaleTurquoise))
                {
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, cpS, cpE);
                }
            }
            else if (c.Value.IsWordSepalater)
            {
                using (Pen p = new Pen(Color.PaleGreen))
                {
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, cpS, cpE);
                }
            }
            else if (c.Value.ElementType == ElementType.Char)
            {
                using (Pen p = new Pen(SystemBrushes.ControlLightLight))
                {
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, cpS, cpE);
                }
            }
        }

        /// <summary>
        /// 台形ポイントを書きます
        /// </summary>
        /// <param name="g"></param>
        /// <param name="c"></param>
        private void DrawPoint(Graphics g, IntonationControl c)
        {
            System.Drawing.Rectangle rect = c.GetScreenPointRectangle();
            // Empty for non-Char elements and for a Char whose Position is neither Upper nor
            // Lower, so those columns get no dot.
            if (rect.IsEmpty)
            {
                return;
            }
            System.Drawing.Rectangle rect2 = this.RectangleToClient(rect);
            Brush b = SystemBrushes.Highlight;
            g.FillEllipse(b, rect2);
        }

        /// <summary>
        /// テキスト文字を書きます
        /// </summary>
        /// <param name="g"></param>
        /// <param name="c"></param>
        private void DrawText(Graphics g, IntonationControl c)
        {
            string txt = c.Value.ToString();
            // Empty or whitespace-only text draws nothing.
            if (string.IsNullOrWhiteSpace(txt))
            {
                return;
            }
            Font font = this.Font;
            Brush b = SystemBrushes.HighlightText;
            Point sp = c.GetTextScreenPoint();
            Point cp = this.PointToClient(sp);
            // The text uses this control's Font, not the child's.
            g.DrawString(txt, font, b, cp);
        }

        /// <summary>
        /// 台形上アクセントの線を書きます
        /// </summary>
        /// <param name="g"></param>
        private void DrawP2PLine(Graphics g)
        {
            // PreEnd and the synthetic WordSep columns are left out, so two adjacent Char dots are
            // joined directly across the column between them; other non-Char columns, such as
            // Space, give Point.Empty and break the line.
            List<Point> points = this.Controls
                .OfType<IntonationControl>()
                .Where(c => c.Value.ElementType != ElementType.PreEnd)
                .Where(c => c.Value.ElementType != ElementType.WordSep)
                .Select(c => c.GetScreenPointPoint())
                .ToList();
            // The sentinels at both ends only add pairs that contain Point.Empty, which the loop
            // skips.
            points.Insert(0, Point.Empty);
            points.Add(Point.Empty);
            Pen p = SystemPens.ControlLight;

            // Pairs are consecutive points. For columns a, b, Space, c the list is Empty, a, b,
            // Empty, c, Empty, so only a to b is drawn and the line breaks at the Space.
            foreach (var p2p in
                points
                .Zip(points.Skip(1), (i1, i2) => Tuple.Create(i1, i2))
                .ToArray())
            {
                Point s = p2p.Item1;
                Point e = p2p.Item2;
                if (!s.IsEmpty && !e.IsEmpty)
                {
                    Point sp = this.PointToClient(s);
                    Point ep = this.PointToClient(e);
                    g.DrawLine(p, sp, ep);
                }
            }
        }

        /// <summary>
        /// コントロール配置
        /// </summary>
        private void LayoutControls()
        {
            // With no children there is nothing to size.
            if (this.Controls.Count < 1)
            {
                return;
            }

            int totalWidth = this.DisplayRectangle.Width;
            int x = 0;
            int y = 0;
            int heigth = this.DisplayRectangle.Height;

            // Weights are summed over every child, including any that are not IntonationControl,
            // which count as 1.
            double total = this.Controls.OfType<System.Windows.Forms.Control>()
                .Sum(GetWeight);

            foreach (System.Windows.Forms.Control arg in
                this.Controls.OfType<System.Windows.Forms.Control>())
            {
                int weigth = GetWeight(arg);

                // totalWidth * weigth is an integer, divided by the double total, then truncated.
                // Example: width 600 with PreEnd, Char, WordSep, Char (weights 1, 2, 1, 2, total
                // 6) gives 100, 200, 100, 200; width 500 gives 83, 166, 83, 166, leaving 2 pixels
                // unused on the right.
                int width = (int)(totalWidth * weigth / total);

                // Columns go left to right in Controls order, which is the order CreateControls
                // yielded them, and each takes the full height.
                arg.SetBounds(x, y, width, heigth);
                arg.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                x += width;
            }
        }

        private int GetWeight(Control arg)
        {
            // Char and Space columns are twice as wide as WordSep, PreEnd or any other column.
            if (arg is IntonationControl)
            {
                var t = (arg as IntonationControl).Value.ElementType;
                switch (t)
                {
                    case ElementType.Char:
                        return 2;
                    case ElementType.Space:
                        return 2;
                    case ElementType.WordSep:
                        return 1;
                    case ElementType.PreEnd:
                        return 1;
                    default:
                        return 1;
                }
            }
            return 1;
        }

        /// <summary>
        /// コントロールをリセットします
        /// </summary>
        /// <param name="values"></param>
        private void ResetControl(HitachiDictReading values)
        {
            // Values is replaced before the children are rebuilt, and the click and menu handlers
            // look elements up through it.
            this.Values = values;

            // Suspend and Resume bracket the swap so the window neither redraws nor lays out while
            // it is empty or half built; Suspend reads Handle, which creates the window handle if
            // it does not exist yet.
            Suspend();
            // ToArray takes a snapshot because disposing a child changes Controls while the loop
            // runs.
            foreach (IntonationControl c in this.Controls.OfType<IntonationControl>().ToArray())
            {
                // Handlers are detached from the outgoing children before they are removed, and
                // each is disposed, which takes it out of Controls.
                c.Clicked -= IntonationClicked;
                c.Dispose();
            }
            this.Controls.Clear();
            // CreateControls is an iterator; ToArray runs it here, which is when the children are
            // created and their Clicked handlers attached.
            var controls = CreateControls(values).ToArray();
            this.Controls.AddRange(controls);
            // Only OnSizeChanged otherwise sizes the children, so layout is run here; Invalidate
            // afterwards repaints, since all column drawing is done by this control.
            LayoutControls();
            Resume();
            this.Invalidate();
        }

        /// <summary>
        /// 値をもとにコントールを作る
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private IEnumerable<IntonationControl> CreateControls(HitachiDictReading values)
        {
            //先頭の無音区間の追加
            var first = new IntonationControl()
            {
                Value = new HitachiDitReadingElement()
                {
                    ElementType = ElementType.PreEnd
                }
            };
            // The leading PreEnd column is not part of values; it has no PrevValue and no context
            // menu, and its clicks are ignored by IntonationClicked.
            first.Clicked += IntonationClicked;
            // Yielded before values is read, so even an empty reading produces this one column.
            yield return first;

            //リストコントロールの作成
            var cl = values.Select(v => CreateIntonationPanel(v))
                .ToList();

            //末尾にnullを追加して、要素のペアをつくる
            var ncl = cl.Skip(1)
                .Concat(new IntonationControl[] { null })
                .ToList();

            // Each element is paired with its successor and the last with null. Example: for a, b,
            // Space, c (a, b and c Char) the yield order is PreEnd, a, WordSep with PrevValue a,
            // b, Space, c.
            var pairs = cl.Zip(ncl, (c, n) => new
            {
                curr = c,
                next = n
            });

            //ペアを調べて不足しているSepコントロールを生成し返す
            foreach (var pair in pairs)
            {
                yield return pair.curr;
                // A WordSep column is inserted only between two Char elements; it is synthetic,
                // not an element of values, and its PrevValue records the left-hand Char so the
                // menu handlers know where to insert.
                if (pair.next != null
                    && pair.curr.Value.ElementType == ElementType.Char
                    && pair.next.Value.ElementType == ElementType.Char)
                {
                    yield return CreatePrevIntonationPanel(pair.curr.Value);
                }
            }
        }

        /// <summary>
        /// 文字、無音区間コントロールを作成
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private IntonationControl CreateIntonationPanel(HitachiDitReadingElement v)
        {
            // Value is the element object taken from values, so the handlers that search a
            // container for it can find it.
            var ic = new IntonationControl()
            {
                Value = v
            };
            ic.Clicked += IntonationClicked;
            // Only Space columns get the delete menu, whose handler removes the element from its
            // container.
            if (v.ElementType == ElementType.Space)
            {
                ic.ContextMenuStrip = this.contextMenuStripDeleteSepalater;
            }

            return ic;
        }

        /// <summary>
        /// 文字区間コントロールを作成
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private IntonationControl CreatePrevIntonationPanel(HitachiDitReadingElement v)
        {
            // v becomes PrevValue, not Value; Value is a new WordSep element held only by this
            // control, and the add menu's handlers insert after v.
            var ic = new IntonationControl()
            {
                PrevValue = v,
                Value = new HitachiDitReadingElement()
                {
                    ElementType = ElementType.WordSep,
                },
                ContextMenuStrip = this.contextMenuStripAddSepalater
            };
            ic.Clicked += IntonationClicked;

            return ic;
        }

        /// <summary>
        /// アクセント、文字区間コントロールがクリックされたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IntonationClicked(object sender, EventArgs e)
        {
            // Only Char columns react; clicks on PreEnd, Space and WordSep columns are ignored.
            // The cast relies on IntonationControl passing itself as sender.
            var c = sender as IntonationControl;
            if (c == null)
            {
                return;
            }
            if (c.Value.ElementType == ElementType.Char)
            {
                OnCharIntonationClicked(c);
            }
        }

        /// <summary>
        /// 文字区間コントロールがクリックされたとき
        /// </summary>
        /// <param name="c"></param>
        private void OnCharIntonationClicked(IntonationControl c)
        {
            HitachiDitReadingElement v = c.Value;

            // Accents are exclusive within the container that holds v: the clicked element flips
            // and all others there are cleared. Example: with a (accented), b, c, clicking b
            // leaves only b accented; clicking b again clears all three.
            IList<HitachiDitReadingElement> container = this.Values.GetCountainer(v);
            // No container found means no change and no ValueChanged.
            if (container == null)
            {
                return;
            }

            for (int idx = 0; idx < container.Count; idx++)
            {
                // Elements are matched with ==.
                if (container[idx] == v)
                {
                    if (v.HasAccent)
                    {
                        container[idx].HasAccent = false;
                    }
                    else
                    {
                        container[idx].HasAccent = true;
                    }
                }
                else
                {
                    container[idx].HasAccent = false;
                }
            }
            // Only the model has changed; the children are not rebuilt or invalidated here.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 無音区間を削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SourceControl is the column the menu was opened on; this menu is attached only to
            // Space columns, and that column's Value is the element removed.
            var c = ToolStripMenuItemHelper.GetSourceControl<IntonationControl>(sender).Value;
            if (c == null)
            {
                return;
            }
            IList<HitachiDitReadingElement> container = this.Values.GetCountainer(c);
            if (container == null)
            {
                return;
            }
            // Removes the element from the list that GetCountainer returned for it.
            container.Remove(c);

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 文節区切りを追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // PrevValue is the Char to the left of the WordSep column the menu was opened on.
            var c = ToolStripMenuItemHelper.GetSourceControl<IntonationControl>(sender).PrevValue;
            if (c == null)
            {
                return;
            }
            IList<HitachiDitReadingElement> container = this.Values.GetCountainer(c);
            if (container == null)
            {
                return;
            }
            int index = container.IndexOf(c);
            // Inserting right after that Char puts the new separator element between the two Char
            // elements the column sat between.
            container.Insert(index + 1, new HitachiDitReadingElement("／"));

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// フレーズ区切りを追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void phraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Works like the word handler, but the inserted element is built from "｜".
            var c = ToolStripMenuItemHelper.GetSourceControl<IntonationControl>(sender).PrevValue;
            if (c == null)
            {
                return;
            }
            IList<HitachiDitReadingElement> container = this.Values.GetCountainer(c);
            if (container == null)
            {
                return;
            }
            int index = container.IndexOf(c);
            container.Insert(index + 1, new HitachiDitReadingElement("｜"));

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// ロック解除
        /// </summary>
        private void Resume()
        {
            // Reverses Suspend: layout resumes first, then the window lock is lifted with
            // IntPtr.Zero.
            this.ResumeLayout();
            NativeMethods.LockWindowUpdate(IntPtr.Zero);
        }

        /// <summary>
        /// ロック
        /// </summary>
        private void Suspend()
        {
            // The window lock is taken first and released last by Resume.
            NativeMethods.LockWindowUpdate(this.Handle);
            this.SuspendLayout();
        }

        #region Form デザイナによって生成されたコード

        protected override void Dispose(bool disposing)
        {
            // components owns both context menus, created with it in InitializeComponent, so
            // disposing it releases them; child columns are disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStripDeleteSepalater = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripAddSepalater = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.wordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.phraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDeleteSepalater.SuspendLayout();
            this.contextMenuStripAddSepalater.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripSpace
            // 
            this.contextMenuStripDeleteSepalater.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStripDeleteSepalater.Name = "contextMenuStripSpace";
            this.contextMenuStripDeleteSepalater.Size = new System.Drawing.Size(158, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.deleteToolStripMenuItem.Text = "この区切りを削除";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // contextMenuStripSepalater
            // 
            this.contextMenuStripAddSepalater.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wordToolStripMenuItem,
            this.phraseToolStripMenuItem});
            this.contextMenuStripAddSepalater.Name = "contextMenuStripSepalater";
            this.contextMenuStripAddSepalater.Size = new System.Drawing.Size(177, 70);
            // 
            // wordToolStripMenuItem
            // 
            this.wordToolStripMenuItem.Name = "wordToolStripMenuItem";
            this.wordToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.wordToolStripMenuItem.Text = "文節区切りを追加";
            this.wordToolStripMenuItem.Click += new System.EventHandler(this.wordToolStripMenuItem_Click);
            // 
            // phraseToolStripMenuItem
            // 
            this.phraseToolStripMenuItem.Name = "phraseToolStripMenuItem";
            this.phraseToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.phraseToolStripMenuItem.Text = "フレーズ区切りを追加";
            this.phraseToolStripMenuItem.Click += new System.EventHandler(this.phraseToolStripMenuItem_Click);
            // 
            // HitachiIntonationControl
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Name = "HitachiIntonationControl";
            this.Size = new System.Drawing.Size(600, 400);
            this.contextMenuStripDeleteSepalater.ResumeLayout(false);
            this.contextMenuStripAddSepalater.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// One instance shared by all Space columns, assigned in CreateIntonationPanel.
        /// </summary>
        private ContextMenuStrip contextMenuStripDeleteSepalater;
        /// <summary>
        /// One instance shared by all synthetic WordSep columns from CreatePrevIntonationPanel.
        /// </summary>
        private ContextMenuStrip contextMenuStripAddSepalater;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem wordToolStripMenuItem;
        private ToolStripMenuItem phraseToolStripMenuItem;
        private System.ComponentModel.IContainer components;
    }
}
