/*
 * Drives the program's main window inside the test process to check opening several document
 * formats, moving and deleting files, playlists, view settings, editing, saving and the prompt
 * shown on close. Window builds the logic and MainForm as the program does, reaches private
 * members through reflection, and calls Application.DoEvents after each action so queued handlers
 * have run before any assert. Modal windows are handled by a timer that ticks on the same message
 * loop while the opening call runs: message-box texts go into Messages, and other dialogs go to a
 * callback. Tests write their inputs to Fixtures paths and share the "HitVoice" collection, so
 * xUnit does not run them in parallel with one another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Documents;
using Cydevex.Tests.Documents;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.Tests.MainWindow
{
    /// <summary>
    /// The main window as the program builds it (MainForm over a JukeDoXLogic), shown in this
    /// process; its modal windows are answered from a timer of the message loop.
    /// </summary>
    sealed class Window : IDisposable
    {
        /// <summary>
        /// The program's assembly; MainForm is looked up in it by full type name.
        /// </summary>
        static readonly Assembly App = typeof(SettingManager).Assembly;
        public readonly JukeDoXLogic Logic;
        public readonly Form Form;
        public readonly List<string> Messages = new List<string>();

        public Window()
        {
            var set = new SettingManager();
            Logic = new JukeDoXLogic(set, new JukeDoXActivator(set.ActivateConfig));
            // MainForm is created by reflection with the logic as its constructor argument; Show
            // followed by DoEvents lets its load and first layout finish before a test touches it.
            Form = (Form)Activator.CreateInstance(App.GetType("Cydevex.JukeDoX.MainForm"), Logic);
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Searches nested controls as well and takes the first match by name; First throws if
        /// nothing matches.
        /// </summary>
        public T Find<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).First();

        public object Call(string method, params object[] args)
        {
            // Public and private instance methods are both candidates, chosen by name and argument
            // count; Single throws if two overloads take the same number of arguments.
            var m = Form.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            var r = m.Invoke(Form, args);
            Application.DoEvents();
            return r;
        }

        public void Click(string item)
        {
            // Only the menu strip and the tool strip are searched, each fetched as a direct child
            // of the form.
            var strips = new[] { "menuStrip", "toolStrip" }.Select(n => (ToolStrip)Form.Controls[n]);
            // Flattens an item list depth first, each item followed by every item of its drop-down
            // submenus, so nested menu entries are found by name too.
            IEnumerable<ToolStripItem> All(ToolStripItemCollection items) =>
                items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? All(d.DropDownItems) : new ToolStripItem[0]));
            strips.SelectMany(s => All(s.Items)).Single(i => i.Name == item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>The file list, the chapter list and the table view: the shown text of each row.</summary>
        public string[][] Rows(string grid) => Find<DataGridView>(grid).Rows.Cast<DataGridViewRow>()
            .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue as string).ToArray()).ToArray();

        /// <summary>
        /// Files and Chapters take each row's first-column shown text from the file list and the
        /// chapter list.
        /// </summary>
        public string[] Files => Rows("dataGridViewFiles").Select(r => r[0]).ToArray();

        public string[] Chapters => Rows("dataGridView").Select(r => r[0]).ToArray();

        /// <summary>Chooses the row as a click does.</summary>
        public void Choose(string grid, int row, int column = 0)
        {
            var g = Find<DataGridView>(grid);
            // The grid is focused before its CurrentCell is set, as a click would do; column lets
            // a test choose one cell of the table view.
            g.Focus();
            g.CurrentCell = g.Rows[row].Cells[column];
            Application.DoEvents();
        }

        /// <summary>
        /// Runs open; each message box is recorded and answered OK, each other modal window is
        /// handed to answer once (then closed if still open).
        /// </summary>
        public void Modal(Action open, Action<Form> answer = null)
        {
            // Keeps only the first exception thrown by answer. It is rethrown after the timer is
            // disposed, with its original stack, so a failing assert inside a dialog fails the
            // test.
            ExceptionDispatchInfo error = null;
            // A modal form stays open over many ticks; adding it to seen makes sure it is handled
            // only once.
            var seen = new HashSet<Form>();
            // This is the Windows Forms timer, which ticks on the UI thread, so its ticks are
            // delivered by the message loop a modal dialog runs inside open().
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && seen.Add(f)).ToList())
                    {
                        // Message boxes are recognized by type name; their text is read from the
                        // private field msgbox_text, and setting DialogResult closes them with OK.
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            Messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f) as string);
                            f.DialogResult = DialogResult.OK;
                            continue;
                        }
                        // Outside the tick, so that a window it opens is answered too.
                        f.BeginInvoke((Action)(() =>
                        {
                            // When answer throws, the form is closed so the modal loop ends and
                            // open() can return.
                            try { answer(f); }
                            catch (Exception x) { error = error ?? ExceptionDispatchInfo.Capture(x); f.Close(); }
                        }));
                    }
                };
                timer.Start();
                open();
            }
            // Rethrows only after open() has returned and the timer is gone.
            error?.Throw();
        }

        public void Dispose()
        {
            // The form is disposed before the logic it was built over.
            Form.Dispose();
            Logic.Dispose();
        }
    }

    [Collection("HitVoice")]
    public class MainWindowTests
    {
        static string Txt(string text, string name = "memo.txt")
        {
            // Writes the text to a fresh fixture path under the given name, memo.txt by default,
            // and returns that path.
            var path = Fixtures.NewPath(name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void OpenedDocumentsAreListedWithTheirChaptersAndTheChosenOneIsShown()
        {
            using (var w = new Window())
            {
                // The path array is wrapped in an object[] so it reaches OpenDocuments as one
                // argument instead of being spread over the params list.
                w.Call("OpenDocuments", new object[] { new[] { Fixtures.Docx(), Fixtures.Xlsx(), Fixtures.Pdf(), Txt("一行目\n二行目") } });
                Assert.Equal(new[] { "two.docx", "book.xlsx", "pages.pdf", "memo.txt" }, w.Files);
                // The first opened is shown.
                Assert.Equal(new[] { "第一章", "第二章" }, w.Chapters);
                var text = w.Find<RichTextBox>("jdRichTextBoxTexts");
                Assert.Equal("本文一\n本文二", text.Text);
                // Choosing the second chapter replaces the shown text with that chapter's text.
                w.Choose("dataGridView", 1);
                Assert.Equal("本文三", text.Text.Split('\n')[0]);

                // The second file is the xlsx: the table panel replaces the text panel, and the
                // first table row's first three cells are checked.
                w.Choose("dataGridViewFiles", 1);
                Assert.Equal(new[] { "一", "二" }, w.Chapters);
                Assert.True(w.Find<Control>("TableViewPanel").Visible);
                Assert.False(w.Find<Control>("textBlockViewPanel").Visible);
                Assert.Equal(new[] { "漢字", "42", "" }, w.Rows("dataGridViewTable")[0].Take(3));

                w.Choose("dataGridViewFiles", 2);
                Assert.Equal(new[] { "ページ1", "ページ2" }, w.Chapters);
                Assert.StartsWith("Alpha title\nalpha body", text.Text);

                w.Choose("dataGridViewFiles", 3);
                Assert.Equal("一行目\n二行目", text.Text);
                // Choosing row 3 makes that exact FileList entry the current item.
                Assert.Same(w.Logic.Document.FileList[3], w.Logic.Document.CurrentItem);
            }
        }

        [Fact]
        public void AWordTableReadAsAGridIsListedBesideTheTextChapters()
        {
            using (var w = new Window())
            {
                // The reader setting is changed before opening, so the docx's table becomes a
                // third, grid chapter beside the two text chapters.
                w.Logic.Setting.ReaderSetting.DocxTableAsTable = true;
                w.Call("OpenDocuments", new object[] { new[] { Fixtures.Docx() } });
                Assert.Equal(3, w.Chapters.Length);
                w.Choose("dataGridView", 2);
                Assert.Equal(new[] { "A2", "B2" }, w.Rows("dataGridViewTable")[1].Take(2));
            }
        }

        [Fact]
        public void FilesMoveAndAreDeletedAndThePlaylistKeepsTheirOrder()
        {
            // Each file holds its own letter. Indices 0 to 3 of names stand for a to d, so each
            // order below reads as a list of indices.
            var paths = new[] { "a", "b", "c", "d" }.Select(n => Txt(n, n + ".txt")).ToArray();
            var names = paths.Select(Path.GetFileName).ToArray();
            var playlist = Fixtures.NewPath("list.jpl");
            using (var w = new Window())
            {
                w.Call("OpenDocuments", new object[] { paths });
                Assert.Equal(names, w.Files);
                // Chooses a row, presses the button, and checks the new file order given as
                // indices into names.
                void Press(string button, int row, params int[] order)
                {
                    w.Choose("dataGridViewFiles", row);
                    w.Find<Button>(button).PerformClick();
                    Application.DoEvents();
                    Assert.Equal(order.Select(i => names[i]), w.Files);
                }
                // Trace: Bottom on a gives b c d a; Top on row 2 (d) gives d b c a; Up on row 2
                // (c) gives d c b a; Down on row 0 (d) gives c d b a.
                Press("jdButtonBottom", 0, 1, 2, 3, 0);
                Press("jdButtonTop", 2, 3, 1, 2, 0);
                Press("jdButtonUp", 2, 3, 2, 1, 0);
                Press("jdButtonDown", 0, 2, 3, 1, 0);
                // The moved file stays chosen; at the end a move does nothing.
                Assert.Equal(names[3], Path.GetFileName(w.Logic.Document.CurrentItem.FilePath));
                // Down on the last row leaves c d b a; Delete on row 1 removes d and leaves c b a.
                Press("jdButtonDown", 3, 2, 3, 1, 0);
                Press("jdButtonDelete", 1, 2, 1, 0);
                // The file now at the deleted one's place is shown.
                Assert.Equal(names[1], Path.GetFileName(w.Logic.Document.CurrentItem.FilePath));
                // The second window opens the saved playlist and must get the same order, c b a,
                // with b chosen.
                w.Call("SavePlaylist", playlist);
            }
            using (var w = new Window())
            {
                w.Call("OpenPlaylist", playlist);
                Assert.Equal(new[] { 2, 1, 0 }.Select(i => names[i]), w.Files);
                Assert.Equal(names[1], Path.GetFileName(w.Logic.Document.CurrentItem.FilePath));
            }
        }

        [Fact]
        public void PressingAFileAndMovingTheMouseSlightlyChoosesItWithoutADrag()
        {
            using (var w = new Window())
            {
                w.Call("OpenDocuments", new object[] { new[] { "a", "b", "c" }.Select(n => Txt(n, n + ".txt")).ToArray() });
                var grid = w.Find<DataGridView>("dataGridViewFiles");
                // The rectangle of column 0, row 2 (c.txt); the mouse positions below are offsets
                // inside it.
                var cell = grid.GetCellDisplayRectangle(0, 2, false);
                // Calls the protected OnMouseDown, OnMouseMove or OnMouseUp directly by
                // reflection, so no real mouse input is involved.
                void Mouse(string on, int x, int y) => typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + x, cell.Y + y, 0) });
                bool moving = false, dragged = false;
                // QueryContinueDrag is raised only while a drag runs, so dragged records whether
                // one started.
                grid.QueryContinueDrag += (s, e) => dragged = true;
                // Mono's drag runs a loop of its own until the button is up; an Escape key posted from another thread ends it.
                var post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
                    .Single(m => m.Name == "PostMessage" && m.GetParameters().Length == 4);
                // Enum.ToObject converts the message number to PostMessage's own enum parameter
                // type; the message goes to the grid's handle with key code 27.
                var escape = new object[] { grid.Handle, Enum.ToObject(post.GetParameters()[1].ParameterType, 0x100), (IntPtr)27, IntPtr.Zero };
                // A thread-pool timer, every 50 ms; it posts only while moving is set, that is,
                // during the one-pixel OnMouseMove that could start a drag.
                using (new System.Threading.Timer(_ => { if (moving) post.Invoke(null, escape); }, null, 50, 50))
                {
                    Mouse("OnMouseDown", 10, 5);
                    moving = true;
                    Mouse("OnMouseMove", 11, 6);
                    moving = false;
                    Mouse("OnMouseUp", 11, 6);
                }
                // No drag began, yet the pressed row, c.txt, became the current file.
                Assert.False(dragged);
                Assert.Equal("c.txt", Path.GetFileName(w.Logic.Document.CurrentItem.FilePath));
            }
        }

        [Fact]
        public void AnEmptyCellOfAShortRowOpensForEditing()
        {
            using (var w = new Window())
            {
                // Fixtures.Lines gives a two-line CSV whose second row has a single value, so cell
                // (1, 1) has no value in the source.
                w.Call("OpenDocuments", new object[] { new[] { Txt(Fixtures.Lines("a,b", "c"), "short.csv") } });
                var table = w.Find<DataGridView>("dataGridViewTable");
                w.Choose("dataGridViewTable", 1, 1);
                // BeginEdit must still succeed on that cell, and the editor opens with empty text.
                Assert.True(table.BeginEdit(true));
                Assert.Equal("", table.EditingControl.Text);
            }
        }

        [Fact]
        public void AHeadingPictureThatCannotBeReadLeavesTheTextAndTheOtherPicturesShown()
        {
            var path = Fixtures.NewPath("broken-picture.docx");
            using (var doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var main = doc.AddMainDocumentPart();
                // Style H1 carries outline level 0, so paragraphs using it are read as headings.
                main.AddNewPart<StyleDefinitionsPart>().Styles = new W.Styles(new W.Style(
                    new W.StyleParagraphProperties(new W.OutlineLevel { Val = 0 })) { Type = W.StyleValues.Paragraph, StyleId = "H1" });
                // Stores the bytes as a PNG image part and returns a drawing run that points at
                // that part by its relationship id.
                string Picture(byte[] data)
                {
                    var img = main.AddImagePart(ImagePartType.Png);
                    img.FeedData(new MemoryStream(data));
                    return "<w:r><w:drawing><wp:inline><a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic><pic:blipFill><a:blip r:embed=\""
                        + main.GetIdOfPart(img) + "\"/></pic:blipFill></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing></w:r>";
                }
                // The paragraph is built from raw XML, with every prefix the drawing run uses
                // declared on w:p so the fragment parses on its own.
                W.Paragraph Para(string style, string text, string picture) => new W.Paragraph("<w:p xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">"
                    + (style == null ? "" : "<w:pPr><w:pStyle w:val=\"" + style + "\"/></w:pPr>") + "<w:r><w:t>" + text + "</w:t></w:r>" + picture + "</w:p>");
                // The heading's picture is the three given bytes, which the test expects cannot be
                // read; the body paragraph gets the fixture PNG.
                main.Document = new W.Document(new W.Body(
                    Para("H1", "見出し", Picture(new byte[] { 1, 2, 3 })), Para(null, "本文", Picture(Convert.FromBase64String(Fixtures.Png)))));
                Fixtures.AddCore(doc, doc.AddCoreFilePropertiesPart());
            }
            using (var w = new Window())
            {
                // Images are switched on before opening so the pictures are loaded with the
                // document.
                w.Logic.Setting.ViewSetting.ShowImage = true;
                // Run inside Modal so any message box would be recorded; the asserts expect none,
                // the body text, exactly one picture and the picture panel shown.
                w.Modal(() => w.Call("OpenDocuments", new object[] { new[] { path } }));
                Assert.Empty(w.Messages);
                Assert.Equal("本文", w.Find<RichTextBox>("jdRichTextBoxTexts").Text.Trim());
                Assert.Single(w.Find<FlowLayoutPanel>("flowLayoutPanelTexts").Controls);
                Assert.False(w.Find<SplitContainer>("splitContainerText").Panel2Collapsed);
            }
        }

        [Fact]
        public void ZoomFontAndImagesChangeTheView()
        {
            using (var w = new Window())
            {
                var view = w.Logic.Setting.ViewSetting;
                w.Call("OpenDocuments", new object[] { new[] { Fixtures.Pptx(), Fixtures.Xlsx() } });
                var text = w.Find<RichTextBox>("jdRichTextBoxTexts");
                // The text box's zoom follows ZoomRatio: one zoom-in adds 0.5 (1.0 becomes 1.5),
                // and one zoom-out brings it back.
                var zoom = view.ZoomRatio;
                w.Click("zoomInButton");
                Assert.Equal(zoom + 0.5f, text.ZoomFactor);
                w.Click("zoomOutButton");
                Assert.Equal(zoom, text.ZoomFactor);

                // The font dialog's choice (its OK) becomes the text's font.
                w.Modal(() => w.Click("fontButton"), f => f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick());
                Assert.NotNull(view.TextFont);
                Assert.Equal(view.TextFont, text.Font);

                // The first slide's two pictures show beside its text when asked for.
                var pictures = w.Find<SplitContainer>("splitContainerText");
                // Whatever ShowImage starts as, the picture panel is collapsed exactly when it is
                // off. One click flips both; a second click, if needed, leaves images on before
                // the pictures are counted.
                var show = view.ShowImage;
                Assert.Equal(!show, pictures.Panel2Collapsed);
                w.Click("showImageToolStripMenuItem");
                Assert.Equal(!view.ShowImage, pictures.Panel2Collapsed);
                Assert.Equal(!show, view.ShowImage);
                if (!view.ShowImage)
                    w.Click("showImageToolStripMenuItem");
                Assert.Equal(2, w.Find<FlowLayoutPanel>("flowLayoutPanelTexts").Controls.Count);

                // The sheet's picture on B2 shows under the table while B2 is chosen.
                w.Choose("dataGridViewFiles", 1);
                var cellPictures = w.Find<SplitContainer>("splitContainer");
                // Cell (1, 1) is B2 in sheet terms.
                w.Choose("dataGridViewTable", 1, 1);
                Assert.Single(w.Find<FlowLayoutPanel>("flowLayoutPanelImages").Controls);
                // Switching images off collapses the table view's own split container, hiding the
                // cell picture.
                w.Click("showImageToolStripMenuItem");
                Assert.True(w.Find<Control>("TableViewPanel").Controls.OfType<SplitContainer>().Single().Panel2Collapsed);
            }
        }

        [Fact]
        public void EditsAndTagsAreSavedAsDocxAndTxt()
        {
            var docx = Fixtures.NewPath("edited.docx");
            var txt = Fixtures.NewPath("edited.txt");
            using (var w = new Window())
            {
                w.Call("OpenDocuments", new object[] { new[] { Fixtures.Docx(), Fixtures.Xlsx() } });
                var text = w.Find<RichTextBox>("jdRichTextBoxTexts");
                // Focus first, then the first three characters are replaced as if typed.
                text.Focus();
                text.Select(0, 3);
                text.SelectedText = "書き直し";
                // With the caret at the start, the speed tag button inserts its tag there, ahead
                // of the replaced text.
                text.Select(0, 0);
                w.Click("tag速度");
                Assert.Equal("<速度 4>書き直し\n本文二", text.Text);
                // (Mono's Select is not atomic: a caret put inside a tag is snapped over it first.)
                text.Select(2, 1);
                // A character inside the inserted tag is shown in red; position 7, in the body
                // text, is not.
                Assert.Equal(Color.Red.ToArgb(), text.SelectionColor.ToArgb());
                text.Select(7, 1);
                Assert.NotEqual(Color.Red.ToArgb(), text.SelectionColor.ToArgb());
                // Only the edited docx counts as modified; the xlsx is untouched.
                Assert.Equal(new[] { w.Logic.Document.FileList[0] }, w.Logic.Document.GetModifiedItems());
                w.Call("SaveDocument", w.Logic.Document.FileList[0], docx);

                // After the save, edited.docx sits at row 1, so the xlsx has moved to row 2.
                w.Choose("dataGridViewFiles", 2);
                var table = w.Find<DataGridView>("dataGridViewTable");
                w.Choose("dataGridViewTable", 0, 1);
                table.BeginEdit(true);
                // EndEdit commits the new value into the current table chapter's row 0, column 1.
                table.EditingControl.Text = "43";
                Assert.True(table.EndEdit());
                Assert.Equal("43", ((ITable)w.Logic.Document.CurrentChapter)[0][1].Text);
                w.Call("SaveDocument", w.Logic.Document.CurrentItem, txt);
                // Each saved file is listed after the one saved from and shown.
                Assert.Equal(new[] { "two.docx", "edited.docx", "book.xlsx", "edited.txt" }, w.Files);
                Assert.Same(w.Logic.Document.FileList[3], w.Logic.Document.CurrentItem);
                Assert.Empty(w.Logic.Document.GetModifiedItems());
            }
            // The saved docx is read back through DocumentFactory, and the tag survives as text in
            // its first chapter.
            var saved = new DocumentFactory().GetDocument(docx).Document;
            Assert.Equal("<速度 4>書き直し\n本文二", ((ITextBlock)saved.Chapters[0]).Texts.Text.Trim().Replace("\r\n", "\n"));
            // The txt export separates the cells of a row with a comma and a tab.
            Assert.Contains("漢字,\t43", File.ReadAllText(txt));
        }

        [Fact]
        public void ClosingWithAnEditAsksAndCancelKeepsTheWindowAndSaveWritesTheFile()
        {
            var saved = Fixtures.NewPath("kept.txt");
            using (var w = new Window())
            {
                // Only the first file, a txt, is edited below; the xlsx stays unmodified.
                w.Call("OpenDocuments", new object[] { new[] { Txt("元の文"), Fixtures.Xlsx() } });
                w.Choose("dataGridViewFiles", 0);
                w.Find<RichTextBox>("jdRichTextBoxTexts").Text = "直した文";
                // The application context is created through its non-public constructor, and its
                // private logic field is set to this window's logic, so its closing handler can be
                // called directly.
                var context = (ApplicationContext)Activator.CreateInstance(w.Form.GetType().Assembly.GetType("Cydevex.JukeDoX.JukeDoXApplicationContext"), true);
                context.GetType().GetField("logic", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(context, w.Logic);
                var closing = context.GetType().GetMethod("MainFormOnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance);
                FormClosingEventArgs Close(Action<Form> answer)
                {
                    // Cancel starts false; the handler sets it to true when the window is to stay
                    // open.
                    var e = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    w.Modal(() => closing.Invoke(context, new object[] { w.Form, e }), answer);
                    return e;
                }

                string[] listed = null;
                // Pressing Cancel in the prompt keeps the window open; the prompt lists modified
                // files with "* " and the others with two spaces.
                Assert.True(Close(f =>
                {
                    var list = (CheckedListBox)f.Controls.Find("listFiles", true)[0];
                    listed = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    ((Button)f.Controls.Find("buttonCancel", true)[0]).PerformClick();
                }).Cancel);
                Assert.Equal(new[] { "* " + w.Logic.Document.FileList[0].FilePath, "  " + w.Logic.Document.FileList[1].FilePath }, listed);

                // 保存: the save dialog is answered with a path of its own.
                Assert.False(Close(f =>
                {
                    // The first modal window is the close prompt, which answers 保存. The next one
                    // is the save dialog, which gets the path typed into its editable combo box.
                    if (f.Text == "終了の確認")
                    {
                        ((Button)f.Controls.Find("buttonSave", true)[0]).PerformClick();
                        return;
                    }
                    f.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = saved;
                    f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                }).Cancel);
                // The edited text was written to the chosen path.
                Assert.StartsWith("直した文", File.ReadAllText(saved));
            }
        }

        [Fact]
        public void AFileThatCannotBeReadIsShownAsAnErrorAndTheOthersOpen()
        {
            var broken = Fixtures.NewPath("broken.docx");
            // Text that is not a zip archive, under a .docx name.
            File.WriteAllText(broken, "not a zip");
            using (var w = new Window())
            {
                w.Modal(() => w.Call("OpenDocuments", new object[] { new[] { broken, Txt("読める") } }));
                // Exactly one message box appears, naming the broken file; only the readable file
                // is listed and shown.
                Assert.Contains(broken, Assert.Single(w.Messages));
                Assert.Equal(new[] { "memo.txt" }, w.Files);
                Assert.Equal("読める", w.Find<RichTextBox>("jdRichTextBoxTexts").Text);
            }
        }
    }
}
