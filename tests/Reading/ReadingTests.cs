/*
 * Plays documents through the program's reader and records every piece its Highlight event
 * reports, in order. The Highlight and Ended handlers can run off the test thread, so the piece
 * list is locked and the end count is incremented atomically. ReadAll clears the list, starts a
 * request, waits for exactly one more end, checks that the reader has stopped and that each
 * piece's original text sits at its offset, then returns the texts sent to the engine. Tests cover
 * whole documents, chapters, selections, table cells, the main window's buttons, playback
 * controls, engine switching, speed tags, the symbol dictionary and empty text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Controls;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Reading;
using Cydevex.Voices;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Hitachi.Expert;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.Tests.Reading
{
    /// <summary>
    /// Requests through JukeDoXLogic's reader on the engine stand-ins and the real-time stand-in
    /// device: what each piece read was, in order, as the highlight saw it.
    /// </summary>
    [Collection("HitVoice")]
    public class ReadingTests : IDisposable
    {
        readonly JukeDoXLogic logic;
        readonly List<ReadingPiece> read = new List<ReadingPiece>();
        /// <summary>
        /// Counts Ended events; compared against its value before a request, so one test's earlier
        /// readings do not count.
        /// </summary>
        int ended;

        public ReadingTests()
        {
            var set = new SettingManager();
            // Hitachi is the default engine, and speed 9 is the value the speed test expects
            // unchanged after tags.
            set.VoiceSetting.DefaultEngine = VoiceEngine.Hitachi;
            set.VoiceSetting.HitachiSpeed = 9;
            set.VoiceSetting.HitachiFast = 1;
            set.VoiceSetting.MSVoice = "eSpeak English (America)";
            // A new folder each run, so the word registered in the Windows voice dictionary does
            // not carry into other tests.
            set.VoiceSetting.MSDictionaryPath = Path.Combine(Path.GetTempPath(), "jdx-ms-" + Guid.NewGuid().ToString("N"), "dic.txt");
            // Row-first is what the table test relies on until it switches the setting itself.
            set.ReadingSetting.TableReadmode = XlsxReadmode.RowFirst;
            logic = new JukeDoXLogic(set, new JukeDoXActivator(set.ActivateConfig));
            logic.Reader.Highlight += (s, e) => { lock (read) read.Add(e); };
            logic.Reader.Ended += (s, e) => Interlocked.Increment(ref ended);
        }

        public void Dispose() => logic.Dispose();

        IDocument Open(string path, string content = null)
        {
            if (content != null)
                File.WriteAllText(path, content);
            // Opened through a file list item, the same way the program loads a listed file.
            return logic.Document.Open(new FileListItem(path)).Document;
        }

        /// <summary>
        /// Each file gets its own new folder, so names can repeat across tests.
        /// </summary>
        static string NewPath(string name) => Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jdx-read-" + Guid.NewGuid().ToString("N"))).FullName, name);

        /// <summary>
        /// The device raises its end in the context of the thread that made it: none here (xunit's
        /// own may wait behind other tests), so the window's handlers pass it to its thread.
        /// </summary>
        static void NoContext() => SynchronizationContext.SetSynchronizationContext(null);

        /// <summary>Waits for the reading to end; the texts read, each highlighted where it stands in its text.</summary>
        string[] ReadAll(Action request)
        {
            // Cleared before each request so the end event is not posted to a context no one
            // pumps.
            NoContext();
            lock (read) read.Clear();
            var before = ended;
            request();
            // SpinUntil gives up after 30 s and returns false, failing the test instead of
            // hanging.
            Assert.True(SpinWait.SpinUntil(() => ended > before, 30000));
            // Exactly one end per request; a second would mean the reading ended twice.
            Assert.Equal(before + 1, ended);
            Assert.Equal(ReadingState.Stopped, logic.Reader.State);
            Assert.Null(logic.Reader.Current);
            lock (read)
            {
                // Each piece's original text must match its text at its offset; for example, in
                // あ。い the piece い sits at offset 2.
                Assert.All(read, p => Assert.Equal(p.Info.OriginalText, p.Text.Text.Substring(p.Offset, p.Info.OriginalText.Length)));
                return read.Select(p => p.Info.TextToRead).ToArray();
            }
        }

        /// <summary>
        /// Waits up to 10 s for at least count pieces, without waiting for the end.
        /// </summary>
        void WaitRead(int count) => Assert.True(SpinWait.SpinUntil(() => { lock (read) return read.Count >= count; }, 10000));

        string Last() { lock (read) return read.Last().Info.TextToRead; }

        /// <summary>Two chapters: heading かく over あ。い / う, heading き over え.</summary>
        static string Docx()
        {
            var path = NewPath("r.docx");
            using (var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                var main = doc.AddMainDocumentPart();
                // The H1 style carries outline level 0, which is what makes its paragraphs start
                // chapters in the opened document.
                main.AddNewPart<StyleDefinitionsPart>().Styles = new W.Styles(new W.Style(
                    new W.StyleParagraphProperties(new W.OutlineLevel { Val = 0 })) { Type = W.StyleValues.Paragraph, StyleId = "H1" });
                // Builds a one-run paragraph, styled only when a style is given.
                W.Paragraph P(string text, string style = null) => new W.Paragraph(new W.Run(new W.Text(text)))
                {
                    ParagraphProperties = style == null ? null : new W.ParagraphProperties(new W.ParagraphStyleId { Val = style }),
                };
                main.Document = new W.Document(new W.Body(P("かく", "H1"), P("あ。い"), P("う"), P("き", "H1"), P("え")));
                Cydevex.Tests.Documents.Fixtures.AddCore(doc, doc.AddCoreFilePropertiesPart());
            }
            return path;
        }

        [Fact]
        public void DocumentChapterParagraphSelectionAndFromTheCaretReadExactlyThatInOrder()
        {
            var doc = Open(Docx());
            var first = (ITextBlock)doc.Chapters[0];
            // あ。い splits after 。 into two pieces, so the whole document reads six pieces.
            Assert.Equal(new[] { "かく", "あ。", "い", "う", "き", "え" }, ReadAll(() => logic.Reader.Play(doc)));
            Assert.Equal(new[] { "き", "え" }, ReadAll(() => logic.Reader.Play(doc.Chapters[1])));
            Assert.Equal(new[] { "あ。", "い", "う" }, ReadAll(() => logic.Reader.Play(first, first.Texts)));
            // Offset 2 skips あ。 and the length runs to the end, leaving い and う.
            Assert.Equal(new[] { "い", "う" }, ReadAll(() => logic.Reader.Play(new TextSelection(first, first.Texts, 2, first.Texts.Text.Length - 2))));
            // From offset 1 of the heading かく, the reading starts at く and continues through the
            // chapter's texts, stopping before the next chapter.
            Assert.Equal(new[] { "く", "あ。", "い", "う" }, ReadAll(() => logic.Reader.PlayFrom(new TextSelection(first, first.Heading, 1, 0))));
        }

        [Fact]
        public void ThePlayButtonReadsTheChosenChapterAndTheViewHighlightsPieceByPiece()
        {
            // The main window is made by its type name from the program's assembly and given the
            // same logic.
            using (var form = (Form)System.Activator.CreateInstance(typeof(SettingManager).Assembly.GetType("Cydevex.JukeDoX.MainForm"), logic))
            {
                form.Show();
                logic.Document.AddFiles(new[] { Docx() });
                var box = (JDRichTextBox)form.Controls.Find("jdRichTextBoxTexts", true)[0];
                var seen = new List<int>();
                NoContext(); // Mono's window context posts to the thread that first made one
                ((ToolStrip)form.Controls.Find("toolStrip", true)[0]).Items["playbackPlayButton"].PerformClick();
                var clock = Stopwatch.StartNew();
                // Pumps window messages until the reading has ended and the box has cleared its
                // highlight, or 15 s pass.
                while (clock.ElapsedMilliseconds < 15000 && (ended == 0 || box.ReadingStart >= 0))
                {
                    Application.DoEvents();
                    // Records each distinct highlight start once, in the order seen.
                    if (box.ReadingStart >= 0 && !seen.Contains(box.ReadingStart))
                        seen.Add(box.ReadingStart);
                    Thread.Sleep(5);
                }
                Assert.Equal(new[] { "かく", "あ。", "い", "う" }, read.Select(p => p.Info.TextToRead));
                // The box shows あ。い, a line break and う, so あ。 starts at 0, い at 2 and う at 4; the
                // heading かく is not highlighted there.
                Assert.Equal(new[] { 0, 2, 4 }, seen);
                // -1 means no highlight is left in the box after the end.
                Assert.Equal(-1, box.ReadingStart);

                // The file list's "このファイルを再生" reads the whole document.
                var grid = (DataGridView)form.Controls.Find("dataGridViewFiles", true)[0];
                Assert.Equal(new[] { "かく", "あ。", "い", "う", "き", "え" }, ReadAll(() => grid.ContextMenuStrip.Items["playFileToolStripMenuItem"].PerformClick()));
            }
        }

        [Fact]
        public void SelectedCellsAndFromTheSelectedCellReadRowFirstOrColumnFirst()
        {
            var t = (ITable)Open(NewPath("t.csv"), "あ,い\nう,え").Chapters[0];
            Assert.Equal(new[] { "あ", "い", "う", "え" }, ReadAll(() => logic.Reader.Play(new TableSelection(t, 0, 1, 0, 1, XlsxReadmode.RowFirst))));
            Assert.Equal(new[] { "あ", "う", "い", "え" }, ReadAll(() => logic.Reader.Play(new TableSelection(t, 0, 1, 0, 1, XlsxReadmode.ColumnFirst))));
            // From the cell い, row-first goes on to the next row, reading う and え; column-first
            // stays in い's column and reads only え.
            Assert.Equal(new[] { "い", "う", "え" }, ReadAll(() => logic.Reader.PlayFrom(new TableSelection(t, 1, 1, 0, 0, XlsxReadmode.RowFirst))));
            Assert.Equal(new[] { "い", "え" }, ReadAll(() => logic.Reader.PlayFrom(new TableSelection(t, 1, 1, 0, 0, XlsxReadmode.ColumnFirst))));
            // A whole table chapter goes in the order of the reading setting.
            logic.Setting.ReadingSetting.TableReadmode = XlsxReadmode.ColumnFirst;
            Assert.Equal(new[] { "あ", "う", "い", "え" }, ReadAll(() => logic.Reader.Play(t)));
        }

        [Fact]
        public void PauseResumeNextPreviousAndStopActOnTheReading()
        {
            NoContext();
            var c = Open(NewPath("p.txt"), "あ。い。う。").Chapters[0];
            logic.Reader.Play(c);
            WaitRead(1);
            logic.Reader.Pause();
            Assert.Equal(ReadingState.Paused, logic.Reader.State);
            // While paused, no further piece may be highlighted.
            Thread.Sleep(800);
            Assert.Single(read);
            logic.Reader.Resume();
            WaitRead(2);
            Assert.Equal("い。", Last());
            // Next and Previous highlight their piece at once, so Last shows it without waiting.
            logic.Reader.Next();
            Assert.Equal("う。", Last());
            logic.Reader.Previous();
            Assert.Equal("い。", Last());
            Assert.Equal(ReadingState.Playing, logic.Reader.State);
            // Stop raises Ended synchronously, so the count is already 1 on return.
            logic.Reader.Stop();
            Assert.Equal(1, ended);
            Assert.Equal(ReadingState.Stopped, logic.Reader.State);
            Thread.Sleep(500);
            // Four pieces: あ。, い。, う。 and い。 again; nothing more is read after Stop.
            Assert.Equal(4, read.Count);
        }

        [Fact]
        public void WindowsVoicesReadByTheEngineChoiceAndByTheirTagWithTheirDictionary()
        {
            // The 外国語 tag sends the text after it to the Windows voice.
            var c = Open(NewPath("m.txt"), "あ。<外国語>Hi JDX.").Chapters[0];
            // The Windows voice dictionary replaces JDX with Joe before speaking.
            logic.Voices.MS.Dictionary.Register(new VoiceDictionaryEntry { Word = "JDX", Reading = "Joe" });
            Assert.Equal(new[] { "あ。", "Hi Joe." }, ReadAll(() => logic.Reader.Play(c)));
            Assert.Equal(new[] { VoiceEngine.Hitachi, VoiceEngine.MS }, read.Select(p => p.Info.Engine).ToArray());
            // The piece keeps the tag in its original text and is read in en-US with its
            // dictionary matched.
            Assert.Equal(("<外国語>Hi JDX.", "en-US", true), (read[1].Info.OriginalText, read[1].Info.Culture.Name, read[1].Info.DictionaryMatched));

            // With the Windows engine as default, untagged text goes to it as well.
            logic.Setting.VoiceSetting.DefaultEngine = VoiceEngine.MS;
            Assert.Equal(new[] { "Hi." }, ReadAll(() => logic.Reader.Play(c, new DocumentText("Hi."))));
            Assert.Equal(VoiceEngine.MS, read[0].Info.Engine);
        }

        [Fact]
        public void SpeedTagsChangeTheSpeedFromThereOn()
        {
            var c = Open(NewPath("s.txt"), "あ。<速度 0>あ。あ。<倍速 2>あ。").Chapters[0];
            Assert.Equal(new[] { "あ。", "あ。", "あ。", "あ。" }, ReadAll(() => logic.Reader.Play(c)));
            // Each piece's EndSetting carries the speed in force: 9 for the first, then 0 after
            // the 速度 0 tag for the rest.
            Assert.Equal(new[] { 9, 0, 0, 0 }, read.Select(p => p.Info.EndSetting.HitachiSpeed));
            Assert.Equal("<速度 0>あ。", read[1].Info.OriginalText);
            var waves = read.Select(p => logic.Voices.GetWave(p.Info).Length).ToArray();
            // Speed 0 gives a longer wave than speed 9 for the same text.
            Assert.True(waves[1] > waves[0]);
            Assert.Equal(waves[1], waves[2]);
            // The 倍速 2 tag roughly halves the length, accepted between 40 % and 60 % of the
            // previous piece.
            Assert.InRange(waves[3], waves[2] * 0.4, waves[2] * 0.6);
            // Tags change only the pieces' settings, never the shared voice setting.
            Assert.Equal(9, logic.Setting.VoiceSetting.HitachiSpeed);
        }

        [Fact]
        public void AWordOfTheSymbolDictionaryIsReadAsItsSymbols()
        {
            var sym = logic.Hitachi.MakeSym("かき");
            // The callback answers true to the confirmation TryRegister may ask for.
            logic.Hitachi.SymDict.TryRegister(new SymEntry { Word = "柿", Sym = sym }, () => true);
            // The word splits the text into three pieces; the word's piece is read as its symbols
            // and flagged.
            var pieces = logic.Reader.Splitter.Split("あ柿です。", logic.Setting.VoiceSetting);
            Assert.Equal(new[] { ("あ", false), (sym, true), ("です。", false) }, pieces.Select(p => (p.TextToRead, p.HitachiSymFlag)));
            // Offsets in the original text: あ at 0, 柿 at 1, です。 at 2.
            Assert.Equal(new[] { 0, 1, 2 }, pieces.Select(p => p.Offset));
            Assert.NotNull(logic.Voices.GetWave(pieces[1]));
        }

        [Fact]
        public void AnEmptyParagraphDoesNothing()
        {
            // A blank line and a line holding only a speed tag; neither leaves anything to read.
            var c = Open(NewPath("e.txt"), "  \n<速度 5>\n").Chapters[0];
            logic.Reader.Play(c, ((ITextBlock)c).Texts);
            logic.Reader.Play(c, new DocumentText(""));
            Thread.Sleep(300);
            Assert.Empty(read);
            // An empty request neither reads nor raises Ended.
            Assert.Equal(0, ended);
            Assert.Equal(ReadingState.Stopped, logic.Reader.State);
        }
    }
}
