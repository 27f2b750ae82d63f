/*
 * Drives the Nuance dictionary manager's view models directly, each test in its own temporary
 * folder. A World builds the settings, the voices, a manager whose importer and exporter both
 * point at one export.txt, and an import filter that hands its view model to a per-test callback.
 * Every view model reads the manager, player and voices through the same Service object, so its
 * fields are filled before any view model is made. The tests register entries as the dialogs
 * would, then save, reload the files, export and import, and check notations, backups, files and
 * messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.Voices;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Nuance.GUI.Dialog;
using Cydevex.Voices.Nuance.GUI.Messaging;
using Cydevex.Voices.Nuance.GUI.Model;
using Cydevex.Voices.Nuance.GUI.ViewModel;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Nuance.UserDictionary;
using Cydevex.Voices.Phonetic;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Cydevex.Tests.Nuance
{
    /// <summary>
    /// The Nuance dictionary manager (Cydevex.Voices.Nuance.GUI) as its window drives it, without the window: WPF does not
    /// run here, so the dialogs' Save (it asks with a MessageBox) and the pinyin dialog's view model
    /// (WPF font fields) are left out; entries are added as their Save adds them. The voices are the
    /// System.Speech stand-in's (stubs/System.Speech.Standin.voices: ja-JP, en-US, zh-CN).
    /// </summary>
    [Collection("HitVoice")]
    public class NuanceTests
    {
        /// <summary>
        /// One factory for all tests; it builds orthographic, L&amp;H+ and pinyin entries, and
        /// equal calls give entries that Contains treats as the same.
        /// </summary>
        static readonly NuanceEntryFactory make = new NuanceEntryFactory();

        /// <summary>
        /// Only returns whatever its fields hold, so a view model built before the fields are set
        /// would get nulls.
        /// </summary>
        class Service : INuanceService
        {
            public NuanceDictionaryManager Man;
            public TestPlay Play;
            public NuanceSAPIVoices Voices;
            public NuanceDictionaryManager GetDictionaries() => Man;
            public TestPlay GetTestPlay() => Play;
            public NuanceSAPIVoices GetVoice() => Voices;
        }

        /// <summary>What ImportFilter does with its window: Reset, the user's choice, then Result.</summary>
        class Review : IImportFilter
        {
            public ImportFilterViewModel Vm;
            public Action<ImportFilterViewModel> User;
            public IEnumerable<VoiceDictionaryEntry> Filter(IEnumerable<VoiceDictionaryEntry> es)
            {
                // Reset loads the incoming entries beside the dictionary's own, so the callback
                // sees old and new readings for each word.
                Vm.Reset(es);
                User(Vm);
                // Result is read after the callback returns; if the callback pressed neither
                // Continue nor Cancel, the import test expects nothing to be added.
                return Vm.Result;
            }
        }

        /// <summary>The manager over the installed Nuance voices, export and import through one file.</summary>
        class World
        {
            /// <summary>
            /// A fresh folder per World keeps the dictionaries and backups of tests in this
            /// collection apart; nothing here deletes it.
            /// </summary>
            public readonly string Dir = Path.Combine(Path.GetTempPath(), "jdx-nuance-" + Guid.NewGuid().ToString("N"));
            public readonly NuanceSetting Set;
            public readonly Service Svc = new Service();
            public readonly Review Review = new Review();
            public readonly NuanceDictionaryViewModel Vm;

            public World(HitVoiceControl hv = null)
            {
                Set = Setting(Dir);
                // The voices are built from Set and give the dictionaries the manager wraps, one
                // per installed Nuance language.
                Svc.Voices = new NuanceSAPIVoices(Set);
                Svc.Play = new TestPlay(Set);
                var file = Path.Combine(Dir, "export.txt");
                // Both delegates return the same path, so an Export writes exactly the file the
                // next Import reads.
                Svc.Man = new NuanceDictionaryManager(Svc.Voices.GetDictionaries(), Set,
                    new DictionaryFileImporter(() => file), new DictionaryFileExporter(d => file), Review);
                // Created after Svc.Man is set, because the filter's view model reaches the
                // dictionaries through Svc.
                Review.Vm = new ImportFilterViewModel(Svc);
                Vm = new NuanceDictionaryViewModel(new HitvoiceService(hv), Svc);
            }

            /// <summary>
            /// Single throws on none or several, so these also check that exactly one Japanese and
            /// one Mandarin dictionary exist.
            /// </summary>
            public NuanceDictionary Japanese => Svc.Man.Dictionaries.Single(d => d.LanguageCode.Code == "JPJ");
            public NuanceDictionary Chinese => Svc.Man.Dictionaries.Single(d => d.LanguageCode.Code == "MNC");
        }

        /// <summary>
        /// Keeps dictionary files and their backups in separate subfolders of the test folder, so
        /// the backup test can list backups alone.
        /// </summary>
        static NuanceSetting Setting(string dir) => new NuanceSetting
        {
            NuanceDictionaryFolder = Path.Combine(dir, "dic"),
            NuanceDictBackupFolder = Path.Combine(dir, "backup"),
        };

        static VoiceSetting HitachiSetting(string dir) => new VoiceSetting
        {
            HitachiSymPath = Path.Combine(dir, "sym.txt"),
            HitachiDictBackupFolder = Path.Combine(dir, "hbackup"),
        };

        /// <summary>
        /// Runs Loaded as the window would on opening, before any test types into the dialog; hv
        /// may be null when no Hitachi conversion is used.
        /// </summary>
        static PhoneticDialogViewModel Phonetic(World w, HitVoiceControl hv = null)
        {
            var p = new PhoneticDialogViewModel(new HitvoiceService(hv), w.Svc);
            p.Loaded.Execute(null);
            return p;
        }

        [Fact]
        public void TheProgramsJoinOpensTheManagerWithADictionaryPerNuanceLanguage()
        {
            // A separate folder instead of a World, because the locator builds its own manager
            // from this setting.
            var dir = Path.Combine(Path.GetTempPath(), "jdx-nuance-" + Guid.NewGuid().ToString("N"));
            var set = Setting(dir);
            Assert.True(new NuanceSAPIVoices(set).IsNuanceSupported());
            using (var hv = new HitVoiceControl(HitachiSetting(dir)))
            {
                // Init registers the program's services in the shared SimpleIoc container; the
                // finally below undoes the one registration that would open windows.
                ViewModelLocator.Init(hv, set, new DictionaryFileImporter(() => null), new DictionaryFileExporter(d => null));
                try
                {
                    var vm = new ViewModelLocator().NuanceDictionaryViewModel;
                    // The order follows the installed voices: ja-JP, en-US, zh-CN.
                    Assert.Equal(new[] { "JPJ", "ENU", "MNC" }, vm.DictMan.Dictionaries.Select(d => d.LanguageCode.Code));
                    // Item2 of each tuple is the notation; before a Mandarin dictionary is chosen
                    // only these two are offered.
                    Assert.Equal("Orthographic,LHp", string.Join(",", vm.EntryNotations.Select(t => t.Item2)));
                    Assert.Equal(EntryNotation.Orthographic, vm.EntryNotation);

                    // Pinyin is offered for Mandarin only; a pinyin choice becomes L&H+ elsewhere.
                    vm.DictMan.Dictionary = vm.DictMan.Dictionaries[2];
                    Assert.Contains(vm.EntryNotations, t => t.Item2 == EntryNotation.Pinyin);
                    // Pinyin is chosen while Mandarin is selected; switching to Japanese then
                    // drops it from the list and moves the choice to LHp, not Orthographic.
                    vm.EntryNotation = EntryNotation.Pinyin;
                    vm.DictMan.Dictionary = vm.DictMan.Dictionaries[0];
                    Assert.DoesNotContain(vm.EntryNotations, t => t.Item2 == EntryNotation.Pinyin);
                    Assert.Equal(EntryNotation.LHp, vm.EntryNotation);
                }
                finally
                {
                    // The locator's DialogManager opens WPF dialogs on Add and Edit: not here.
                    Messenger.Default.Unregister(SimpleIoc.Default.GetInstance<DialogManager>());
                }
            }
        }

        [Fact]
        public void EntriesOfEachNotationAreSavedWithABackupOfTheVersionBefore()
        {
            var w = new World();
            var o = new OrthographicDialogViewModel(w.Svc);
            o.Loaded.Execute(null);
            o.Key = "DLL";
            o.Value = "ディーエルエル";
            // Registered directly with the dialog's Key and Value, since the dialog's own Save
            // asks through a MessageBox.
            w.Japanese.Register(make.CreateOrthographic(o.Key, o.Value));

            // The keyboards write at the caret and replace the selection.
            var p = Phonetic(w);
            p.Key = "gion";
            // Each input inserts its symbol at the caret and moves the caret past it; the four
            // together build gi.oN.
            p.JpnInput.Execute(JapanesePhoneticNotation.PlaneA1[0][1]);
            p.EngInput.Execute(EngrishPhoneticNotation.Suprasegmentals[2]);
            p.JpnInput.Execute(JapanesePhoneticNotation.PlaneS1[0][4]);
            p.JpnInput.Execute(JapanesePhoneticNotation.PlaneS2[5][0]);
            Assert.Equal("gi.oN", p.Value);
            // Selecting index 3, length 1, covers the o of gi.oN; the two-character diphthong
            // replaces it, giving gi.oUN, and the caret ends after it at 3 + 2 = 5.
            p.SelectionStart = 3;
            p.SelectionLength = 1;
            p.EngInput.Execute(EngrishPhoneticNotation.Diphthongs[4]);
            Assert.Equal("gi.oUN", p.Value);
            Assert.Equal(5, p.SelectionStart);
            w.Japanese.Register(make.CreateLHp(p.Key, p.Value));
            w.Chinese.Register(make.CreatePinyin("你好", "ni3 hao3"));

            Assert.True(w.Vm.DictMan.IsDirty());
            // Save on the view model writes only the selected dictionary: Japanese turns clean
            // while Chinese stays dirty until SaveAll.
            w.Vm.Save.Execute(null);
            Assert.False(w.Japanese.IsDirty());
            Assert.True(w.Chinese.IsDirty());
            w.Svc.Man.SaveAll();
            Assert.False(w.Svc.Man.IsDirty());

            // A new voices object reads the files again, so these checks see what reached disk,
            // not the in-memory dictionaries.
            var again = new NuanceSAPIVoices(w.Set).GetDictionaries().ToList();
            var ja = again.Single(d => d.LanguageCode.Code == "JPJ");
            Assert.Equal(new[] { "DLL", "gion" }, ja.Select(e => e.Word));
            Assert.True(ja.Contains(make.CreateLHp("gion", "gi.oUN")));
            // The notation survives the file round trip, so DLL comes back orthographic rather
            // than L&H+.
            Assert.Equal(EntryNotation.Orthographic, ja.Get("DLL").GetEntryNotation());
            Assert.True(again.Single(d => d.LanguageCode.Code == "MNC").Contains(make.CreatePinyin("你好", "ni3 hao3")));

            // The backup holds the file as it was before the save, never the new version.
            w.Japanese.UnRegister("gion");
            w.Japanese.Register(make.CreateLHp("gion", "gi.oN"));
            w.Vm.Save.Execute(null);
            // Only the Japanese backups; the second save must have copied the file that still held
            // gi.oUN.
            var backups = Directory.GetFiles(w.Set.NuanceDictBackupFolder, "JPJ_*.txt").Select(File.ReadAllText).ToList();
            Assert.Contains(backups, b => b.Contains("gi.oUN"));
            Assert.DoesNotContain(backups, b => b.Contains("gi.oN\n"));
            // Each saved line holds the notation, the word and the reading, separated by tabs.
            Assert.Contains("LHp\tgion\tgi.oN", File.ReadAllText(w.Japanese.Path));
        }

        [Fact]
        public void EditOpensTheSelectedEntrysNotationAndFillsTheDialogDeleteRemovesIt()
        {
            var w = new World();
            var gion = make.CreateLHp("gion", "gi.oN");
            w.Japanese.Register(gion);
            w.Japanese.Register(make.CreateOrthographic("DLL", "ディーエルエル"));
            var sent = new List<EntryNotation>();
            // Collects the notation carried by each edit or add message in the order sent; the
            // finally unregisters this so later tests' messages are not caught.
            Messenger.Default.Register<EditEntryMessage>(this, m => sent.Add(m.EntryNotation));
            Messenger.Default.Register<AddEntryMessage>(this, m => sent.Add(m.EntryNotation));
            try
            {
                w.Vm.Edit.Execute(null);
                w.Vm.DictMan.SelectedEntry = gion;
                w.Vm.Edit.Execute(null);
                w.Vm.EntryNotation = EntryNotation.LHp;
                w.Vm.Add.Execute(null);
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }
            Assert.Equal("Orthographic,LHp,LHp", string.Join(",", sent));

            // With Edit set, Loaded fills Key and Value from the entry still selected in the
            // manager, gion.
            var p = new PhoneticDialogViewModel(new HitvoiceService(null), w.Svc) { Edit = true };
            p.Loaded.Execute(null);
            Assert.Equal("gion", p.Key);
            Assert.Equal("gi.oN", p.Value);

            // Delete removes only the selected entry; with nothing selected the second Delete
            // leaves DLL in place.
            w.Vm.Delete.Execute(null);
            Assert.False(w.Japanese.Contains("gion"));
            Assert.True(w.Japanese.Contains("DLL"));
            w.Vm.DictMan.SelectedEntry = null;
            w.Vm.Delete.Execute(null);
            Assert.True(w.Japanese.Contains("DLL"));
        }

        [Fact]
        public void TestPlaySaysEachNotationWithANuanceVoice()
        {
            var w = new World();
            // TestPlay reads voice, rate and volume from the shared setting when it speaks.
            w.Set.NuanceVoice = "Nuance Japanese";
            w.Set.NuanceRate = 5;
            w.Set.NuanceVolume = 50;
            w.Vm.DictMan.SelectedEntry = make.CreateOrthographic("DLL", "ディーエルエル");
            // This test has no assertions: it passes if each notation is spoken without throwing.
            w.Vm.TestPlay.Execute(null);

            var p = Phonetic(w);
            p.Key = "gion";
            p.Value = "gi.'1o.N";
            p.TestPlay.Execute(null);

            // Pinyin goes to the Mandarin voice, whichever voice the setting names.
            w.Svc.Play.Speak(make.CreatePinyin("你好", "ni3 hao3"));
            // A voice name that is not installed; speaking an L&H+ entry afterwards must still
            // complete.
            w.Set.NuanceVoice = "not installed";
            w.Svc.Play.Speak(make.CreateLHp("gion", "gi.oN"));
        }

        [Fact]
        public void ImportReviewsConflictsKeepingOldOrTakingNewAndCancelOrCloseImportsNothing()
        {
            var w = new World();
            w.Japanese.Register(make.CreateOrthographic("DLL", "ディーエルエル"));
            w.Japanese.Register(make.CreateLHp("gion", "gi.oN"));
            // The export file gets one line per entry, two here.
            w.Vm.Export.Execute(null);
            Assert.Equal(2, File.ReadAllLines(Path.Combine(w.Dir, "export.txt")).Length);

            // DLL's reading changes and gion goes away, so the import meets one conflict and one
            // entry with no old version.
            w.Japanese.UnRegister("DLL");
            w.Japanese.Register(make.CreateOrthographic("DLL", "ダイナミックリンクライブラリ"));
            w.Japanese.UnRegister("gion");

            // DLL is marked as conflicting and set to take the new reading by default; clearing
            // that keeps the newer dictionary reading, while gion is still added with its LHp
            // notation.
            w.Review.User = vm =>
            {
                var dll = vm.Entries.Single(e => e.WordNew == "DLL");
                Assert.True(dll.HasOldEntry && dll.HasDiff && dll.OverWriteByNew);
                Assert.Equal("ダイナミックリンクライブラリ", dll.ReadingOld);
                Assert.False(vm.Entries.Single(e => e.WordNew == "gion").HasOldEntry);
                dll.OverWriteByNew = false;
                vm.Continue.Execute(null);
            };
            w.Vm.Import.Execute(null);
            Assert.Equal("ダイナミックリンクライブラリ", w.Japanese.Get("DLL").Reading);
            Assert.Equal("gi.oN", w.Japanese.Get("gion").Reading);
            Assert.Equal(EntryNotation.LHp, w.Japanese.Get("gion").GetEntryNotation());

            // Pressing Continue with the defaults takes the exported reading over the
            // dictionary's.
            w.Review.User = vm => vm.Continue.Execute(null);
            w.Vm.Import.Execute(null);
            Assert.Equal("ディーエルエル", w.Japanese.Get("DLL").Reading);

            // A window closed without either button, and Cancel, leave the dictionary as it is.
            w.Japanese.UnRegister("gion");
            // The callback presses nothing, like closing the window.
            w.Review.User = vm => { };
            w.Vm.Import.Execute(null);
            Assert.False(w.Japanese.Contains("gion"));
            w.Review.User = vm => vm.Cancel.Execute(null);
            w.Vm.Import.Execute(null);
            Assert.False(w.Japanese.Contains("gion"));
        }

        [Fact]
        public void WithoutNuanceVoicesTheManagerOpensEmptyAndDoesNothing()
        {
            var svc = new Service { Play = new TestPlay(null) };
            // No dictionaries and null importer, exporter and filter: every command below must
            // return without touching them.
            svc.Man = new NuanceDictionaryManager(new NuanceDictionary[0], Setting(Path.GetTempPath()), null, null, null);
            var vm = new NuanceDictionaryViewModel(new HitvoiceService(null), svc);
            // With no dictionary selected there is no notation list, yet the notation defaults to
            // Orthographic.
            Assert.Null(vm.EntryNotations);
            Assert.Equal(EntryNotation.Orthographic, vm.EntryNotation);
            vm.Save.Execute(null);
            vm.Export.Execute(null);
            vm.Import.Execute(null);
            vm.Delete.Execute(null);
            Assert.False(vm.DictMan.IsDirty());
        }

        [Fact]
        public void AJapaneseWordBecomesLHpThroughTheHitachiSymbols()
        {
            var w = new World();
            // The Hitachi control built on the World's folder gives the kana-to-symbol step that
            // HitachiInput turns into L&H+.
            using (var hv = new HitVoiceControl(HitachiSetting(w.Dir)))
            {
                var p = Phonetic(w, hv);
                p.HitachiText = "がっこう";
                p.HitachiInput.Execute(null);
                // がっこう gives ga.Q.'1ko.M: the small っ becomes Q and the long う becomes M.
                Assert.Equal("ga.Q.'1ko.M", p.Value);

                // Long vowels, contracted morae, the moraic n, and a space between words.
                p.Value = "";
                p.SelectionStart = 0;
                p.HitachiText = "コーヒー、しゃしん";
                p.HitachiInput.Execute(null);
                // The 、 between the two words becomes a single space in the L&H+ text.
                Assert.Equal("ko:.Ci: Sa.'1Si.N", p.Value);
            }
        }
    }
}
