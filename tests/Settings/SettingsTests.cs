/*
 * Drives the settings tab of the real main window through its controls, and checks that each
 * change reaches the settings object, the next reading's engine and wave, the encoder, the
 * document views, or the settings file read at the next start. The constructor deletes the
 * settings file so each test begins from defaults. Start then builds a settings manager, the logic
 * and the main form, with the settings tab selected. Helpers select a page, set a control and pump
 * the message loop with Application.DoEvents so the change handlers have run before anything is
 * asserted. Modal cancels the modal windows that buttons open, so those calls return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydevex.Audio;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Reading;
using Cydevex.Voices;
using NAudio.Wave;
using Xunit;

namespace Cydevex.Tests.Settings
{
    /// <summary>
    /// The settings tab of the main window as the program builds it (MainForm over a JukeDoXLogic),
    /// each page worked through its controls; the settings file of the test home is put back after.
    /// </summary>
    [Collection("HitVoice")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor deletes the file, so this holds the file's
        /// bytes as they were before the test, or null when there was no file.
        /// </summary>
        readonly byte[] kept = File.Exists(SettingManager.SettingPath) ? File.ReadAllBytes(SettingManager.SettingPath) : null;
        JukeDoXLogic logic;
        Form form;
        Control panel;

        public SettingsTests()
        {
            // Removed so the new SettingManager starts from its defaults; Dispose puts the kept
            // bytes back.
            File.Delete(SettingManager.SettingPath);
            Start();
        }

        void Start()
        {
            var set = new SettingManager();
            logic = new JukeDoXLogic(set, new JukeDoXActivator(set.ActivateConfig));
            // MainForm is looked up by name in the assembly that holds SettingManager and built
            // with the logic as its only constructor argument.
            form = (Form)System.Activator.CreateInstance(typeof(SettingManager).Assembly.GetType("Cydevex.JukeDoX.MainForm"), logic);
            form.Show();
            // Single throws unless exactly one control in the whole form is called settingPanel.
            panel = form.Controls.Find("settingPanel", true).Single();
            var tabs = (TabControl)form.Controls["tabControl"];
            // This is the main window's tab control, found directly on the form; the Tabs property
            // below finds a different one of the same name inside the settings panel.
            tabs.SelectedTab = tabs.TabPages["tabPageSetting"];
            // Lets the tab change and its handlers run before a test touches the panel.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            logic.Dispose();
            if (kept != null)
                File.WriteAllBytes(SettingManager.SettingPath, kept);
            else
                File.Delete(SettingManager.SettingPath);
        }

        VoiceSetting Voice => logic.Setting.VoiceSetting;

        /// <summary>
        /// Searches recursively under the settings panel unless a container is given, and takes the
        /// first match, so a name used on two pages (numericUpDownVolume) needs the page passed as
        /// within.
        /// </summary>
        T Find<T>(string name, Control within = null) where T : Control => (T)(within ?? panel).Controls.Find(name, true).First();

        /// <summary>
        /// Found under panel, so this is the settings panel's own tab of pages, not the main
        /// window's tab control of the same name.
        /// </summary>
        TabControl Tabs => Find<TabControl>("tabControl");

        /// <summary>Shows the page and gives its control called name.</summary>
        T On<T>(string page, string name) where T : Control
        {
            // Selecting the page first and pumping messages lets that page's handlers run; the
            // search is then kept inside that page.
            Tabs.SelectedTab = Tabs.TabPages[page];
            Application.DoEvents();
            return Find<T>(name, Tabs.TabPages[page]);
        }

        void Set(Control c, object value)
        {
            switch (c)
            {
                // An int goes to a combo box as an index (1 picks the second item); any other
                // value is matched against SelectedValue, as with enums and voice names.
                case ComboBox b when value is int i: b.SelectedIndex = i; break;
                case ComboBox b: b.SelectedValue = value; break;
                case TrackBar t: t.Value = (int)value; break;
                // Convert.ToDecimal lets callers pass an int such as 3 or a double such as 2.3.
                case NumericUpDown n: n.Value = Convert.ToDecimal(value); break;
                // Any other control type is left unchanged, but the message loop is still pumped
                // below.
                case CheckBox x: x.Checked = (bool)value; break;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Reads a public property by reflection; GetProperty gives null for a missing name, so
        /// GetValue then throws a NullReferenceException.
        /// </summary>
        static object Prop(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

        /// <summary>The first piece of the text as the next reading reads it, and its wave.</summary>
        (VoiceEngine, byte[]) Read(string text)
        {
            // The splitter is given the current voice setting at call time, so the piece's engine
            // and wave follow the most recent control change.
            var piece = logic.Reader.Splitter.Split(text, Voice).First();
            return (piece.Engine, logic.Voices.GetWave(piece));
        }

        [Fact]
        public void EngineChoiceSwitchesPageDefaultEngineAndTheNextReadingsEngine()
        {
            var engine = Find<ComboBox>("comboBoxEngine");
            // GetItemText gives the text shown for each item: the Japanese and foreign-language
            // choices, in that order.
            Assert.Equal(new[] { "日本語", "外国語" }, engine.Items.Cast<object>().Select(engine.GetItemText));
            // Index 1 is the foreign-language choice, which must bring up the Windows voice page
            // and make MS the default engine.
            Set(engine, 1);
            Assert.Equal("tabPageWinVoice", Tabs.SelectedTab.Name);
            Assert.Equal(VoiceEngine.MS, Voice.DefaultEngine);
            var (e, wave) = Read("Good morning.");
            Assert.Equal(VoiceEngine.MS, e);
            // More than 1000 bytes means real audio was produced, not only a wave header.
            Assert.True(wave.Length > 1000);
            Set(engine, 0);
            Assert.Equal("tabPageJPN", Tabs.SelectedTab.Name);
            Assert.Equal(VoiceEngine.Hitachi, Read("おはよう。").Item1);
        }

        [Fact]
        public void EachHitachiValueAndEachWindowsVoiceValueChangesTheNextReading()
        {
            var kinds = On<ComboBox>("tabPageJPN", "comboBoxKind");
            // Each step names a control, a check on the voice setting, and a value to set; the
            // kind moves to the next index and wraps, so with three kinds and index 2 it goes to
            // (2+1)%3 = 0.
            var steps = new (string, Func<bool>, object)[]
            {
                ("comboBoxKind", () => Voice.HitachiKind == (int)kinds.SelectedValue, (kinds.SelectedIndex + 1) % kinds.Items.Count),
                ("trackBarSpeed", () => Voice.HitachiSpeed == 8, 8),
                ("trackBarPitch", () => Voice.HitachiPitch == 1, 1),
                ("trackBarInntonation", () => Voice.HitachiIntonation == 9, 9),
                ("trackBarVolume", () => Voice.HitachiVolume == 2, 2),
                ("numericUpDownFastMode", () => Voice.HitachiFast == 2.0, 2.0),
            };
            // Every change is compared with the wave of the step before it, so each setting on its
            // own must alter the audio.
            var wave = Read("こんにちは。").Item2;
            foreach (var (name, set, value) in steps)
            {
                Set(On<Control>("tabPageJPN", name), value);
                Assert.True(set(), name);
                var next = Read("こんにちは。").Item2;
                Assert.NotEqual(wave, next);
                wave = next;
            }

            // The foreign-language engine is chosen so the Windows voice page is the one in use.
            Set(Find<ComboBox>("comboBoxEngine"), 1);
            var voices = On<ComboBox>("tabPageWinVoice", "comboBoxVoice");
            // The voice list items are string tuples, and a voice name appears in their second
            // item.
            Assert.Contains("eSpeak English (America)", voices.Items.Cast<Tuple<string, string>>().Select(t => t.Item2));
            Set(voices, "eSpeak English (America)");
            Assert.Equal("eSpeak English (America)", Voice.MSVoice);
            wave = Read("Good morning.").Item2;
            // A second voice, a rate and a volume, each of which must change the wave again.
            foreach (var (name, value) in new (string, object)[] { ("comboBoxVoice", "eSpeak English (Great Britain)"), ("trackBarRate", 8), ("numericUpDownVolume", 30) })
            {
                Set(On<Control>("tabPageWinVoice", name), value);
                var next = Read("Good morning.").Item2;
                Assert.NotEqual(wave, next);
                wave = next;
            }
            Assert.Equal(("eSpeak English (Great Britain)", 8, 30), (Voice.MSVoice, Voice.MSRate, Voice.MSVolume));
        }

        [Fact]
        public void EachNumberBoxMovesItsSliderAndEachSliderItsNumberBox()
        {
            // Both pages have a numericUpDownVolume and a trackBarVolume; the page in each triple
            // says which pair is meant.
            var pairs = new[]
            {
                ("tabPageJPN", "numericUpDownSpeed", "trackBarSpeed"),
                ("tabPageJPN", "numericUpDownPitch", "trackBarPitch"),
                ("tabPageJPN", "numericUpDownIntonation", "trackBarInntonation"),
                ("tabPageJPN", "numericUpDownVolume", "trackBarVolume"),
                ("tabPageWinVoice", "numericUpDownRate", "trackBarRate"),
                ("tabPageWinVoice", "numericUpDownVolume", "trackBarVolume"),
            };
            foreach (var (page, box, bar) in pairs)
            {
                Set(On<NumericUpDown>(page, box), 3);
                // The control's name is put in the tuple so that a failing assert names the pair
                // that did not follow.
                Assert.Equal((bar, 3), (bar, On<TrackBar>(page, bar).Value));
                Set(On<TrackBar>(page, bar), 2);
                Assert.Equal((box, 2m), (box, On<NumericUpDown>(page, box).Value));
            }
            // Every box was left at 2 by its slider, so all six values in the settings must be 2.
            Assert.Equal((2, 2, 2, 2, 2, 2), (Voice.HitachiSpeed, Voice.HitachiPitch, Voice.HitachiIntonation, Voice.HitachiVolume, Voice.MSRate, Voice.MSVolume));
        }

        [Fact]
        public void LoadSaveReadingAndViewPagesChangeWhatTheyGovern()
        {
            // Load: 青空文庫 rubies are dropped from the next document opened.
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jdx-set-" + Guid.NewGuid().ToString("N"))).FullName, "a.txt");
            // The text carries a ruby in the 《》 notation after 漢字, which the Aozora option must
            // remove on loading.
            File.WriteAllText(path, "漢字《かんじ》を読む。");
            Set(On<CheckBox>("tabPageLoad", "checkBoxAozora"), true);
            // Opening happens after the option is set, so the document is read with it on.
            var doc = logic.Document.Open(new FileListItem(path)).Document;
            Assert.Equal("漢字を読む。", ((ITextBlock)doc.Chapters.First()).Texts.Text.Trim());

            // Save: the codec and bitrate of the next file encoded; per chapter and silence kept for the recording.
            Set(On<ComboBox>("tabPageSave", "comboBoxCodec"), Codec.MP3);
            Set(On<ComboBox>("tabPageSave", "comboBoxBitRate"), BitRate.BR64);
            Set(On<CheckBox>("tabPageSave", "checkBoxPerChapter"), true);
            Set(On<NumericUpDown>("tabPageSave", "numericUpDownChapterSilence"), 3);
            // Each control must reach the encoder's setting or the record setting; the silence box
            // value 3 is read back as the double 3.0.
            Assert.Equal((Codec.MP3, BitRate.BR64, true, 3.0), (logic.Encoder.Setting.Codec, logic.Encoder.Setting.Bitrate, logic.Setting.RecordSetting.RecordPerChapter, logic.Setting.RecordSetting.ChapterSilence));
            var mp3 = Path.ChangeExtension(path, ".mp3");
            // The wave of a Japanese reading is encoded to MP3 next to the text file, using the
            // settings just chosen.
            logic.Encoder.Save(new WaveFileReader(new MemoryStream(Read("こんにちは。").Item2)), mp3);
            using (var f = File.OpenRead(mp3))
                Assert.Equal(64000, Mp3Frame.LoadFromStream(f).BitRate);

            // Reading: the order the table view reads selected cells in.
            var table = Find<Control>("tableViewPanel", form);
            Set(On<ComboBox>("tabPageReading", "comboBoxTableReadmode"), XlsxReadmode.ColumnFirst);
            Assert.Equal(XlsxReadmode.ColumnFirst, logic.Setting.ReadingSetting.TableReadmode);
            // The view's ReadMode is read by reflection and must follow the setting straight away.
            Assert.Equal(XlsxReadmode.ColumnFirst, Prop(table, "ReadMode"));

            // View: zoom and images of the document view.
            var text = Find<Control>("textBlockViewPanel", form);
            Set(On<NumericUpDown>("tabPageView", "numericUpDownZoom"), 2);
            Set(On<CheckBox>("tabPageView", "checkBoxShowImage"), true);
            Assert.Equal(2f, logic.Setting.ViewSetting.ZoomRatio);
            // The zoom of 2 must reach the text view's ZoomFactor as well as the saved setting.
            Assert.Equal(2f, Prop(text, "ZoomFactor"));
            Assert.True((bool)Prop(text, "ShowImage"));
            // A step finer than the zoom menu's 0.5 is kept and shown too.
            Set(On<NumericUpDown>("tabPageView", "numericUpDownZoom"), 2.3);
            Assert.Equal(2.3f, logic.Setting.ViewSetting.ZoomRatio);
            Assert.Equal(2.3f, Prop(text, "ZoomFactor"));
        }

        [Fact]
        public void ResetOfEachPagePutsThatPageBackToItsDefaults()
        {
            var set = logic.Setting;
            // Per page: how to change its settings directly in the settings object, the test for
            // their defaults, and a control with the value it must show after reset.
            var pages = new (string page, Action change, Func<bool> isDefault, string control, object shown)[]
            {
                ("tabPageJPN", () => { Voice.HitachiSpeed = 9; Voice.HitachiFast = 2.5; }, () => Voice.HitachiSpeed == 4 && Voice.HitachiFast == 1.0, "trackBarSpeed", 4),
                ("tabPageWinVoice", () => { Voice.MSRate = 5; Voice.MSVoice = "eSpeak English (America)"; }, () => Voice.MSRate == 0 && Voice.MSVoice == logic.Voices.MS.GetVoices().First().Name, "numericUpDownRate", 0m),
                ("tabPageLoad", () => set.ReaderSetting.DocxHeaddingDepth = 2, () => set.ReaderSetting.DocxHeaddingDepth == 4, "numericUpDownHeadding", 4m),
                ("tabPageSave", () => { set.EncoderSetting.Codec = Codec.MP3; set.RecordSetting.ChapterSilence = 4; }, () => set.EncoderSetting.Codec == Codec.WAV && set.RecordSetting.ChapterSilence == 1.0, "comboBoxCodec", Codec.WAV),
                ("tabPageReading", () => set.ReadingSetting.TableReadmode = XlsxReadmode.ColumnFirst, () => set.ReadingSetting.TableReadmode == XlsxReadmode.RowFirst, "comboBoxTableReadmode", XlsxReadmode.RowFirst),
                ("tabPageView", () => { set.ViewSetting.ZoomRatio = 3; set.ViewSetting.ShowImage = true; set.ViewSetting.TextFont = new System.Drawing.Font("Serif", 14f); }, () => set.ViewSetting.ZoomRatio == 1f && !set.ViewSetting.ShowImage && set.ViewSetting.TextFont == null, "numericUpDownZoom", 1m),
            };
            foreach (var p in pages)
            {
                // The control is looked up before the reset so that the same instance is checked
                // afterwards.
                var control = On<Control>(p.page, p.control);
                // Settings are changed on the object, not through controls, so the reset must also
                // refresh the controls.
                p.change();
                // A pitch of 7 is set each round; only the Japanese page's reset may put it back
                // to 5, which shows that the other pages' resets leave it alone.
                Voice.HitachiPitch = 7;
                // A right click on the page's panel, as Windows and Mono send it.
                var inner = Tabs.TabPages[p.page].Controls[0];
                // WM_CONTEXTMENU with an lParam of -1, the value Windows uses for a menu requested
                // from the keyboard, sent to the page's first control.
                var click = Message.Create(inner.Handle, 0x7B /* WM_CONTEXTMENU */, inner.Handle, (IntPtr)(-1));
                // Control.WndProc is protected, so it is called by reflection to handle the
                // message as if it had come from the window system.
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inner, new object[] { click });
                var menu = Tabs.TabPages[p.page].ContextMenuStrip;
                Assert.True(menu.Visible);
                // The menu must hold exactly one item, the one that resets this page's settings.
                var item = menu.Items.Cast<ToolStripItem>().Single();
                Assert.Equal("このページの設定を初期化する", item.Text);
                item.PerformClick();
                menu.Close();
                Application.DoEvents();
                Assert.True(p.isDefault(), p.page);
                // Combo boxes are checked through SelectedValue and the others through Value, so
                // the expected value is typed to match: 0m and 1m for number boxes, 4 for the
                // slider, an enum for combo boxes.
                Assert.Equal(p.shown, Prop(control, control is ComboBox ? "SelectedValue" : "Value"));
                Assert.Equal(p.page == "tabPageJPN" ? 5 : 7, Voice.HitachiPitch);
            }
        }

        [Fact]
        public void SettingsMadeOnThePagesAreThereAtTheNextStart()
        {
            Set(Find<ComboBox>("comboBoxEngine"), 1);
            Set(On<NumericUpDown>("tabPageWinVoice", "numericUpDownVolume"), 40);
            Set(On<TrackBar>("tabPageJPN", "trackBarPitch"), 2);
            Set(On<ComboBox>("tabPageSave", "comboBoxCodec"), Codec.MP3);
            Set(On<ComboBox>("tabPageReading", "comboBoxTableReadmode"), XlsxReadmode.ColumnFirst);
            // Closing the form and disposing the logic must leave the changes in the settings
            // file, as Start then builds everything anew from it.
            form.Close();
            logic.Dispose();

            // Start replaces logic and form, so Dispose later disposes these new ones.
            Start();
            Assert.Equal((VoiceEngine.MS, 40, 2), (Voice.DefaultEngine, Voice.MSVolume, Voice.HitachiPitch));
            // The combo box must show the foreign-language item again after the restart.
            Assert.Equal("外国語", Find<ComboBox>("comboBoxEngine").Text);
            Assert.Equal(40m, On<NumericUpDown>("tabPageWinVoice", "numericUpDownVolume").Value);
            Assert.Equal(2, On<TrackBar>("tabPageJPN", "trackBarPitch").Value);
            Assert.Equal(Codec.MP3, On<ComboBox>("tabPageSave", "comboBoxCodec").SelectedValue);
            Assert.Equal(XlsxReadmode.ColumnFirst, On<ComboBox>("tabPageReading", "comboBoxTableReadmode").SelectedValue);
        }

        /// <summary>
        /// Runs open; each modal window it shows is noted (its type and title, the word asked
        /// for, or a message box's text) and cancelled.
        /// </summary>
        static List<string> Modal(Action open)
        {
            // The timer ticks on the UI thread while open is running a modal loop, so the windows
            // are found and closed from inside that loop.
            var seen = new List<string>();
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // answered.Add is false for a form already handled, so each modal window is
                    // noted and cancelled once only.
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && answered.Add(f)).ToList())
                    {
                        // Only message boxes have this field; for any other form it gives null and
                        // the window title is used.
                        var message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
                        // Gives entries like the dialog type, its title and the word from
                        // textBoxWord; Trim removes the trailing space when there is no such box.
                        seen.Add($"{f.GetType().Name}: {message ?? f.Text} {f.Controls.Find("textBoxWord", true).FirstOrDefault()?.Text}".Trim());
                        // Setting DialogResult on a modal form ends its loop, so open can return.
                        f.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                open();
            }
            return seen;
        }

        [Fact]
        public void EachDialogButtonOfTheSettingsTabOpensItsDialog()
        {
            // Single requires each button to open exactly one modal window.
            string Click(string page, string button) => Modal(() => On<Button>(page, button).PerformClick()).Single();
            // The editor's title must name the dictionary of the Hitachi engine.
            Assert.Equal("DictionaryEditDialog: ユーザー辞書 - " + logic.Voices.Hitachi.Dictionary.DisplayName, Click("tabPageJPN", "jdButtonHitachiDic"));
            Assert.Equal("DictionaryEditDialog: ユーザー辞書 - " + logic.Voices.MS.Dictionary.DisplayName, Click("tabPageWinVoice", "buttonDictionary"));
            Assert.StartsWith("HitachiSignDialog", Click("tabPageJPN", "jdButtonSign"));
            // The WPF windows (Cydevex.Voices.Hitachi.GUI's symbol dictionary, Cydevex.Voices.Nuance.GUI's Nuance dictionaries) cannot open under Mono.
            Assert.Contains("WPF", Click("tabPageJPN", "jdButtonExpert"));
            Assert.Contains("WPF", Click("tabPageNuance", "buttonDictionary"));
            // The main window must still be showing after every dialog has been cancelled.
            Assert.True(form.Visible);
        }

        [Fact]
        public void RegisteringAWordOpensTheEditorOnTheDictionaryOfItsEngine()
        {
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jdx-set-" + Guid.NewGuid().ToString("N"))).FullName, "w.txt");
            // The text after the foreign-language tag is read by the other engine, so the two
            // words belong to different dictionaries.
            File.WriteAllText(path, "漢字を読む。<外国語>Hello world.");
            var block = (ITextBlock)logic.Document.Open(new FileListItem(path)).Document.Chapters.First();
            string Register(string word)
            {
                // The selection covers the word where it first occurs in the block's text.
                var selection = new TextSelection(block, block.Texts, block.Texts.Text.IndexOf(word), word.Length);
                // The event arguments type is looked up by name in the program's assembly and
                // built over the selection.
                var args = System.Activator.CreateInstance(typeof(SettingManager).Assembly.GetType("Cydevex.JukeDoX.TextSelectionEventArgs"), selection);
                var view = Find<Control>("documentViewPanel", form);
                // The document view's private handler for registering a word is called by
                // reflection with the view as the sender.
                var raise = view.GetType().GetMethod("textBlockViewPanel_RegisterDictionary", BindingFlags.NonPublic | BindingFlags.Instance);
                return Modal(() => raise.Invoke(view, new[] { view, args })).Single();
            }
            // 漢字 belongs to the Hitachi dictionary and world to the MS one; each editor title ends
            // with the word that was asked for.
            Assert.Equal("DictionaryEditDialog: ユーザー辞書 - " + logic.Voices.Hitachi.Dictionary.DisplayName + " 漢字", Register("漢字"));
            Assert.Equal("DictionaryEditDialog: ユーザー辞書 - " + logic.Voices.MS.Dictionary.DisplayName + " world", Register("world"));
        }
    }
}
