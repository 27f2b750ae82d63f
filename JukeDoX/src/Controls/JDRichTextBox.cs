/*
 * Extends a rich text box for reading: text assigned through Text is cleaned by RichTextBoxFix,
 * each text change recolors every regex match of the tag list in TagColor, and a caret placed
 * inside a tag selects the whole tag and records it in CurrentTag. SetReadingColor marks a passage
 * with a background color. Coloring works by selecting ranges, so IsColorSetting keeps those
 * selections from re-triggering the handlers, and StartSetColor and EndSetColor hide the tag
 * recoloring and restore the caret. Under Mono, zoom and highlighting are imitated with font
 * changes.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Cydevex.JukeDoX.Reading;
using System.Linq;

namespace Cydevex.JukeDoX.Controls
{
    public class JDRichTextBox : RichTextBox
    {
        /// <summary>
        /// Null until Init is called; while null, tag coloring only resets the text color and
        /// CurrentTag stays null.
        /// </summary>
        private TagList tag;
        private int selectionStartMemo = 0;
        private System.ComponentModel.IContainer components = null;

        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("タグ文字色")]
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color),
            "Red")]
        public System.Drawing.Color TagColor { get; set; } = System.Drawing.Color.Red;

        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("読み上げ背景色")]
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color),
            "Yellow")]
        public System.Drawing.Color ReadingColor { get; set; } = System.Drawing.Color.Yellow;

        /// <summary>
        /// -1 in both reading fields means no passage is highlighted.
        /// </summary>
        public int ReadingStart { get; private set; } = -1;

        public int ReadingLength { get; private set; } = -1;

        public JDRichTextBox()
        {
            InitializeComponent();
        }

        /// <summary>The text.</summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                // Programmatic text loses the characters RichTextBoxFix strips and gets LF-only
                // line ends before the control sees it.
                base.Text = RichTextBoxFix.Fix(value);
            }
        }

        /// <summary>
        /// Mono's RichTextBox keeps ZoomFactor without drawing it; there the zoom is drawn by
        /// scaling the font (Font gives the scaled font, which Mono formats the text with).
        /// </summary>
        public new float ZoomFactor
        {
            get => base.ZoomFactor;
            set
            {
                base.ZoomFactor = value;
                if (DrawsNoZoom)
                    ApplyZoomFont();
            }
        }

        public override System.Drawing.Font Font
        {
            set
            {
                // Only the setter is overridden, so reading Font returns the base value, which
                // under Mono is the scaled font.
                unzoomedFont = value;
                if (DrawsNoZoom)
                    ApplyZoomFont();
                else
                    base.Font = value;
            }
        }

        // Mono draws neither ZoomFactor nor SelectionBackColor.
        private static readonly bool DrawsNoZoom = Type.GetType("Mono.Runtime") != null;
        private System.Drawing.Font unzoomedFont;

        /// <summary>
        /// Resets to the unscaled font before scaling so zoom never compounds: a 10 pt font at zoom
        /// 1.5 becomes 15 pt, and setting zoom 1.5 again still yields 15 pt, not 22.5 pt. At zoom 1
        /// the unscaled font is simply kept.
        /// </summary>
        private void ApplyZoomFont()
        {
            base.Font = unzoomedFont;
            var f = base.Font;
            if (base.ZoomFactor != 1f)
                base.Font = new System.Drawing.Font(f.FontFamily, f.Size * base.ZoomFactor, f.Style);
        }

        /// <summary>Sets the tag list used for coloring.</summary>
        /// <param name="tl">The tag list.</param>
        public void Init(TagList tl)
        {
            this.tag = tl;
        }

        public Match CurrentTag { get; private set; }

        /// <summary>タグを元に色付け中かどうかを取得もしくは設定します。</summary>
        public bool IsColorSetting { get; set; }

        public void StartSetColor()
        {
            // Remembers the caret and freezes painting; EndSetColor must follow to put a
            // zero-length caret back at the remembered place and unfreeze, since the coloring
            // leaves other text selected.
            this.selectionStartMemo = this.SelectionStart;
            this.Suspend();
        }

        public void EndSetColor()
        {
            this.Select(this.selectionStartMemo, 0);
            this.Resume();
        }

        /// <summary>読み上げ文字位置を設定します。</summary>
        /// <param name="start">読み上げ開始位置</param>
        /// <param name="length">読み上げ文字数</param>
        public void SetReadingColor(int start, int length)
        {
            this.ReadingStart = start;
            this.ReadingLength = length;
            this.SetHighlightColor();
        }

        public void ResetReadingColor()
        {
            this.ReadingStart = -1;
            this.ReadingLength = -1;
            this.SetHighlightColor();
        }

        public void SetTagColor()
        {
            // Clears earlier tag colors over the whole text first, so text that no longer matches
            // returns to ForeColor.
            this.ResetAllForeColor();
            if (this.tag != null)
            {
                foreach (VoiceTag v in this.tag.List)
                {
                    foreach (Match match in Regex.Matches(this.Text, v.Regex).OfType<Match>())
                    {
                        //タグの色づけ
                        this.Select(match.Index, match.Length);
                        this.SelectionColor = this.TagColor;
                    }
                }
            }
        }

        /// <summary>The smart scroll to caret.</summary>
        /// <param name="pos">The pos.</param>
        public void SmartScrollToCaret(int pos)
        {

            // Positions outside 0 to Length-1 are ignored, including the end of the text itself.
            if (pos >= 0 && pos < this.Text.Length)
            {
                this.Select(pos, 0);
                this.ScrollToCaret();
            }
        }

        public bool Suspend()
        {
            // LockWindowUpdate freezes the whole form when the box sits on one, otherwise just
            // this control; Win32 allows one locked window at a time.
            Control target = this.FindForm();
            if (target == null)
            {
                target = this;
            }

            return JDRichTextBox.NativeMethods.LockWindowUpdate(target.Handle);
        }

        public bool Resume()
        {
            return JDRichTextBox.NativeMethods.LockWindowUpdate(IntPtr.Zero);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            //色付けする
            base.OnTextChanged(e);
            // Skipped while IsColorSetting is set, by callers or by SetHighlightColor.
            if (!this.IsColorSetting)
            {
                this.StartSetColor();
                this.SetTagColor();
                this.EndSetColor();
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!this.IsColorSetting)
            {
                // Only a bare caret is examined; a real selection, including the one made by
                // selecting a tag below, returns here, which stops that Select call from
                // recursing.
                if (SelectionLength > 0)
                {
                    return;
                }
                // Overwritten on every caret move, becoming null outside a tag.
                this.CurrentTag = this.GetCurrentTag();
                if (this.CurrentTag != null)
                {
                    this.Select(this.CurrentTag.Index, this.CurrentTag.Length);
                }
            }
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // Every button: under Mono a left click moves the keyboard focus only where the container holds it.
            this.Focus();
            // A right click without a selection moves the caret to the character under the
            // pointer, so later actions aim there; an existing selection is kept.
            if (e.Button == MouseButtons.Right)//右クリック
            {
                if (this.SelectionLength == 0)
                {
                    this.SelectionStart = this.GetCharIndexFromPosition(e.Location);
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>ハイライトカラーを設定します。
        /// 読み上げ位置が設定されていない場合、リセットします。</summary>
        private void SetHighlightColor()
        {
            try
            {
                // Set for the whole repaint so the selections it makes are not snapped to tags or
                // recolored; the finally clears it even if painting throws.
                this.IsColorSetting = true;

                //一旦ハイライトカラーをクリア
                this.ResetAllBackColor();

                //設定されている場合は色を付ける
                if (this.ReadingStart > -1 && this.ReadingLength > -1)
                {
                    // Both fields at 0 or above mark a passage; the passage stays selected
                    // afterwards, since the caret is not restored here.
                    this.Select(this.ReadingStart, this.ReadingLength);
                    this.SelectionBackColor = this.ReadingColor;
                    // Mono's RichTextBox does not draw SelectionBackColor; there the passage is
                    // drawn bold and underlined instead.
                    if (DrawsNoZoom)
                        this.SelectionFont = new System.Drawing.Font(base.Font, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
                }
            }
            finally
            {
                this.IsColorSetting = false;
            }
        }

        private void ResetAllForeColor()
        {
            this.SelectionLength = 0;
            this.SelectAll();
            this.SelectionColor = ForeColor;
        }

        private void ResetAllBackColor()
        {
            this.SelectionLength = 0;
            this.SelectAll();
            this.SelectionBackColor = BackColor;
            if (DrawsNoZoom)
                this.SelectionFont = base.Font;
        }

        /// <summary>キャレットが置かれた位置にあるタグを取得します。</summary>
        /// <returns>タグが無い場合はnull</returns>
        private Match GetCurrentTag()
        {
            var caretIndex = this.SelectionStart;
            if (this.tag != null)
            {
                foreach (VoiceTag v in this.tag.List)
                {
                    foreach (Match match in Regex.Matches(this.Text, v.Regex).OfType<Match>())
                    {
                        // Strict bounds: for a match at index 5 of length 4, carets 6 to 8 are
                        // inside, while 5 and 9, just before and just after the tag, are not. The
                        // first hit in tag-list order wins.
                        if (match.Index < caretIndex
                            && match.Index + match.Length > caretIndex)
                        {
                            return match;
                        }
                    }
                }
            }
            return null;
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

        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern bool LockWindowUpdate(IntPtr hWndLock);
        }
    }
}
