/*
 * Tests the dictionary editor and the Hitachi sign dialog by opening them modally. Ui.Run starts
 * two timers whose ticks run inside the dialog's message loop: one answers each message box from a
 * queue, the other finds the first visible window of the given type, drives it once and closes it,
 * so open returns. Message texts are collected for the asserts. FileChosen gives a fixed path in
 * place of the file dialogs. Each test then checks what the dialog left in the engine's
 * dictionary, in its readings or in its setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Cydevex.Tests.Hitachi;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.GUI;
using Cydevex.Voices.GUI.Controls;
using Cydevex.Voices.Hitachi;
using Xunit;

namespace Cydevex.Tests.VoicesGUI
{
    /// <summary>
    /// Opens a dialog as the program does (modally), drives the first window of type T from a timer of
    /// its message loop and closes it; answers every message box with the next answer (No when none is left).
    /// </summary>
    sealed class Ui
    {
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Answers are used in the order the message boxes appear; once the queue is empty every
        /// box gets No.
        /// </summary>
        readonly Queue<DialogResult> answers;

        public Ui(params DialogResult[] answers) { this.answers = new Queue<DialogResult>(answers); }

        public void Run<T>(Action open, Action<T> drive) where T : Form
        {
            ExceptionDispatchInfo error = null;
            var answered = new HashSet<Form>();
            using (var boxes = new Timer { Interval = 20 })
            using (var driver = new Timer { Interval = 20 })
            {
                boxes.Tick += (s, e) =>
                {
                    // Only Mono's message box type is answered, and answered.Add makes sure each
                    // box is answered once.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && answered.Add(f)).ToList())
                    {
                        // Mono keeps the text of its message box in this field.
                        Messages.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box));
                        box.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.No;
                    }
                };
                driver.Tick += (s, e) =>
                {
                    // The driver waits until a window of type T is visible; until then each tick
                    // does nothing.
                    var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (form == null) { return; }
                    // Stopping the timer before drive runs means a message box shown during drive
                    // cannot lead to a second drive.
                    driver.Stop();
                    try { drive(form); }
                    catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                    form.Close();
                };
                boxes.Start();
                driver.Start();
                open();
            }
            // Thrown after the timers are disposed and open has returned, with its original stack
            // trace.
            error?.Throw();
        }

        /// <summary>
        /// Single throws unless exactly one control under c has the name.
        /// </summary>
        public static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();
        public static void Click(Control c, string name) => Find<Button>(c, name).PerformClick();
        public static void Type(Control c, string name, string text) => Find<TextBox>(c, name).Text = text;
    }

    /// <summary>Gives the file that the user would choose in the file dialogs.</summary>
    class FileChosen : DictionaryEditDialogFactory
    {
        public string File;
        /// <summary>
        /// Both dialogs return File without showing anything, so export and import use the same
        /// path.
        /// </summary>
        public override string OpenSaveFileDialog(string defFilename) => File;
        public override string OpenLoadFileDialog() => File;
    }

    [Collection("HitVoice")]
    public class DictionaryEditDialogTests
    {
        [Fact]
        public void WordFromTheTextIsRegisteredWithItsAccentAndReadThatWayAfterSaving()
        {
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                var ui = new Ui();
                // The editor is opened with 日立 as the word to register.
                ui.Run<DictionaryEditDialog>(() => new DictionaryEditDialogFactory().OpenEdit(hv.Dictionary, "日立"), d =>
                {
                    Assert.Equal("日立", Ui.Find<TextBox>(d, "textBoxWord").Text);
                    Ui.Type(d, "textBoxReading", "ヒタチ");
                    // A click on the mora タ puts the accent on it.
                    var ta = Ui.Find<HitachiIntonationControl>(d, "hitachiIntonationControl").Controls.OfType<IntonationControl>().Single(c => c.Value.ToString() == "タ");
                    // OnClick is protected, so it is called by reflection.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ta, new object[] { EventArgs.Empty });
                    // The accent mark ’ is placed after タ in the reading box.
                    Assert.Equal("ヒタ’チ", Ui.Find<TextBox>(d, "textBoxReading").Text);
                    // The reading's moras are rebuilt, and the old ones let go.
                    Assert.True(ta.IsDisposed);
                    Ui.Click(d, "buttonRegister");
                    Ui.Click(d, "buttonSave");
                });
                Assert.Empty(ui.Messages);
                // The saved entry keeps the accent mark, and the engine's symbol output for 日立
                // must show the reading in half-width kana with the accent.
                Assert.Equal("ヒタ’チ", hv.Dictionary.Get("日立").Reading);
                Assert.Contains("ﾋﾀ'ﾁ", hv.MakeSym("日立"));
            }
        }

        [Fact]
        public void EntryIsEditedAndDeletedAndAnotherWordIsOverwrittenOnlyWhenConfirmed()
        {
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                var dict = hv.Dictionary;
                // Two entries are saved before the editor opens, so 東京 already exists.
                dict.Register(new VoiceDictionaryEntry { Word = "日立", Reading = "ヒタチ" });
                dict.Register(new VoiceDictionaryEntry { Word = "東京", Reading = "トウキョウ" });
                dict.Save();
                // No to overwriting 日立 from 東京's row, Yes to saving on closing.
                var ui = new Ui(DialogResult.No, DialogResult.Yes);
                ui.Run<DictionaryEditDialog>(() => new DictionaryEditDialogFactory().OpenEdit(dict, dict.Get("日立")), d =>
                {
                    // The reading of the selected 日立 entry is changed and registered.
                    Ui.Type(d, "textBoxReading", "ニッリツ");
                    Ui.Click(d, "buttonRegister");
                    // SetEntry loads 東京's row; typing 日立 over its word then asks whether to
                    // overwrite the existing 日立.
                    d.SetEntry("東京", null);
                    Ui.Type(d, "textBoxWord", "日立");
                    Ui.Click(d, "buttonRegister");
                    // The first answer, No, leaves 日立 with the reading registered above.
                    Assert.Equal("ニッリツ", dict.Get("日立").Reading);
                    d.SetEntry("東京", null);
                    // 東京 is selected again and deleted; closing then asks to save, and the second
                    // answer, Yes, saves.
                    Ui.Click(d, "buttonDelete");
                });
                // One question for the overwrite and one for saving on closing.
                Assert.Equal(2, ui.Messages.Count);
                Assert.Equal(new[] { "日立" }, dict.GetWords());
                Assert.Equal("ニッリツ", dict.Get("日立").Reading);
                Assert.Contains("ﾆｯﾘﾂ", hv.MakeSym("日立"));
            }
        }

        [Fact]
        public void ExportedDictionaryImportsIntoAnEmptyOneAndAClashAsksWhichToKeep()
        {
            // A new file name under the temp path, used by both export and import.
            var files = new FileChosen { File = Path.Combine(Path.GetTempPath(), "jdx-dic-" + Guid.NewGuid().ToString("N") + ".txt") };
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                var dict = hv.Dictionary;
                dict.Register(new VoiceDictionaryEntry { Word = "日立", Reading = "ヒタ’チ" });
                dict.Register(new VoiceDictionaryEntry { Word = "東京", Reading = "トウキョウ" });
                dict.Save();
                new Ui().Run<DictionaryEditDialog>(() => files.OpenEdit(dict), d => Ui.Click(d, "buttonExport"));
                // ToList takes a copy of the words so entries can be removed while looping over
                // them.
                foreach (var w in dict.GetWords().ToList()) { dict.UnRegister(w); }
                dict.Save();
                Assert.Empty(dict);

                var ui = new Ui();
                // Importing into an empty dictionary has no clash, so no message box may appear.
                ui.Run<DictionaryEditDialog>(() => files.OpenEdit(dict), d => { Ui.Click(d, "buttonImport"); Ui.Click(d, "buttonSave"); });
                Assert.Empty(ui.Messages);
                Assert.Equal("ヒタ’チ", dict.Get("日立").Reading);
                Assert.Equal("トウキョウ", dict.Get("東京").Reading);

                // Only 日立 differs from the file: No keeps the registered reading, Yes takes the file's.
                dict.UnRegister("日立");
                dict.Register(new VoiceDictionaryEntry { Word = "日立", Reading = "ニッリツ" });
                ui = new Ui(DialogResult.No, DialogResult.Yes);
                // Each import asks once about 日立: the first answer, No, keeps ニッリツ; the second,
                // Yes, takes ヒタ’チ from the file.
                ui.Run<DictionaryEditDialog>(() => files.OpenEdit(dict), d =>
                {
                    Ui.Click(d, "buttonImport");
                    Assert.Equal("ニッリツ", dict.Get("日立").Reading);
                    Ui.Click(d, "buttonImport");
                    Assert.Equal("ヒタ’チ", dict.Get("日立").Reading);
                    Ui.Click(d, "buttonSave");
                });
                Assert.Equal(2, ui.Messages.Count);
                Assert.All(ui.Messages, m => Assert.Contains("日立", m));
            }
        }

        [Fact]
        public void EmptyWordOrReadingIsRefusedAndUnsavedWordsGoWhenNotSavedOnClosing()
        {
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                var dict = hv.Dictionary;
                var ui = new Ui();
                ui.Run<DictionaryEditDialog>(() => new DictionaryEditDialogFactory().OpenEdit(dict), d =>
                {
                    // With no word typed, registering must give the message asking for a word.
                    Ui.Type(d, "textBoxReading", "ヒタチ");
                    Ui.Click(d, "buttonRegister");
                    Ui.Type(d, "textBoxWord", "日立");
                    // A reading of a single space must count as empty and give the message asking
                    // for a reading.
                    Ui.Type(d, "textBoxReading", " ");
                    Ui.Click(d, "buttonRegister");
                    // The engine reads katakana only, so a reading in hiragana has nothing left.
                    Ui.Type(d, "textBoxReading", "ひたち");
                    Ui.Click(d, "buttonRegister");
                    // None of the three refused attempts may have changed the dictionary.
                    Assert.False(dict.IsDirty());
                    Ui.Type(d, "textBoxReading", "ヒタチ");
                    Ui.Click(d, "buttonRegister");
                    Assert.True(dict.Contains("日立"));
                });
                // Three refusals and the question on closing, which gets No because no answers
                // were queued.
                Assert.Equal(4, ui.Messages.Count);
                Assert.Contains("単語を入力", ui.Messages[0]);
                Assert.All(ui.Messages.Skip(1).Take(2), m => Assert.Contains("読みを入力", m));
                // Answering No on closing drops the unsaved 日立, and the dictionary is back to not
                // dirty.
                Assert.False(dict.Contains("日立"));
                Assert.False(dict.IsDirty());
            }
        }

        [Fact]
        public void HitachiDictionaryOverItsLimitIsNotSaved()
        {
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                var dict = hv.Dictionary;
                // Ten thousand entries, registered straight into the dictionary without saving.
                for (int i = 0; i < 10000; i++) { dict.Register(new VoiceDictionaryEntry { Word = "語" + i, Reading = "ゴ" }); }
                var ui = new Ui();
                ui.Run<DictionaryEditDialog>(() => new DictionaryEditDialogFactory().OpenEdit(dict), d => Ui.Click(d, "buttonSave"));
                // The message for the refused save names the count, 10000, in full-width
                // parentheses.
                Assert.Contains("（10000）", ui.Messages[0]);
                // Not saved on closing either: the engine's dictionary is still empty.
                Assert.Empty(dict);
            }
        }
    }

    [Collection("HitVoice")]
    public class HitachiSignDialogTests
    {
        /// <summary>
        /// The grid is bound to the dialog's own list of signs, so changing an item's Read flag
        /// changes what the dialog will save.
        /// </summary>
        static BindingList<SignItem> Signs(Form d) => (BindingList<SignItem>)Ui.Find<DataGridView>(d, "dataGridViewSigns").DataSource;

        static void Open(HitVoiceControl hv)
        {
            // The dialog is disposed once ShowDialog returns.
            using (var d = new HitachiSignDialog(hv)) { d.ShowDialog(); }
        }

        [Fact]
        public void UntickedSignsAreKeptAndSkippedInTheNextReading()
        {
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                // The reading of ■ before the change, to compare with later.
                var read = hv.MakeSym("■");
                // Yes answers the message that comes with saving.
                var ui = new Ui(DialogResult.Yes);
                ui.Run<HitachiSignDialog>(() => Open(hv), d =>
                {
                    Signs(d).Single(s => s.Kind == "■").Read = false;
                    d.buttonSave.PerformClick();
                });
                Assert.NotEmpty(ui.Messages);
                Assert.DoesNotContain("■", hv.GetReadSigns());
                // The engine's read signs and the value kept in its setting must match after
                // saving.
                Assert.Equal(hv.GetReadSigns(), hv.Setting.HitachiReadSign);
                Assert.NotEqual(read, hv.MakeSym("■"));

                // Closing with every sign unticked asks: No keeps the signs as they were, Yes keeps none.
                var kept = hv.GetReadSigns();
                ui = new Ui();
                // No answers are queued, so the question on closing gets No.
                ui.Run<HitachiSignDialog>(() => Open(hv), d => { foreach (var s in Signs(d)) { s.Read = false; } });
                Assert.NotEmpty(ui.Messages);
                Assert.Equal(kept, hv.GetReadSigns());
                ui = new Ui(DialogResult.Yes);
                // With Yes, the empty set of signs is kept, in the engine and in its setting.
                ui.Run<HitachiSignDialog>(() => Open(hv), d => { foreach (var s in Signs(d)) { s.Read = false; } });
                Assert.Single(ui.Messages);
                Assert.Equal("", hv.GetReadSigns());
                Assert.Equal("", hv.Setting.HitachiReadSign);
            }
        }
    }
}
