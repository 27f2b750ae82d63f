/*
 * Represents one column of the intonation row: it holds a reading element in Value and, for a
 * separator column, the element before it in PrevValue. It draws nothing of its own; its internal
 * methods compute, in screen coordinates, where the parent should draw the background, guide line,
 * accent dot and text, using the current client size and the element's type and position. A click
 * on the control raises Clicked with the control itself as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cydevex.Voices.Hitachi;

namespace Cydevex.Voices.GUI.Controls
{
    /// <summary>
    /// IntonationControl
    /// </summary>
    public class IntonationControl : UserControl
    {
        /// <summary>
        /// Plain backing field; setting Value does not repaint or relayout.
        /// </summary>
        private HitachiDitReadingElement _Value;

        /// <summary>
        /// Element
        /// </summary>
        public HitachiDitReadingElement Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        /// <summary>
        /// 前の要素
        /// </summary>
        public HitachiDitReadingElement PrevValue { get; internal set; }

        /// <summary>
        /// クリック
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IntonationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 台形のポイントの画面上の位置を取得する
        /// SepOnlyのときはEmpty
        /// </summary>
        /// <returns></returns>
        internal System.Drawing.Point GetScreenPointPoint()
        {
            // Centre of the dot rectangle, or Point.Empty when there is no dot; for a 100 x 200
            // Upper column this is (50, 66) in client terms before conversion to screen.
            Rectangle rect = GetScreenPointRectangle();
            if (rect.IsEmpty)
            {
                return Point.Empty;
            }
            int x = rect.Left + rect.Width / 2;
            int y = rect.Top + (rect.Height / 2);
            return new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// 背景のスクリーン矩形を取得する
        /// </summary>
        /// <returns></returns>
        internal Rectangle GetBackGroundScreenRect()
        {
            // The whole client area, so the parent fills the entire column.
            var rect = this.ClientRectangle;
            return this.RectangleToScreen(rect);
        }

        /// <summary>
        /// Adds nothing to the base painting; the column's visuals come from the parent.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// 区切線のスクリーン矩形を取得する
        /// </summary>
        /// <returns></returns>
        internal Rectangle GetLineScrennRectangle()
        {
            // PreEnd and WordSep columns have no guide line and return Rectangle.Empty.
            if (Value.ElementType == ElementType.PreEnd)
            {
                return Rectangle.Empty;
            }
            if (Value.ElementType == ElementType.WordSep)
            {
                return Rectangle.Empty;
            }
            // A zero-width rectangle at the centre from the top down to 20 pixels above the
            // bottom, leaving room for the text; for 100 x 200 it runs from (50, 0) to (50, 180).
            var rect = this.ClientRectangle;
            int x = rect.Left + rect.Width / 2;
            int height = rect.Height - 20;
            Rectangle rect2 = new System.Drawing.Rectangle(x, 0, 0, height);
            return this.RectangleToScreen(rect2);
        }

        /// <summary>
        /// 台形のポイントの矩形を取得する
        /// Valueが文字でない場合はEmpty
        /// </summary>
        /// <returns></returns>
        internal System.Drawing.Rectangle GetScreenPointRectangle()
        {
            // Only Char elements have a dot.
            if (Value.ElementType != ElementType.Char)
            {
                return Rectangle.Empty;
            }
            // The dot is 10 x 10, centred horizontally and at one third of the height for Upper or
            // two thirds for Lower; ClientRectangle.Top is 0, so y * 2 is two thirds. For 100 x
            // 200, y is 66, giving (45, 61) for Upper and (45, 127) for Lower.
            var rect = this.ClientRectangle;
            int x = rect.Left + rect.Width / 2;
            int y = rect.Top + (rect.Height / 3);
            int width = 10;
            int height = 10;
            if (Value.Position == ElementPosition.Upper)
            {
                int y2 = y - height / 2;
                int x2 = x - width / 2;
                Rectangle rect2 = new System.Drawing.Rectangle(x2, y2, width, height);
                return this.RectangleToScreen(rect2);
            }
            if (Value.Position == ElementPosition.Lower)
            {
                int y2 = y * 2 - height / 2;
                int x2 = x - width / 2;
                Rectangle rect2 = new System.Drawing.Rectangle(x2, y2, width, height);
                return this.RectangleToScreen(rect2);
            }
            // Any other Position gives no dot.
            return Rectangle.Empty;
        }

        /// <summary>
        /// テキスト値に必要な座標
        /// </summary>
        /// <returns></returns>
        internal System.Drawing.Point GetTextScreenPoint()
        {
            // The text starts 5 pixels left of the centre and 15 above the bottom; for 100 x 200
            // that is (45, 185).
            var rect = this.ClientRectangle;
            var x = rect.Width / 2 - 5;
            var y = rect.Bottom - 15;
            Point p = new Point(x, y);
            return this.PointToScreen(p);
        }

        /// <summary>
        /// クリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IntonationControl_Click(object sender, EventArgs e)
        {
            // sender is this control, since the handler is attached to its own Click, and the
            // parent's handler casts it back to IntonationControl.
            Clicked?.Invoke(sender, e);
        }

        #region コンポーネント デザイナで生成されたコード

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Transparent colours and zero margin let the parent's drawing show through; the default
        /// 100 x 200 size is replaced by the parent's SetBounds.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // IntonationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "IntonationControl";
            this.Size = new System.Drawing.Size(100, 200);
            this.Click += new System.EventHandler(this.IntonationControl_Click);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
    }
}
