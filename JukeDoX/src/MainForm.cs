using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cydevex.JukeDoX.Controls;
using Cydevex.JukeDoX.FileList;
using Serilog;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The main window: product and version in the title (with the evaluation note while on
    /// trial), the days left of the trial in the status bar. The settings are saved when it
    /// closes. The menu and the tool bar open documents, folders and playlists, save the playlist
    /// and the document, insert voice tags and change the view; the 文書 tab holds the file list,
    /// the chapter list and the view of the chosen chapter, the 設定 tab the settings.
    /// The playback buttons and the panels' play and record events are joined by the reading and
    /// recording code (the fields below).
    /// </summary>
    internal class MainForm : Form
    {
        private readonly JukeDoXLogic logic;
        private readonly StatusStrip statusStrip = new StatusStrip { Name = "statusStrip" };
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel { Name = "statusLabel" };
        private readonly Dialog.CommonDialog dialog;
        private readonly List<LoadDataFailedEventArgs> failures = new List<LoadDataFailedEventArgs>();
        private bool opening;

        internal readonly MenuStrip menuStrip = new MenuStrip { Name = "menuStrip" };
        internal readonly ToolStrip toolStrip = new ToolStrip { Name = "toolStrip", ImageScalingSize = new Size(24, 24) };
        internal readonly TabControl tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };
        internal readonly TabPage tabPageDocument = new TabPage("文書") { Name = "tabPageDocument" };
        /// <summary>The settings tab (SettingPanel goes here).</summary>
        internal readonly TabPage tabPageSetting = new TabPage("設定") { Name = "tabPageSetting" };
        internal readonly SettingPanel settingPanel = new SettingPanel { Name = "settingPanel", Dock = DockStyle.Fill };
        internal readonly FileListPanel fileListPanel = new FileListPanel { Dock = DockStyle.Fill };
        internal readonly ChapterListPanel chapterListPanel = new ChapterListPanel { Name = "chapterListPanel", Dock = DockStyle.Fill };
        internal readonly DocumentViewPanel documentViewPanel = new DocumentViewPanel { Name = "documentViewPanel", Dock = DockStyle.Fill };
        internal readonly ToolStripButton playbackPrevButton = Button("playbackPrevButton", "前へ", Properties.Resources.playback_prev);
        internal readonly ToolStripButton playbackPlayButton = Button("playbackPlayButton", "再生", Properties.Resources.playback_play);
        internal readonly ToolStripButton playbackPauseButton = Button("playbackPauseButton", "一時停止", Properties.Resources.playback_pause);
        internal readonly ToolStripButton playbackStopButton = Button("playbackStopButton", "停止", Properties.Resources.playback_stop);
        internal readonly ToolStripButton playbackNextButton = Button("playbackNextButton", "次へ", Properties.Resources.playback_next);
        internal readonly ToolStripButton playbackRecordButton = Button("playbackRecordButton", "録音", Properties.Resources.playback_record);

        public MainForm(JukeDoXLogic logic)
        {
            this.logic = logic;
            dialog = new Dialog.CommonDialog(new FileListConfig(), logic.Encoder);

            var postfix = logic.Activator.GetTitlePostfix();
            Text = string.IsNullOrEmpty(postfix) ? BaseTitle : $"{BaseTitle} {postfix}";
            Icon = Properties.Resources.icon;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(1000, 680);

            var tags = new TagList();
            var view = logic.Setting.ViewSetting;
            var insert = new ToolStripDropDownButton("タグ", Properties.Resources.edit_insert) { Name = "tagToolStripDropDownButton", ToolTipText = "タグを挿入" };
            foreach (var t in tags.List)
            {
                var tag = t;
                insert.DropDownItems.Add(new ToolStripMenuItem($"<{t.Name}{t.Param}>  {t.Description}", null, (s, e) => documentViewPanel.InputTag(tag.Name, tag.Param)) { Name = "tag" + t.Name });
            }
            var showImage = new ToolStripMenuItem("画像を表示(&M)") { Name = "showImageToolStripMenuItem", Checked = view.ShowImage, CheckOnClick = true };
            showImage.CheckedChanged += (s, e) => view.ShowImage = showImage.Checked;
            view.PropertyChanged += (s, e) => showImage.Checked = view.ShowImage;

            menuStrip.Items.Add(new ToolStripMenuItem("ファイル(&F)", null,
                Item("openDocumentToolStripMenuItem", "文書を開く(&O)...", (s, e) => OpenDocuments(dialog.OpenDocumentFile())),
                Item("openFolderToolStripMenuItem", "フォルダーを開く(&D)...", (s, e) => OpenFolder(dialog.OpenDocumentFolder())),
                Item("openPlaylistToolStripMenuItem", "プレイリストを開く(&L)...", (s, e) => OpenPlaylist(dialog.OpenFilelistFile())),
                Item("savePlaylistToolStripMenuItem", "プレイリストを保存(&S)...", (s, e) => SavePlaylist(dialog.GetFilelistSavePath())),
                new ToolStripSeparator(),
                Item("saveDocumentToolStripMenuItem", "文書を保存(&W)...", (s, e) => SaveDocument()),
                new ToolStripSeparator(),
                Item("exitToolStripMenuItem", "終了(&X)", (s, e) => Close())) { Name = "fileToolStripMenuItem" });
            menuStrip.Items.Add(new ToolStripMenuItem("表示(&V)", null,
                Item("zoomInToolStripMenuItem", "拡大(&I)", (s, e) => Zoom(0.5f)),
                Item("zoomOutToolStripMenuItem", "縮小(&U)", (s, e) => Zoom(-0.5f)),
                Item("fontToolStripMenuItem", "フォント(&F)...", (s, e) => ChooseFont()),
                showImage) { Name = "viewToolStripMenuItem" });

            var save = Button("editSaveButton", "文書を保存", Properties.Resources.edit_save);
            save.Click += (s, e) => SaveDocument();
            var zoomIn = Button("zoomInButton", "拡大", Properties.Resources.playback_zoomin);
            zoomIn.Click += (s, e) => Zoom(0.5f);
            var zoomOut = Button("zoomOutButton", "縮小", Properties.Resources.playback_zoomout);
            zoomOut.Click += (s, e) => Zoom(-0.5f);
            var font = Button("fontButton", "フォント", Properties.Resources.setting_font);
            font.Click += (s, e) => ChooseFont();
            toolStrip.Items.AddRange(new ToolStripItem[]
            {
                save, insert, new ToolStripSeparator(),
                playbackPrevButton, playbackPlayButton, playbackPauseButton, playbackStopButton, playbackNextButton, playbackRecordButton,
                new ToolStripSeparator(), zoomIn, zoomOut, font,
            });

            var lists = new SplitContainer { Name = "splitContainerLists", Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            lists.Panel1.Controls.Add(fileListPanel);
            lists.Panel2.Controls.Add(chapterListPanel);
            var main = new SplitContainer { Name = "splitContainerMain", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            main.Panel1.Controls.Add(lists);
            main.Panel2.Controls.Add(documentViewPanel);
            // The text and table views lie one over the other, anchored on every side; Mono does
            // not resize anchored controls while they are hidden, so they are docked instead.
            foreach (Control c in documentViewPanel.Controls)
                c.Dock = DockStyle.Fill;
            tabPageDocument.Controls.Add(main);
            tabControl.TabPages.Add(tabPageDocument);
            tabControl.TabPages.Add(tabPageSetting);
            tabPageSetting.Controls.Add(settingPanel);

            statusLabel.Text = logic.Activator.GetRemainText();
            statusStrip.Items.Add(statusLabel);
            Controls.Add(tabControl);
            Controls.Add(toolStrip);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);
            MainMenuStrip = menuStrip;
            main.SplitterDistance = 300;
            lists.SplitterDistance = 260;

            logic.Document.LoadDataFailed += Document_LoadDataFailed;
            fileListPanel.InitData(logic.Document);
            chapterListPanel.InitData(logic.Document);
            documentViewPanel.InitData(logic.Document);
            documentViewPanel.InitGUI(view, tags);
            // The lists first: filling them raises no write into the settings not yet bound.
            settingPanel.InitGUI(logic.Voices, logic.Encoder);
            settingPanel.InitData(logic.Setting);
            new VoiceDialogs(logic, this).Join(settingPanel, documentViewPanel);
            JoinReading();
            JoinRecording();
        }

        /// <summary>
        /// The start of every main window title: product and version. A second copy of the
        /// program finds the running one's window by it.
        /// </summary>
        public static string BaseTitle
        {
            get { return $"{AppInfo.GetAppProduct()} {AppInfo.GetAppVer().ToString(3)}"; }
        }

        /// <summary>The table view (its ReadMode is the order the selected cells are read in).</summary>
        internal TableViewPanel TableView
        {
            get { return documentViewPanel.Controls.OfType<TableViewPanel>().First(); }
        }

        /// <summary>Opens the documents (null: none chosen); those that cannot be read are shown as errors.</summary>
        internal void OpenDocuments(params string[] paths)
        {
            Open(() => logic.Document.AddFiles(paths.Where(p => p != null)));
        }

        internal void OpenFolder(string folder)
        {
            if (folder != null)
                Open(() => logic.Document.AddFolder(folder));
        }

        internal void OpenPlaylist(string path)
        {
            if (path != null)
                Open(() => logic.Document.AddPlaylist(path));
        }

        internal void SavePlaylist(string path)
        {
            if (path == null)
                return;
            try
            {
                logic.Document.SavePlaylist(path);
            }
            catch (Exception x)
            {
                Log.Logger.Here().Error(x, "Playlist not saved.");
                MessageBoxWrapper.ShowError($"プレイリストを保存できませんでした: {path}\n{x.Message}", MessageResource.Error);
            }
        }

        /// <summary>Saves the current document where the user chooses (.docx or .txt).</summary>
        internal void SaveDocument()
        {
            CommitEdits();
            var item = logic.Document.CurrentItem;
            if (item == null)
                return;
            SaveDocument(item, dialog.GetDocSavePath(item.FilePath));
        }

        internal void SaveDocument(FileListItem item, string path)
        {
            if (path == null)
                return;
            bool saved;
            try
            {
                saved = logic.Document.Save(item, path);
            }
            catch (Exception x)
            {
                Log.Logger.Here().Error(x, "Document not saved.");
                saved = false;
            }
            if (!saved)
                MessageBoxWrapper.ShowError($"保存できませんでした: {path}", MessageResource.Error);
        }

        /// <summary>Changes the zoom of the view by the step, not below half size.</summary>
        internal void Zoom(float step)
        {
            var view = logic.Setting.ViewSetting;
            view.ZoomRatio = Math.Max(0.5f, view.ZoomRatio + step);
        }

        internal void ChooseFont()
        {
            using (var d = new FontDialog { Font = logic.Setting.ViewSetting.TextFont ?? Font })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                    logic.Setting.ViewSetting.TextFont = d.Font;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Log.Logger.Here().Information("Main window shown: {Title}.", Text);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A cell still being edited counts as an edit when the unsaved files are asked for.
            CommitEdits();
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            try
            {
                logic.Setting.SaveAll();
            }
            catch (Exception x)
            {
                Log.Logger.Here().Error(x, "Settings not saved.");
            }
        }

        /// <summary>
        /// The panels' play requests and the playback buttons go to the reader; the piece being
        /// read is shown (its chapter and text chosen) and highlighted, and the highlight cleared
        /// at the end. The table view reads selected cells in the reading setting's order.
        /// </summary>
        private void JoinReading()
        {
            var reader = logic.Reader;
            chapterListPanel.ChapterPlay += (s, e) => reader.Play(e.Chapter);
            documentViewPanel.TextPlay += (s, e) => reader.Play(logic.Document.CurrentChapter, e.Text);
            documentViewPanel.TextSelectionPlay += (s, e) => reader.Play(e.TextSelection);
            documentViewPanel.TextSelectionFromPlay += (s, e) => reader.PlayFrom(e.TextSelection);
            documentViewPanel.TableSelectionPlay += (s, e) => reader.Play(e.Selection);
            documentViewPanel.FromTableSelectionPlay += (s, e) => reader.PlayFrom(e.Selection);
            fileListPanel.FilePlay += (s, e) =>
            {
                var d = logic.Document.Open(e.FileListItem).Document;
                if (d != null)
                    reader.Play(d);
            };
            playbackPlayButton.Click += (s, e) => Play();
            playbackPauseButton.Click += (s, e) => reader.Pause();
            playbackStopButton.Click += (s, e) => reader.Stop();
            playbackPrevButton.Click += (s, e) => reader.Previous();
            playbackNextButton.Click += (s, e) => reader.Next();
            reader.Highlight += Reader_Highlight;
            reader.Ended += (s, e) => OnUiThread(documentViewPanel.ResetHighlight);
            var reading = logic.Setting.ReadingSetting;
            TableView.ReadMode = reading.TableReadmode;
            reading.PropertyChanged += (s, e) => TableView.ReadMode = reading.TableReadmode;
        }

        /// <summary>The play button: on after a pause, else the chosen chapter.</summary>
        internal void Play()
        {
            if (logic.Reader.State == Reading.ReadingState.Paused)
                logic.Reader.Resume();
            else if (logic.Document.CurrentChapter != null)
                logic.Reader.Play(logic.Document.CurrentChapter);
        }

        /// <summary>
        /// The panels' record requests and the record button (the chosen chapter, as the play
        /// button reads it) ask for the file or folder, then record in the progress dialog. Split
        /// chapters go to one file each when RecordingSetting.RecordPerChapter is set, else to one
        /// file. Off in the evaluation build.
        /// </summary>
        private void JoinRecording()
        {
            var rec = logic.Recorders;
            var reader = logic.Reader;
            chapterListPanel.ChapterRecord += (s, e) => RecordChapters(new[] { e.Chapter }, false);
            chapterListPanel.ChapterRecordMulti += (s, e) => RecordChapters(e.Chapters, false);
            chapterListPanel.ChapterRecordSplit += (s, e) => RecordChapters(new[] { e.Chapter }, true);
            chapterListPanel.ChapterRecordSplitMulti += (s, e) => RecordChapters(e.Chapters, true);
            chapterListPanel.ChapterRecordPerCell += (s, e) => Record(dialog.GetRecordFolderPath, p => rec.PerCell((Documents.ITable)e.Chapter, p));
            documentViewPanel.TextRecord += (s, e) =>
            {
                var chapter = logic.Document.CurrentChapter;
                RecordText(() => reader.GetPieces(chapter, new[] { e.Text }));
            };
            documentViewPanel.TextSelectionRecord += (s, e) => RecordText(() => reader.GetPieces(e.TextSelection));
            documentViewPanel.TextSelectionFromRecord += (s, e) => RecordText(() => reader.GetPiecesFrom(e.TextSelection));
            documentViewPanel.TableSelectionRecord += (s, e) => RecordText(() => reader.GetPieces(e.Selection));
            documentViewPanel.FromTableSelectionRecord += (s, e) => RecordText(() => reader.GetPiecesFrom(e.Selection));
            documentViewPanel.TableSelectionPerCellRecord += (s, e) => Record(dialog.GetRecordFolderPath, p => rec.PerCell(e.Selection.Table, e.Selection.GetCells(), p));
            fileListPanel.FileRecord += (s, e) => RecordFiles(new[] { e.FileListItem });
            fileListPanel.FileRecordMulti += (s, e) => RecordFiles(e.FileListItems);
            playbackRecordButton.Click += (s, e) =>
            {
                if (logic.Document.CurrentChapter != null)
                    RecordChapters(new[] { logic.Document.CurrentChapter }, false);
            };
        }

        private void RecordChapters(IList<Documents.IChapter> chapters, bool split)
        {
            var name = Recording.RecorderFactory.FileName(chapters.Count == 1 ? chapters[0].Name : logic.Document.CurrentDocument?.Title);
            if (split && logic.Setting.RecordSetting.RecordPerChapter)
                Record(() => dialog.GetMultiRecordPath(name), p => logic.Recorders.Split(chapters, p));
            else
                Record(() => dialog.GetRecordPath(name), p => logic.Recorders.Chapters(chapters, p));
        }

        /// <summary>The files' documents, every chapter in list order, in one file.</summary>
        private void RecordFiles(IEnumerable<FileListItem> items)
        {
            var chapters = items.Select(i => logic.Document.Open(i).Document).Where(d => d != null).SelectMany(d => d.Chapters).ToList();
            if (chapters.Count > 0)
                RecordChapters(chapters, false);
        }

        private void RecordText(Func<List<Reading.ReadingPiece>> pieces)
        {
            var name = Recording.RecorderFactory.FileName(logic.Document.CurrentChapter?.Name);
            Record(() => dialog.GetRecordPath(name), p => logic.Recorders.Text(pieces, p));
        }

        /// <summary>Asks where (null: nothing chosen), stops the reading and records there.</summary>
        private void Record(Func<string> ask, Func<string, Recording.IRecorder> recorder)
        {
            if (CompilerOptions.IsEvaluation())
                return;
            var path = ask();
            if (path == null)
                return;
            logic.Reader.Stop();
            ProgressDialog.RecordingDialog.Start(recorder(path));
        }

        private void Reader_Highlight(object sender, Reading.ReadingPiece e)
        {
            OnUiThread(() =>
            {
                // A piece of a document no longer shown is read on without a highlight.
                if (logic.Document.CurrentDocument?.Chapters.Contains(e.Chapter) != true)
                    return;
                logic.Document.SetChapter(e.Chapter);
                logic.Document.SetText(e.Text);
                documentViewPanel.SetHighlight(e.Info, e.Offset);
            });
        }

        private void OnUiThread(Action action)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        private static ToolStripButton Button(string name, string text, Image image)
        {
            return new ToolStripButton(text, image) { Name = name, DisplayStyle = ToolStripItemDisplayStyle.Image, ToolTipText = text };
        }

        private static ToolStripMenuItem Item(string name, string text, EventHandler click)
        {
            return new ToolStripMenuItem(text, null, click) { Name = name };
        }

        private void CommitEdits()
        {
            TableView.EndEdit();
        }

        /// <summary>Runs the opening, then shows the files that failed in one message.</summary>
        private void Open(Action open)
        {
            opening = true;
            try
            {
                open();
            }
            catch (Exception x)
            {
                Log.Logger.Here().Error(x, "Not opened.");
                MessageBoxWrapper.ShowError(x.Message, MessageResource.Error);
            }
            finally
            {
                opening = false;
            }
            ShowFailures();
        }

        private void Document_LoadDataFailed(object sender, LoadDataFailedEventArgs e)
        {
            failures.Add(e);
            if (!opening)
                ShowFailures();
        }

        private void ShowFailures()
        {
            if (failures.Count == 0)
                return;
            var text = string.Join("\n", failures.Select(f => $"{f.File.FilePath}: {f.Exception.Message}"));
            failures.Clear();
            MessageBoxWrapper.ShowError("次のファイルを開けませんでした。\n" + text, MessageResource.Error);
        }
    }
}
