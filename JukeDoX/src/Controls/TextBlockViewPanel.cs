/*
 * Shows one text block for editing: a heading and a body, each in a rich text box above a pane of
 * pictures that can collapse. Reset(tb) loads both texts and their images and then decides which
 * picture panes to show; after that, every edit in a box is written back into the block's Heading
 * or Texts. Focus decides which box receives tag inserts, while SelectText decides which box
 * SetHighlight colors during reading. One context menu serves both boxes; it works out which box
 * it was opened on and raises play, record or dictionary events carrying either the whole part or
 * a TextSelection, leaving the actual work to the subscribers.
 */
namespace Cydevex.JukeDoX.Controls
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Cydevex.Audio;
    using Cydevex.JukeDoX.Documents;
    using Cydevex.JukeDoX.Playback;
    using Cydevex.JukeDoX.Reading;
    using Cydevex.Voices.Reading;
    using Serilog;

    /// <summary>
    /// テキストブロック編集画面。
    /// </summary>
    internal class TextBlockViewPanel : UserControl, IEditStateService
    {
        /// <summary>
        /// Logger for this type; only the image loading in ResetHeadding and ResetTexts writes to
        /// it, when a picture cannot be read.
        /// </summary>
        private readonly ILogger _logger = Log.ForContext<TextBlockViewPanel>();

        /// <summary>
        /// タグ挿入対象のテキストボックス。
        /// </summary>
        private JDRichTextBox tagSetTarget;

        /// <summary>
        /// ハイライト表示対象のテキストボックス。
        /// </summary>
        private JDRichTextBox colorSetTarget;

        /// <summary>
        /// テキスト表示フォント。
        /// </summary>
        private Font _TextFont = DefaultFont;

        /// <summary>
        /// 文字列倍率。
        /// </summary>
        private float _ZoomFactor = 1f;

        /// <summary>
        /// 画像を表示するか。
        /// </summary>
        private bool _ShowImage = true;

        /// <summary>
        /// True when the Mono.Runtime type can be resolved, that is, when running on Mono; read
        /// once at type load, and only LoadImage consults it.
        /// </summary>
        private static readonly bool CopiesRgbImages = Type.GetType("Mono.Runtime") != null;

        /// <summary>The picture for an image pane's PictureBox.</summary>
        internal static Image LoadImage(System.IO.Stream stream)
        {
            // On other runtimes, and for any pixel format other than 24bpp RGB, the image decoded
            // from the stream is returned unchanged.
            var img = Image.FromStream(stream);
            // Mono draws no 24bpp picture (JPEG, RGB PNG) that fills a double-buffered PictureBox; a 32bpp copy it draws.
            if (!CopiesRgbImages || img.PixelFormat != PixelFormat.Format24bppRgb)
                return img;
            // On Mono the 24bpp original is disposed as soon as the Bitmap copy exists, so the
            // caller gets only the copy; the PictureBox holding it owns it until ClearImages
            // disposes it.
            using (img)
                return new Bitmap(img);
        }

        /// <summary>
        /// Empties an image pane. Controls.Clear alone leaves the removed PictureBoxes and their
        /// pictures to the finalizer, so each reset would pile up bitmaps and handles.
        /// </summary>
        internal static void ClearImages(Control pane)
        {
            // The children are copied to an array first because Clear empties pane.Controls, and
            // the references are still needed to dispose each box and its picture afterwards.
            var boxes = new Control[pane.Controls.Count];
            pane.Controls.CopyTo(boxes, 0);
            pane.Controls.Clear();
            foreach (var box in boxes)
            {
                (box as PictureBox)?.Image?.Dispose();
                // The picture is disposed explicitly because disposing a PictureBox leaves its
                // Image alive; children that are not PictureBoxes are only disposed.
                box.Dispose();
            }
        }
        #region 呼び出し元とのやり取りイベント

        /// <summary>
        /// 選択を辞書登録。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("選択を辞書登録。")]
        public event EventHandler<TextSelectionEventArgs> RegisterDictionary;

        /// <summary>
        /// 段落全体再生。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("段落全体再生。")]
        public event EventHandler<TextEventArgs> TextPlay;

        /// <summary>
        /// 段落全体録音。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("段落全体録音。")]
        public event EventHandler<TextEventArgs> TextRecord;

        /// <summary>
        /// 段落選択から再生。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("段落選択から再生。")]
        public event EventHandler<TextSelectionEventArgs> TextSelectionFromPlay;

        /// <summary>
        /// 段落選択から録音。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("段落選択から録音。")]
        public event EventHandler<TextSelectionEventArgs> TextSelectionFromRecord;

        /// <summary>
        /// 段落選択再生。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("段落選択再生。")]
        public event EventHandler<TextSelectionEventArgs> TextSelectionPlay;

        /// <summary>
        /// 段落選択録音。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("段落選択録音。")]
        public event EventHandler<TextSelectionEventArgs> TextSelectionRecord;
        #endregion

        #region プロパティ
        /// <summary>
        /// 表示中のテキスト。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("表示中のテキスト。")]
        public ITextBlock TextBlock { get; private set; }

        /// <summary>
        /// テキスト倍率。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("テキスト倍率。")]
        public Font TextFont
        {
            get { return _TextFont; }
            set
            {
                // Only the same Font instance is skipped; an equal but distinct Font object is
                // still applied to both boxes.
                if (ReferenceEquals(_TextFont, value))
                    return;
                // The heading and the body always share one font, and the field is updated only
                // after both boxes have taken it.
                jdRichTextBoxHeadding.Font = value;
                jdRichTextBoxTexts.Font = value;
                _TextFont = value;
            }
        }

        /// <summary>
        /// テキスト倍率。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("テキスト倍率。")]
        public float ZoomFactor
        {
            get { return _ZoomFactor; }
            set
            {
                // Only a float rounding difference counts as the same zoom; 1.0 to 1.25 is applied
                // to both boxes like 1.0 to 1.5.
                if (Math.Abs(value - _ZoomFactor) < 0.001f)
                    return;
                // The heading box is set first, then the body box, then the field; reading
                // ZoomFactor therefore gives the value last applied to the boxes.
                jdRichTextBoxHeadding.ZoomFactor = value;
                jdRichTextBoxTexts.ZoomFactor = value;
                _ZoomFactor = value;
            }
        }

        /// <summary>
        /// 画像を表示するか。
        /// </summary>
        [System.ComponentModel.Category("JukeDoX")]
        [System.ComponentModel.Description("画像を表示するか。")]
        public bool ShowImage
        {
            get
            {
                return _ShowImage;
            }
            set
            {
                // Setting the current value again does nothing, so the panes are not re-laid out
                // for no change.
                if (_ShowImage == value)
                    return;
                // The field must change before TryShowImage runs, since TryShowImage reads
                // ShowImage to decide whether to collapse the panes.
                _ShowImage = value;
                TryShowImage();
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public TextBlockViewPanel()
        {
            // The boxes and picture panes stay empty until Reset(tb) is called, and both picture
            // panes start collapsed.
            InitializeComponent();
        }

        /// <summary>
        /// 初期化。
        /// </summary>
        public void Reset()
        {
            // TextBlock is cleared first so that the TextChanged handlers, which fire when the
            // Text assignments below run, return early instead of writing empty strings into the
            // block that was shown before.
            TextBlock = null;
            jdRichTextBoxHeadding.Text = string.Empty;
            ClearImages(flowLayoutPanelHeadding);
            jdRichTextBoxTexts.Text = string.Empty;
            ClearImages(flowLayoutPanelTexts);
        }

        /// <summary>
        /// 初期化。
        /// </summary>
        /// <param name="tb"></param>
        public void Reset(ITextBlock tb)
        {
            // TextBlock must be set before the parts are loaded: ResetHeadding and ResetTexts read
            // their images from TextBlock, and the TextChanged handlers write edits into it.
            TextBlock = tb;
            // tb must not be null, because both parts dereference tb.Heading and tb.Texts; the
            // images are loaded here, before TryShowImage counts them.
            ResetHeadding(tb);
            ResetTexts(tb);
            TryShowImage();
        }

        /// <summary>
        /// テキスト選択対象物。
        /// </summary>
        /// <param name="ct"></param>
        public void SelectText(DocumentText ct)
        {
            // With no block loaded nothing changes; a ct that is neither the Heading nor the Texts
            // of the current block also leaves colorSetTarget as it was.
            if (TextBlock == null)
                return;
            // The old target is kept only to compare with the new one, so its highlight can be
            // cleared when reading moves to the other box.
            var previous = colorSetTarget;
            if (ReferenceEquals(ct, TextBlock.Heading))
            {
                colorSetTarget = jdRichTextBoxHeadding;
            }
            else if (ReferenceEquals(ct, TextBlock.Texts))
            {
                colorSetTarget = jdRichTextBoxTexts;
            }
            // The box read before keeps no highlight when the reading moves to the other one.
            if (previous != null && previous != colorSetTarget)
                ResetHighlight(previous);
        }

        /// <summary>
        /// タグを挿入する。
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="param"></param>
        public void InputTag(string tag, string param)
        {
            // tagSetTarget is null until one of the boxes has received focus through its Enter
            // handler; until then tags are ignored.
            if (tagSetTarget == null)
                return;
            // param is appended directly after the tag name, with no separator added; for example,
            // tag "t" and param "p" give "<tp>", 4 characters long.
            string tagText = $@"<{tag}{param}>";
            // The caret position is saved before insertion; setting the selection length to zero
            // makes the tag insert at the caret instead of replacing any selected text.
            int cp = tagSetTarget.SelectionStart;
            tagSetTarget.SelectionLength = 0;
            tagSetTarget.SelectedText = tagText;
            tagSetTarget.SelectionStart = cp;
            // The inserted tag is reselected so it can be colored red; with cp 10 and a
            // 4-character tag, characters 10 to 13 turn red and the caret ends at 14.
            tagSetTarget.SelectionLength = tagText.Length;
            tagSetTarget.SelectionColor = Color.Red;
            tagSetTarget.SelectionStart = cp + tagText.Length;
            // The selection is collapsed after the tag so that text typed next does not overwrite
            // it.
            tagSetTarget.SelectionLength = 0;
        }

        #region IEditStateService メンバ
        /// <summary>
        /// 読み上げテキストのハイライト表示。
        /// </summary>
        /// <param name="ri"></param>
        /// <param name="opt"></param>
        public void SetHighlight(IReadingInfo ri, int opt)
        {
            // Nothing is highlighted until SelectText has chosen a box.
            if (colorSetTarget != null)
            {
                // A negative offset draws nothing; opt comes from the caller's reading position in
                // the selected box's text.
                if (opt < 0)
                    return;
                if (colorSetTarget.Text.Length < opt)
                    return;
                // The wording is matched ordinally, so it must appear character for character in
                // the box text.
                var s = ri.OriginalText;
                // The search starts at opt, so an earlier occurrence of the same wording is
                // skipped. With box text "abcabc", OriginalText "abc" and opt 1, start is 3. opt may
                // equal the text length; larger values returned above.
                int start = colorSetTarget.Text.IndexOf(s, opt, StringComparison.Ordinal);
                int length = s.Length;
                // SetReadingColor is called between StartSetColor and EndSetColor, the same
                // bracket the static ResetHighlight uses.
                colorSetTarget.StartSetColor();
                colorSetTarget.SetReadingColor(start, length);
                colorSetTarget.EndSetColor();
                // After coloring, the view scrolls to where the highlighted wording starts.
                colorSetTarget.SmartScrollToCaret(start);
            }
        }

        /// <summary>
        /// 読み上げテキストのハイライト表示のリセット。
        /// </summary>
        public void ResetHighlight()
        {
            // Both boxes are cleared, not just the current target, but only once SelectText has
            // chosen a box; before that, there is nothing to clear.
            if (colorSetTarget != null)
            {
                ResetHighlight(jdRichTextBoxHeadding);
                ResetHighlight(jdRichTextBoxTexts);
            }
        }
        #endregion

        /// <summary>
        /// Shared by SelectText, for the box that reading has left, and by ResetHighlight(), for
        /// both boxes.
        /// </summary>
        private static void ResetHighlight(JDRichTextBox box)
        {
            box.StartSetColor();
            box.ResetReadingColor();
            box.EndSetColor();
        }

        /// <summary>
        /// This event is raised after the control is initialized but before it is shown.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The base call raises the Load event before the evaluation handling runs.
            base.OnLoad(e);
            EnabledEvaluationMode();
        }

        #region 初期化
        /// <summary>
        /// UI を設定。
        /// </summary>
        /// <param name="tag"></param>
        internal void InitGui(TagList tag)
        {
            // Both boxes take the same TagList; SetTagColor in ResetHeadding and ResetTexts colors
            // the tags once text is loaded.
            jdRichTextBoxHeadding.Init(tag);
            jdRichTextBoxTexts.Init(tag);
        }

        /// <summary>
        /// Suspends layout from the outermost control inward; each call here must be matched by a
        /// later ResumeAll.
        /// </summary>
        internal void SuspendAll()
        {
            SuspendLayout();
            splitContainer.SuspendLayout();
            splitContainerHeadding.SuspendLayout();
            jdRichTextBoxHeadding.SuspendLayout();
            flowLayoutPanelHeadding.SuspendLayout();
            splitContainerText.SuspendLayout();
            jdRichTextBoxTexts.SuspendLayout();
            flowLayoutPanelTexts.SuspendLayout();
        }

        /// <summary>
        /// Resumes in the reverse order of SuspendAll, innermost first, so the outer ResumeLayout
        /// calls lay out children that are already resumed.
        /// </summary>
        internal void ResumeAll()
        {
            flowLayoutPanelTexts.ResumeLayout();
            jdRichTextBoxTexts.ResumeLayout();
            splitContainerText.ResumeLayout();
            flowLayoutPanelHeadding.ResumeLayout();
            jdRichTextBoxHeadding.ResumeLayout();
            splitContainerHeadding.ResumeLayout();
            splitContainer.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// プロダクト制限対応。
        /// </summary>
        private void EnabledEvaluationMode()
        {
        }

        /// <summary>
        /// 見出し部分を初期化。
        /// </summary>
        /// <param name="tb"></param>
        private void ResetHeadding(ITextBlock tb)
        {
            // テキストを反映
            jdRichTextBoxHeadding.Text = tb.Heading.Text;
            // The text is read back from the box so the model stores exactly what the box holds; a
            // RichTextBox can normalize assigned text (for example CRLF to LF), and selection
            // offsets are counted in the box's text.
            tb.Heading.Text = jdRichTextBoxHeadding.Text;
            // Tag coloring runs after the text is in place, since assigning Text replaces the
            // box's content.
            jdRichTextBoxHeadding.SetTagColor();

            // 画像を反映
            ClearImages(flowLayoutPanelHeadding);
            // This reads TextBlock, which Reset(tb) has just set to tb; the pane was emptied
            // above, so images never accumulate across resets.
            if (TextBlock?.Heading != null)
            {
                foreach (Documents.IImageProvider imageProvider in TextBlock.Heading.ImageProviders)
                {
                    // As in the texts: one unreadable image is logged and skipped.
                    try
                    {
                        // The returned picture belongs to the PictureBox from here on, and
                        // ClearImages disposes it on the next reset.
                        var img = LoadImage(imageProvider.GetImage());
                        // With AutoSize, each box takes its picture's size, and the
                        // FlowLayoutPanel, which has AutoScroll set, arranges the boxes and
                        // scrolls when they overflow.
                        var ctrlImg = new PictureBox() { Image = img, SizeMode = PictureBoxSizeMode.AutoSize };
                        flowLayoutPanelHeadding.Controls.Add(ctrlImg);
                    }
                    catch (Exception ex)
                    {
                        // The message template is empty; the logged exception carries the details.
                        _logger.Here().Error(ex, "");
                    }
                }
            }
        }

        /// <summary>
        /// テキスト部分を初期化。
        /// </summary>
        /// <param name="tb"></param>
        private void ResetTexts(ITextBlock tb)
        {
            // テキストを反映
            jdRichTextBoxTexts.Text = tb.Texts.Text;
            // As with the heading, the model takes back the text the box actually holds, so the
            // offsets handed to TextSelection match it.
            tb.Texts.Text = jdRichTextBoxTexts.Text;
            // Tags are colored only after the body text has been assigned.
            jdRichTextBoxTexts.SetTagColor();

            // 画像を反映
            ClearImages(flowLayoutPanelTexts);
            // The body pane was cleared just above, so only the current block's pictures end up in
            // it.
            if (TextBlock?.Texts != null)
            {
                foreach (Documents.IImageProvider imageProvider in TextBlock.Texts.ImageProviders)
                {
                    try
                    {
                        // A picture that fails to load is logged below and skipped; the remaining
                        // pictures still appear.
                        var img = LoadImage(imageProvider.GetImage());
                        var ctrlImg = new PictureBox() { Image = img, SizeMode = PictureBoxSizeMode.AutoSize };
                        flowLayoutPanelTexts.Controls.Add(ctrlImg);
                    }
                    catch (Exception ex)
                    {
                        _logger.Here().Error(ex, "");
                    }
                }
            }
        }
       
        /// <summary>
        /// 画像の表示可能ならば表示する。
        /// </summary>
        private void TryShowImage()
        {
            // A pane shows only when ShowImage is true and at least one picture loaded; if every
            // image failed, the pane stays collapsed.
            bool isEnableHeadding = flowLayoutPanelHeadding.Controls.Count > 0;
            splitContainerHeadding.Panel2Collapsed = !ShowImage || !isEnableHeadding;
            bool isEnableTexts = flowLayoutPanelTexts.Controls.Count > 0;
            splitContainerText.Panel2Collapsed = !ShowImage || !isEnableTexts;
            // The splitter is moved only when the body's picture pane is visible.
            if (!splitContainerText.Panel2Collapsed)
            {
                // This leaves about 80 pixels at the bottom for pictures; at the designer height
                // of 455 the splitter sits at 375.
                splitContainerText.SplitterDistance = splitContainerText.Height - 80;
            }
        }
        #endregion

        #region テキストと画像の編集時の拡張
        /// <summary>
        /// 見出し：マウスが入った時は、カーソル位置の入力メソッド切り替えが行われため、画像が入ったパネルにフォーカスを移してそれを防ぐ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void flowLayoutPanelHeadding_MouseEnter(object sender, EventArgs e)
        {
            (sender as Control).Focus();
        }

        /// <summary>
        /// 見出し：テキストボックスにカーソルが入った情報。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void jdRichTextBoxHeadding_Enter(object sender, EventArgs e)
        {
            // The target stays set after focus leaves the box, so InputTag still goes to the box
            // edited last.
            tagSetTarget = sender as JDRichTextBox;
        }

        /// <summary>
        /// 見出し：テキスト変更。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void jdRichTextBoxHeadding_TextChanged(object sender, EventArgs e)
        {
            if (TextBlock == null)
                return;
            // Every edit copies the whole box text into Heading; assignments made by Reset also
            // arrive here.
            TextBlock.Heading.Text = jdRichTextBoxHeadding.Text;
        }

        /// <summary>
        /// テキスト：マウスが入った時は、カーソル位置の入力メソッド切り替えが行われため、画像が入ったパネルにフォーカスを移してそれを防ぐ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void flowLayoutPanelTexts_MouseEnter(object sender, EventArgs e)
        {
            (sender as Control).Focus();
        }

        /// <summary>
        /// テキスト：テキストボックスにカーソルが入った情報。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void jdRichTextBoxTexts_Enter(object sender, EventArgs e)
        {
            // Same rule as the heading: the body box becomes the tag target when it gains focus.
            tagSetTarget = sender as JDRichTextBox;
        }

        /// <summary>
        /// テキスト：本文編集要求。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void jdRichTextBoxTexts_TextChanged(object sender, EventArgs e)
        {
            if (TextBlock == null)
                return;
            // The body box text is copied whole into Texts on each change.
            TextBlock.Texts.Text = jdRichTextBoxTexts.Text;
        }
        #endregion


        #region メニュー
        /// <summary>
        /// メニューのコンテキストにより切り替え。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // RichTextBox の情報を取得して選択時のみ有効にする
            var source = (sender as ContextMenuStrip).SourceControl as JDRichTextBox;
            // The selection-only items are hidden when nothing is selected; the whole-text and
            // play-from items stay visible.
            bool isSelection = (source.SelectionLength > 0);
            playTextSelectionToolStripMenuItem.Visible = isSelection;
            recordTextSelectionToolStripMenuItem.Visible = isSelection;
            registerDictionaryToolStripMenuItem.Visible = isSelection;

            // プロダクト制限対応
            if (CompilerOptions.IsEvaluation())
            {
                // In evaluation builds the three recording items are disabled, and their Click
                // handlers also check IsEvaluation, so no recording event is raised either way.
                recordAllTextToolStripMenuItem.Enabled = false;
                recordTextSelectionToolStripMenuItem.Enabled = false;
                recordFromToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// 切り取り。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // コントロール上から操作
            var target = ToolStripMenuItemHelper.GetSourceControl<TextBoxBase>(sender);
            // An empty selection returns before the clipboard is touched; Clipboard.SetText does
            // not accept an empty string.
            var buf = target.SelectedText;
            if (string.IsNullOrEmpty(buf))
                return;
            Clipboard.SetText(buf);
            // Removing the selection changes the box text, so the TextChanged handler updates the
            // model as well.
            target.SelectedText = "";
        }

        /// <summary>
        /// 複写。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // コントロール上から操作
            var target = ToolStripMenuItemHelper.GetSourceControl<TextBoxBase>(sender);
            if (string.IsNullOrEmpty(target.SelectedText))
                return;
            // Copy leaves the box text unchanged, so the model is not touched.
            Clipboard.SetText(target.SelectedText);
        }

        /// <summary>
        /// 貼り付け。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // コントロール上から操作
            var target = ToolStripMenuItemHelper.GetSourceControl<TextBoxBase>(sender);
            // Only plain text is pasted, replacing the selection; if the clipboard holds no text,
            // nothing happens.
            if (Clipboard.ContainsText())
                target.SelectedText = Clipboard.GetText();
        }

        /// <summary>
        /// 文章を再生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playAllTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // データの取得
            if (TextBlock == null)
                return;
            // Resolves the box the menu was opened on to Heading or Texts; any other source gives
            // null, and nothing is raised.
            var data = GetMenuShowingData(sender);
            if (data == null)
                return;

            // 再生
            TextPlay?.Invoke(this, new TextEventArgs(data));
        }

        /// <summary>
        /// 文章を録音。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void recordAllTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 試用版では WAV ファイルの書き出しを禁止
            if (CompilerOptions.IsEvaluation())
                return;

            // データの取得
            if (TextBlock == null)
                return;
            // Reached only in non-evaluation builds, after the same resolution as for playing.
            var data = GetMenuShowingData(sender);
            if (data == null)
                return;

            // 録音
            TextRecord?.Invoke(this, new TextEventArgs(data));
        }

        /// <summary>
        /// 文章 部分を再生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playTextSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // データの取得
            if (TextBlock == null)
                return;
            // The selection carries the box's current SelectionStart and SelectionLength.
            var selection = GetMenuShowingTextSelection(sender);
            if (selection == null)
                return;

            // 再生
            TextSelectionPlay?.Invoke(this, new TextSelectionEventArgs(selection));
        }

        /// <summary>
        /// 文章 部分を録音。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void recordTextSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 試用版では WAV ファイルの書き出しを禁止
            if (CompilerOptions.IsEvaluation())
                return;

            // データの取得
            if (TextBlock == null)
                return;
            // Built the same way as for selection play; only the raised event differs.
            var selection = GetMenuShowingTextSelection(sender);
            if (selection == null)
                return;

            // 録音
            TextSelectionRecord?.Invoke(this, new TextSelectionEventArgs(selection));
        }

        /// <summary>
        /// 文章 部分から再生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playFromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // データの取得
            if (TextBlock == null)
                return;
            // Uses the same TextSelection as the other selection items; subscribers to
            // TextSelectionFromPlay decide how its start and length are used.
            var selection = GetMenuShowingTextSelection(sender);
            if (selection == null)
                return;

            // 再生
            TextSelectionFromPlay?.Invoke(this, new TextSelectionEventArgs(selection));
        }

        /// <summary>
        /// 文章 部分から録音。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void recordFromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 試用版では WAV ファイルの書き出しを禁止
            if (CompilerOptions.IsEvaluation())
                return;

            // データの取得
            if (TextBlock == null)
                return;
            var selection = GetMenuShowingTextSelection(sender);
            if (selection == null)
                return;

            // 録音
            TextSelectionFromRecord?.Invoke(this, new TextSelectionEventArgs(selection));
        }

        /// <summary>
        /// 文章 部分を辞書登録。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void registerDictionaryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // データの取得
            if (TextBlock == null)
                return;
            // The dictionary item is visible only when the selection is non-empty, as set when the
            // menu opens.
            var selection = GetMenuShowingTextSelection(sender);
            if (selection == null)
                return;

            // 辞書登録
            RegisterDictionary?.Invoke(this, new TextSelectionEventArgs(selection));
        }

        /// <summary>
        /// メニューに表示しているデータを取得。
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        private DocumentText GetMenuShowingData(object menu)
        {
            // The source box is compared by reference against the two boxes of this panel.
            var source = ToolStripMenuItemHelper.GetSourceControl<JDRichTextBox>(menu);
            if (ReferenceEquals(source, jdRichTextBoxHeadding))
            {
                return TextBlock.Heading;
            }
            else if (ReferenceEquals(source, jdRichTextBoxTexts))
            {
                return TextBlock.Texts;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// メニューに表示しているテキストセレクションを取得。
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        private Playback.TextSelection GetMenuShowingTextSelection(object menu)
        {
            // データの取得
            var source = ToolStripMenuItemHelper.GetSourceControl<JDRichTextBox>(menu);
            // The offsets are counted in the box text, which Reset and the TextChanged handlers
            // keep equal to the model text; for example, selecting characters 5 to 7 gives start 5
            // and length 3.
            int start = source.SelectionStart;
            int length = source.SelectionLength;

            if (ReferenceEquals(source, jdRichTextBoxHeadding))
            {
                return new Playback.TextSelection(TextBlock, TextBlock.Heading, start, length);
            }
            else if (ReferenceEquals(source, jdRichTextBoxTexts))
            {
                return new Playback.TextSelection(TextBlock, TextBlock.Texts, start, length);
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the context menu, which was created with it as its container;
            // base.Dispose then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a vertical split with the heading group on top and the body below; each side
        /// splits again into a rich text box above a collapsed picture pane, and both boxes share
        /// one context menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playAllTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordAllTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playTextSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordTextSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registerDictionaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flowLayoutPanelHeadding = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanelTexts = new System.Windows.Forms.FlowLayoutPanel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.groupBoxHeadding = new System.Windows.Forms.GroupBox();
            this.splitContainerHeadding = new System.Windows.Forms.SplitContainer();
            this.jdRichTextBoxHeadding = new Cydevex.JukeDoX.Controls.JDRichTextBox();
            this.splitContainerText = new System.Windows.Forms.SplitContainer();
            this.jdRichTextBoxTexts = new Cydevex.JukeDoX.Controls.JDRichTextBox();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.groupBoxHeadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHeadding)).BeginInit();
            this.splitContainerHeadding.Panel1.SuspendLayout();
            this.splitContainerHeadding.Panel2.SuspendLayout();
            this.splitContainerHeadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerText)).BeginInit();
            this.splitContainerText.Panel1.SuspendLayout();
            this.splitContainerText.Panel2.SuspendLayout();
            this.splitContainerText.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.playAllTextToolStripMenuItem,
            this.recordAllTextToolStripMenuItem,
            this.playTextSelectionToolStripMenuItem,
            this.recordTextSelectionToolStripMenuItem,
            this.playFromToolStripMenuItem,
            this.recordFromToolStripMenuItem,
            this.registerDictionaryToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(181, 246);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.cutToolStripMenuItem.Text = "切り取り(&X)";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyToolStripMenuItem.Text = "コピー(&C)";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.pasteToolStripMenuItem.Text = "貼り付け(&V)";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // playAllTextToolStripMenuItem
            // 
            this.playAllTextToolStripMenuItem.Name = "playAllTextToolStripMenuItem";
            this.playAllTextToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.playAllTextToolStripMenuItem.Text = "全ての文章を再生(&P)";
            this.playAllTextToolStripMenuItem.Click += new System.EventHandler(this.playAllTextToolStripMenuItem_Click);
            // 
            // recordAllTextToolStripMenuItem
            // 
            this.recordAllTextToolStripMenuItem.Name = "recordAllTextToolStripMenuItem";
            this.recordAllTextToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.recordAllTextToolStripMenuItem.Text = "全ての文章を録音(&R)";
            this.recordAllTextToolStripMenuItem.Click += new System.EventHandler(this.recordAllTextToolStripMenuItem_Click);
            // 
            // playTextSelectionToolStripMenuItem
            // 
            this.playTextSelectionToolStripMenuItem.Name = "playTextSelectionToolStripMenuItem";
            this.playTextSelectionToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.playTextSelectionToolStripMenuItem.Text = "選択範囲を再生(&S)";
            this.playTextSelectionToolStripMenuItem.Click += new System.EventHandler(this.playTextSelectionToolStripMenuItem_Click);
            // 
            // recordTextSelectionToolStripMenuItem
            // 
            this.recordTextSelectionToolStripMenuItem.Name = "recordTextSelectionToolStripMenuItem";
            this.recordTextSelectionToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.recordTextSelectionToolStripMenuItem.Text = "選択範囲を録音(&T)";
            this.recordTextSelectionToolStripMenuItem.Click += new System.EventHandler(this.recordTextSelectionToolStripMenuItem_Click);
            // 
            // playFromToolStripMenuItem
            // 
            this.playFromToolStripMenuItem.Name = "playFromToolStripMenuItem";
            this.playFromToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.playFromToolStripMenuItem.Text = "ここから再生(&H)";
            this.playFromToolStripMenuItem.Click += new System.EventHandler(this.playFromToolStripMenuItem_Click);
            // 
            // recordFromToolStripMenuItem
            // 
            this.recordFromToolStripMenuItem.Name = "recordFromToolStripMenuItem";
            this.recordFromToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.recordFromToolStripMenuItem.Text = "ここから録音(&G)";
            this.recordFromToolStripMenuItem.Click += new System.EventHandler(this.recordFromToolStripMenuItem_Click);
            // 
            // registerDictionaryToolStripMenuItem
            // 
            this.registerDictionaryToolStripMenuItem.Name = "registerDictionaryToolStripMenuItem";
            this.registerDictionaryToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.registerDictionaryToolStripMenuItem.Text = "辞書登録(&D)";
            this.registerDictionaryToolStripMenuItem.Click += new System.EventHandler(this.registerDictionaryToolStripMenuItem_Click);
            // 
            // flowLayoutPanelHeadding
            // 
            this.flowLayoutPanelHeadding.AutoScroll = true;
            this.flowLayoutPanelHeadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelHeadding.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelHeadding.Name = "flowLayoutPanelHeadding";
            this.flowLayoutPanelHeadding.Size = new System.Drawing.Size(148, 44);
            this.flowLayoutPanelHeadding.TabIndex = 1;
            this.flowLayoutPanelHeadding.MouseEnter += new System.EventHandler(this.flowLayoutPanelHeadding_MouseEnter);
            // 
            // flowLayoutPanelTexts
            // 
            this.flowLayoutPanelTexts.AutoScroll = true;
            this.flowLayoutPanelTexts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelTexts.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelTexts.Name = "flowLayoutPanelTexts";
            this.flowLayoutPanelTexts.Size = new System.Drawing.Size(148, 44);
            this.flowLayoutPanelTexts.TabIndex = 1;
            this.flowLayoutPanelTexts.MouseEnter += new System.EventHandler(this.flowLayoutPanelTexts_MouseEnter);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(5, 5);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.groupBoxHeadding);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.splitContainerText);
            this.splitContainer.Size = new System.Drawing.Size(592, 593);
            this.splitContainer.SplitterDistance = 134;
            this.splitContainer.TabIndex = 0;
            // 
            // groupBoxHeadding
            // 
            this.groupBoxHeadding.Controls.Add(this.splitContainerHeadding);
            this.groupBoxHeadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxHeadding.Location = new System.Drawing.Point(0, 0);
            this.groupBoxHeadding.Name = "groupBoxHeadding";
            this.groupBoxHeadding.Size = new System.Drawing.Size(592, 134);
            this.groupBoxHeadding.TabIndex = 0;
            this.groupBoxHeadding.TabStop = false;
            this.groupBoxHeadding.Text = "見出し";
            // 
            // splitContainerHeadding
            // 
            this.splitContainerHeadding.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerHeadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHeadding.Location = new System.Drawing.Point(3, 15);
            this.splitContainerHeadding.Name = "splitContainerHeadding";
            this.splitContainerHeadding.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerHeadding.Panel1
            // 
            this.splitContainerHeadding.Panel1.Controls.Add(this.jdRichTextBoxHeadding);
            // 
            // splitContainerHeadding.Panel2
            // 
            this.splitContainerHeadding.Panel2.Controls.Add(this.flowLayoutPanelHeadding);
            this.splitContainerHeadding.Panel2Collapsed = true;
            this.splitContainerHeadding.Panel2MinSize = 50;
            this.splitContainerHeadding.Size = new System.Drawing.Size(586, 116);
            this.splitContainerHeadding.SplitterDistance = 25;
            this.splitContainerHeadding.TabIndex = 0;
            // 
            // jdRichTextBoxHeadding
            // 
            this.jdRichTextBoxHeadding.ContextMenuStrip = this.contextMenuStrip;
            this.jdRichTextBoxHeadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jdRichTextBoxHeadding.Location = new System.Drawing.Point(0, 0);
            this.jdRichTextBoxHeadding.MinimumSize = new System.Drawing.Size(4, 30);
            this.jdRichTextBoxHeadding.Name = "jdRichTextBoxHeadding";
            this.jdRichTextBoxHeadding.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.jdRichTextBoxHeadding.Size = new System.Drawing.Size(584, 114);
            this.jdRichTextBoxHeadding.TabIndex = 0;
            this.jdRichTextBoxHeadding.Text = "";
            this.jdRichTextBoxHeadding.TextChanged += new System.EventHandler(this.jdRichTextBoxHeadding_TextChanged);
            this.jdRichTextBoxHeadding.Enter += new System.EventHandler(this.jdRichTextBoxHeadding_Enter);
            // 
            // splitContainerText
            // 
            this.splitContainerText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerText.Location = new System.Drawing.Point(0, 0);
            this.splitContainerText.Name = "splitContainerText";
            this.splitContainerText.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerText.Panel1
            // 
            this.splitContainerText.Panel1.Controls.Add(this.jdRichTextBoxTexts);
            // 
            // splitContainerText.Panel2
            // 
            this.splitContainerText.Panel2.Controls.Add(this.flowLayoutPanelTexts);
            this.splitContainerText.Panel2Collapsed = true;
            this.splitContainerText.Size = new System.Drawing.Size(592, 455);
            this.splitContainerText.TabIndex = 1;
            // 
            // jdRichTextBoxTexts
            // 
            this.jdRichTextBoxTexts.ContextMenuStrip = this.contextMenuStrip;
            this.jdRichTextBoxTexts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jdRichTextBoxTexts.Location = new System.Drawing.Point(0, 0);
            this.jdRichTextBoxTexts.Name = "jdRichTextBoxTexts";
            this.jdRichTextBoxTexts.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.jdRichTextBoxTexts.Size = new System.Drawing.Size(590, 453);
            this.jdRichTextBoxTexts.TabIndex = 0;
            this.jdRichTextBoxTexts.Text = "";
            this.jdRichTextBoxTexts.TextChanged += new System.EventHandler(this.jdRichTextBoxTexts_TextChanged);
            this.jdRichTextBoxTexts.Enter += new System.EventHandler(this.jdRichTextBoxTexts_Enter);
            // 
            // TextBlockViewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "TextBlockViewPanel";
            this.Size = new System.Drawing.Size(600, 600);
            this.contextMenuStrip.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.groupBoxHeadding.ResumeLayout(false);
            this.splitContainerHeadding.Panel1.ResumeLayout(false);
            this.splitContainerHeadding.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHeadding)).EndInit();
            this.splitContainerHeadding.ResumeLayout(false);
            this.splitContainerText.Panel1.ResumeLayout(false);
            this.splitContainerText.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerText)).EndInit();
            this.splitContainerText.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container that owns contextMenuStrip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private JDRichTextBox jdRichTextBoxHeadding;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelHeadding;
        private JDRichTextBox jdRichTextBoxTexts;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTexts;
        /// <summary>
        /// Shared by both rich text boxes; its SourceControl tells the handlers which box opened
        /// it.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem playTextSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordTextSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem playAllTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordAllTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem playFromToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordFromToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registerDictionaryToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.SplitContainer splitContainerHeadding;
        private System.Windows.Forms.SplitContainer splitContainerText;
        private System.Windows.Forms.GroupBox groupBoxHeadding;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        #endregion
    }
}
