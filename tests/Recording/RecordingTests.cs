/*
 * Records chapters, selections and table cells through the program's recorders and checks the
 * files they write. A test changes the shared setting before the logic is first used, since the
 * logic is created lazily from it. Run starts a recorder, collects the states it reports and waits
 * for Finished or Error. Check reads a WAV and walks it part by part: each part's length is the
 * summed data length of its pieces, followed by 22050 zero bytes of silence. The last test drives
 * the recording dialog with a timer to cancel halfway through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cydevex.Audio;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.ProgressDialog;
using Cydevex.JukeDoX.Reading;
using Cydevex.JukeDoX.Recording;
using Cydevex.Voices;
using NAudio.Wave;
using Xunit;
using static Cydevex.JukeDoX.Recording.RecordingState;

namespace Cydevex.Tests.Recording
{
    /// <summary>
    /// Record requests through JukeDoXLogic's recorders on the engine stand-in. The encoder takes
    /// the engine's own format (22050 Hz mono) unless a test asks for another, so a WAV holds the
    /// very data of the pieces read, with 0.5 s of silence after each part.
    /// </summary>
    [Collection("HitVoice")]
    public class RecordingTests : IDisposable
    {
        readonly SettingManager set = new SettingManager();
        /// <summary>
        /// A new folder per test, deleted with everything in it on Dispose.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jdx-rec-" + Guid.NewGuid().ToString("N"))).FullName;
        JukeDoXLogic logic;

        public RecordingTests()
        {
            set.VoiceSetting.DefaultEngine = VoiceEngine.Hitachi;
            set.VoiceSetting.HitachiSpeed = 9;
            set.VoiceSetting.HitachiFast = 1;
            set.ReadingSetting.TableReadmode = XlsxReadmode.RowFirst;
            set.EncoderSetting.Codec = Codec.WAV;
            set.EncoderSetting.SamplingRate = 22050;
            set.EncoderSetting.ChannelCount = 1;
            set.RecordSetting.ChapterSilence = 0.5;
        }

        /// <summary>
        /// Created on first use, so settings changed at the start of a test still take effect.
        /// </summary>
        JukeDoXLogic Logic => logic ??= new JukeDoXLogic(set, new JukeDoXActivator(set.ActivateConfig));

        public void Dispose()
        {
            logic?.Dispose();
            // Runs after the logic is disposed, when no recorder is still writing into the folder.
            Directory.Delete(dir, true);
        }

        IChapter Chapter(string name, string text)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return Logic.Document.Open(new FileListItem(path)).Document.Chapters[0];
        }

        /// <summary>Runs the recorder to its end; the states it reported.</summary>
        static List<RecordingState> Run(IRecorder r)
        {
            var states = new List<RecordingState>();
            using (var done = new ManualResetEventSlim())
            using (r)
            {
                // Finished and Error both release the wait; the check after the using fails the
                // test if the last state is not Finished.
                r.RecordingProgressing += (s, e) => { states.Add(e.State); if (e.State == Finished || e.State == Error) done.Set(); };
                r.Start();
                // Fails after 60 s instead of hanging.
                Assert.True(done.Wait(60000));
            }
            Assert.Equal(Finished, states.Last());
            return states;
        }

        /// <summary>
        /// The data bytes of a piece's engine wave, without its header, for comparing lengths.
        /// </summary>
        byte[] Wave(ReadingPiece p)
        {
            using (var r = new WaveFileReader(new MemoryStream(Logic.Voices.GetWave(p.Info))))
            {
                var data = new byte[r.Length];
                r.Read(data, 0, data.Length);
                return data;
            }
        }

        /// <summary>
        /// The WAV holds the parts in order, each as long as its pieces read and followed by 0.5 s
        /// of silence (the stand-in's consonants are noise, different at each reading).
        /// </summary>
        void Check(string path, params List<ReadingPiece>[] parts)
        {
            byte[] data;
            using (var r = new WaveFileReader(path))
            {
                // 22050 Hz, 16-bit mono is 44100 bytes a second, so 0.5 s of silence is the 22050
                // bytes skipped below.
                Assert.Equal(new WaveFormat(22050, 16, 1), r.WaveFormat);
                data = new byte[r.Length];
                r.Read(data, 0, data.Length);
            }
            var at = 0;
            foreach (var p in parts)
            {
                var n = p.Sum(x => Wave(x).Length);
                // The part must hold some sound and be followed by a full run of zero bytes.
                Assert.True(data.Skip(at).Take(n).Any(b => b != 0) && data.Skip(at + n).Take(22050).All(b => b == 0));
                at += n + 22050;
            }
            // Nothing may follow the last part's silence.
            Assert.Equal(at, data.Length);
        }

        /// <summary>
        /// Ordinal order gives a fixed sort for the expected name lists.
        /// </summary>
        static string[] Files(string folder) => Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();

        [Fact]
        public void AChapterRecordsToWavAndToMp3AtTheChosenBitrateAsLongAsItsReading()
        {
            set.EncoderSetting.SamplingRate = 44100;
            set.EncoderSetting.ChannelCount = 2;
            var c = Chapter("c.txt", "あいうえお。かきくけこ。");
            // The engine wave is 44100 bytes a second, so each data length over 44100.0 is its
            // seconds; 0.5 adds the silence after the chapter.
            var seconds = Logic.Reader.GetPieces(c).Sum(p => Wave(p).Length / 44100.0) + 0.5;
            var wav = Path.Combine(dir, "c.wav");
            var states = Run(Logic.Recorders.Chapters(new[] { c }, wav));
            Assert.Equal("ParseStarted,RecordStarted,RecordProgressing,RecordProgressing,EncodeStarted,Finished", string.Join(",", states));
            using (var r = new WaveFileReader(wav))
            {
                Assert.Equal(new WaveFormat(44100, 16, 2), r.WaveFormat);
                // The file is written at 44100 Hz stereo yet keeps the same duration within 20 ms.
                Assert.InRange(r.TotalTime.TotalSeconds, seconds - 0.02, seconds + 0.02);
            }

            set.EncoderSetting.Codec = Codec.MP3;
            set.EncoderSetting.Bitrate = BitRate.BR64;
            var mp3 = Path.Combine(dir, "c.mp3");
            Run(Logic.Recorders.Chapters(new[] { c }, mp3));
            using (var f = File.OpenRead(mp3))
                Assert.Equal(64000, Mp3Frame.LoadFromStream(f).BitRate);
            using (var r = new MediaFoundationReader(mp3))
                Assert.InRange(r.TotalTime.TotalSeconds, seconds - 0.05, seconds + 0.05);
            // Only the source text and the two outputs remain in the folder.
            Assert.Equal(new[] { "c.mp3", "c.txt", "c.wav" }, Files(dir));
        }

        [Fact]
        public void ChaptersRecordToOneFileOrOneFilePerChapterWithTheSilenceAfterEach()
        {
            var a = Chapter("a.txt", "あい。う。");
            var b = Chapter("b.txt", "かき。");
            var one = Path.Combine(dir, "ab.wav");
            // A file already at the chosen path is overwritten by the recording.
            File.WriteAllText(one, "the chosen file is replaced");
            Run(Logic.Recorders.Chapters(new[] { a, b }, one));
            Check(one, Logic.Reader.GetPieces(a), Logic.Reader.GetPieces(b));

            // Names from the place and the chapter, kept free of the files there.
            var split = Directory.CreateDirectory(Path.Combine(dir, "split")).FullName;
            // The name 01_a.wav is taken, so the first chapter gets _1 added instead of
            // overwriting it.
            File.WriteAllText(Path.Combine(split, "01_a.wav"), "");
            Run(Logic.Recorders.Split(new[] { a, b }, split));
            // Each name is the two-digit position, an underscore and the chapter's file name.
            Assert.Equal(new[] { "01_a.wav", "01_a_1.wav", "02_b.wav" }, Files(split));
            Check(Path.Combine(split, "01_a_1.wav"), Logic.Reader.GetPieces(a));
            Check(Path.Combine(split, "02_b.wav"), Logic.Reader.GetPieces(b));
        }

        [Fact]
        public void ATableChapterRecordsOneFilePerCellThatHasText()
        {
            var t = (ITable)Chapter("t.csv", "あ,い\nう,");
            var folder = Path.Combine(dir, "cells");
            Run(Logic.Recorders.PerCell(t, folder));
            // Cells are named by file and cell address; the empty B2 gets no file.
            Assert.Equal(new[] { "t_A1.wav", "t_A2.wav", "t_B1.wav" }, Files(folder));
            // t[1][0] is the second row's first cell, う, which is A2.
            Check(Path.Combine(folder, "t_A2.wav"), Logic.Reader.GetPieces(t, new[] { t[1][0] }));
        }

        [Fact]
        public void ASelectionFromTheCaretSelectedCellsAndFromTheSelectedCellRecordWhatTheyRead()
        {
            var c = (ITextBlock)Chapter("s.txt", "あい。うえ。お。");
            var t = (ITable)Chapter("u.csv", "か,き\nく,け");
            var reader = Logic.Reader;
            var requests = new Dictionary<string, Func<List<ReadingPiece>>>
            {
                ["selection"] = () => reader.GetPieces(new TextSelection(c, c.Texts, 3, 3)),
                ["caret"] = () => reader.GetPiecesFrom(new TextSelection(c, c.Texts, 3, 0)),
                ["cells"] = () => reader.GetPieces(new TableSelection(t, 0, 0, 0, 1, XlsxReadmode.RowFirst)),
                ["cell"] = () => reader.GetPiecesFrom(new TableSelection(t, 1, 1, 0, 0, XlsxReadmode.RowFirst)),
            };
            foreach (var r in requests)
            {
                var path = Path.Combine(dir, r.Key + ".wav");
                Run(Logic.Recorders.Text(r.Value, path));
                Check(path, r.Value());
            }
            // Each request is run again here; the cells selection reads down the first column, か
            // then く, and from き the reading continues row-first through く and け.
            Assert.Equal(new[] { "うえ。", "うえ。お。", "かく", "きくけ" }, requests.Values.Select(p => string.Concat(p().Select(x => x.Info.TextToRead))));
        }

        [Fact]
        public void CancellingInTheDialogStopsAndLeavesNoFileForWhatWasNotRecorded()
        {
            // Three chapters of three sentences each, nine pieces in all, as Max shows below.
            var chapters = new[] { "a", "b", "c" }.Select(n => Chapter(n + ".txt", "あいうえお。かきくけこ。さしすせそ。")).ToList();
            var folder = Path.Combine(dir, "long");
            var recorder = Logic.Recorders.Split(chapters, folder);
            var states = new List<RecordingProgressingEventArgs>();
            RecordingDialog dialog = null;
            var reached = false;
            // Halfway through the second chapter the recording waits for the cancel.
            recorder.RecordingProgressing += (s, e) =>
            {
                states.Add(e);
                // The fifth progress event falls in the second chapter; the recording thread
                // blocks here until the dialog reports Cancelled.
                if (e.Current != 5)
                    return;
                reached = true;
                Assert.True(SpinWait.SpinUntil(() => dialog?.Cancelled == true, 10000));
            };
            var armed = false;
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // The button cancels once the recording waits, and closes a tick after.
                timer.Tick += (s, e) =>
                {
                    dialog = Application.OpenForms.OfType<RecordingDialog>().FirstOrDefault();
                    // Clicks Cancel once the recording is blocked, and again on a later tick after
                    // the cancel was seen, which closes the dialog.
                    if (dialog != null && (reached && !dialog.Cancelled || dialog.Cancelled && armed))
                        ((Button)dialog.Controls.Find("buttonCancel", false)[0]).PerformClick();
                    // Set only on a tick after Cancelled became true, so the second click comes at
                    // least one tick after the first.
                    armed = dialog?.Cancelled == true;
                };
                timer.Start();
                // The dialog's non-public static Start is reached by reflection; it shows the
                // dialog and returns its result.
                var start = typeof(RecordingDialog).GetMethod("Start", BindingFlags.Static | BindingFlags.NonPublic);
                Assert.Equal(DialogResult.Cancel, start.Invoke(null, new object[] { recorder }));
            }
            // Only the finished first chapter has a file; the cancelled second leaves none.
            Assert.Equal(new[] { "01_a.wav" }, Files(folder));
            Check(Path.Combine(folder, "01_a.wav"), Logic.Reader.GetPieces(chapters[0]));
            Assert.Equal(EncodeStarted, states[5].State);
            // Eight events were reported, ending at piece 5 of 9.
            Assert.Equal((8, 5, 9), (states.Count, states.Last().Current, states.Last().Max));
        }
    }
}
