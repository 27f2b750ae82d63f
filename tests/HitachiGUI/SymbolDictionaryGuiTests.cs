/*
 * Drives the symbol dictionary's manager and edit view models the way a user would, without a
 * window. UserDialogs answers the file dialogs with a fixed path and runs a scripted Edit action
 * where the edit window would open. One ManagerFixture per class makes a single engine and
 * view-model locator, so all facts share one manager view model, dictionary and symbol file, and
 * can see entries that earlier facts left. Facts seed words, execute the view model's commands,
 * and check the dictionary, the dirty flag and the files on disk.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.Voices;
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Hitachi.Expert;
using Cydevex.Voices.Hitachi.GUI.Model;
using Cydevex.Voices.Hitachi.GUI.ViewModel;
using Xunit;

namespace Cydevex.Tests.HitachiGUI
{
    /// <summary>
    /// The user at the manager's dialogs: the file dialogs answer Path; the edit window is Edit,
    /// run on the view model that OpenEdit set up. As the window, CloseView closes and closing
    /// runs OnClose. (WPF can't open here; MessageBox can't load either, so no test reaches a
    /// question.)
    /// </summary>
    public class UserDialogs : SymbolDialogFactory
    {
        /// <summary>
        /// Returned by both file dialogs; null acts as a cancelled dialog.
        /// </summary>
        public string Path;
        /// <summary>
        /// Set by each fact before it runs Add or Edit.
        /// </summary>
        public Action<EditViewModel> Edit;
        public override string OpenSave() { return Path; }
        public override string OpenLoad() { return Path; }
        protected override void ShowEdit(EditViewModel vm)
        {
            // CloseView is wired to OnClose, so closing from the view model runs the same close
            // handling the window would.
            vm.CloseView = () => vm.OnClose.Execute(null);
            // Edit must be set before a command opens the window, or invoking it throws
            // NullReferenceException.
            Edit(vm);
        }
    }

    /// <summary>One engine and one locator for the class: SimpleIoc keeps the view models it made first.</summary>
    public class ManagerFixture : IDisposable
    {
        public readonly VoiceSetting Setting = new VoiceSetting();
        public readonly HitVoiceControl Hv;
        public readonly UserDialogs User = new UserDialogs();
        public readonly ManagerViewModel Vm;

        public ManagerFixture()
        {
            // Each fixture gets its own folder for the symbol file and backups.
            var dir = Path.Combine(Path.GetTempPath(), "jdx-symgui-" + Guid.NewGuid().ToString("N"));
            Setting.HitachiSymPath = Path.Combine(dir, "sym.txt");
            Setting.HitachiDictBackupFolder = Path.Combine(dir, "backup");
            // Only the symbol file and backup folder are moved; the engine keeps the data paths of
            // a default setting.
            Hv = new HitVoiceControl(Setting);
            // Hands the locator this fixture's dictionary, engine and dialogs before any view
            // model is asked for.
            ViewModelLocator.Init(Hv.SymDict, Hv, User);
            Vm = new ViewModelLocator().Manager;
            // Made now, while the container holds this engine (Cydevex.Voices.Nuance.GUI's locator registers one too).
            Assert.NotNull(new ViewModelLocator().Edit);
        }

        /// <summary>
        /// Only the engine is disposed; the temporary folder stays.
        /// </summary>
        public void Dispose() { Hv.Dispose(); }
    }

    [Collection("HitVoice")]
    public class SymbolDictionaryGuiTests : IClassFixture<ManagerFixture>
    {
        readonly ManagerFixture f;
        /// <summary>
        /// Reads the manager through the view model, so facts act on the same manager that its
        /// commands use.
        /// </summary>
        SymDictionaryManager Dict { get { return f.Vm.Manager; } }

        public SymbolDictionaryGuiTests(ManagerFixture f) { this.f = f; }

        /// <summary>
        /// Takes word and symbol pairs, so i steps by 2: ("日立", "ﾋﾀ'ﾁ.") registers one entry. The
        /// answer true overwrites any entry left by an earlier fact.
        /// </summary>
        void Seed(params string[] wordSym)
        {
            for (int i = 0; i < wordSym.Length; i += 2)
                Dict.TryRegister(new SymEntry { Word = wordSym[i], Sym = wordSym[i + 1] }, () => true);
        }

        [Fact]
        public void AddRegistersSymbolsMadeFromTheWordWithTheAccentSetAndAgainOnTheNextAdd()
        {
            var made = f.Hv.MakeSym("あさがお");
            f.User.Edit = vm =>
            {
                // EdittingExists is false when the window opens for a new entry.
                Assert.False(vm.EdittingExists);
                // Text too long for the engine gives no symbols, not an exception.
                vm.OriginalString = new string('漢', 600);
                vm.Start.Execute(null);
                Assert.Empty(vm.PhoneticSymbolString);

                vm.OriginalString = "あさがお";
                vm.Start.Execute(null);
                Assert.Equal(made, vm.PhoneticSymbolString.String);
                vm.SelectedLine = vm.PhoneticSymbolString.First();   // as the line list does
                vm.SetAccent.Execute(vm.SelectedWord.First());
                vm.OK.Execute(null);
            };
            f.Vm.Add.Execute(null);
            // The expected value strips every ' from the made symbols, drops their first character
            // and puts ｱ' in front, so the only accent left is the one set on the first element.
            Assert.Equal("ｱ'" + made.Replace("'", "").Substring(1), Dict.GetSym("あさがお"));
            Assert.True(Dict.IsDirty);

            // The dialog's one view model registers a second word too.
            f.User.Edit = vm =>
            {
                // The reused view model must come back empty after the previous add.
                Assert.Empty(vm.PhoneticSymbolString);
                vm.OriginalString = "ひまわり";
                vm.Start.Execute(null);
                vm.OK.Execute(null);
            };
            f.Vm.Add.Execute(null);
            // With no accent change, OK stores exactly the engine's symbols.
            Assert.Equal(f.Hv.MakeSym("ひまわり"), Dict.GetSym("ひまわり"));
        }

        [Fact]
        public void EditOpensTheSelectedEntryAndItsAccentsChange()
        {
            Seed("日立", "ﾋﾀ'ﾁ.");
            f.Vm.Selected = Dict.Dictionary.First(e => e.Word == "日立");
            f.User.Edit = vm =>
            {
                // Edit opens an existing entry, so EdittingExists is true.
                Assert.True(vm.EdittingExists);
                Assert.Equal("日立", vm.OriginalString);
                // The selected word's string has no trailing period, while the entry's symbols end
                // with one.
                Assert.Equal("ﾋﾀ'ﾁ", vm.SelectedWord.String);

                // ResetAccent clears the ' mark; SetAccent on element 1 then puts it back after ﾀ.
                vm.ResetAccent.Execute(null);
                Assert.Equal("ﾋﾀﾁ.", vm.PhoneticSymbolString.String);
                vm.SetAccent.Execute(vm.SelectedWord[1]);
                Assert.Equal("ﾋﾀ'ﾁ.", vm.PhoneticSymbolString.String);
                // Unchanged: OK registers nothing and asks nothing.
                vm.OK.Execute(null);
            };
            f.Vm.Edit.Execute(null);
            Assert.Equal("ﾋﾀ'ﾁ.", Dict.GetSym("日立"));
        }

        [Fact]
        public void DeleteRemovesEverySelectedEntry()
        {
            Seed("削除一", "ｲﾁ.", "削除二", "ﾆ.", "残す", "ﾉｺｽ.");
            // A null selection must leave Delete harmless.
            f.Vm.SelectedItems = null;
            f.Vm.Delete.Execute(null);
            f.Vm.SelectedItems = Dict.Dictionary.Where(e => e.Word.StartsWith("削除")).ToList();
            f.Vm.Delete.Execute(null);
            Assert.False(Dict.Contains("削除一") || Dict.Contains("削除二"));
            Assert.True(Dict.Contains("残す"));
            Assert.True(Dict.IsDirty);
        }

        [Fact]
        public void TestPlayPlaysTheEntryAndTheEditedLinePhraseAndWord()
        {
            Seed("試聴", "ｼﾁｮｰ.");
            // TestPlay with nothing selected must not throw.
            f.Vm.Selected = null;
            f.Vm.TestPlay.Execute(null);
            f.Vm.Selected = Dict.Dictionary.First(e => e.Word == "試聴");
            f.Vm.TestPlay.Execute(null);

            f.User.Edit = vm =>
            {
                vm.TestPlay.Execute(null);
                vm.TestPlayPhrase.Execute(null);
                vm.TestPlayWord.Execute(null);
                // With phrase properties enabled, speed 3 appears as the prefix S3 in front of the
                // word's symbols, and the trailing period is gone.
                vm.SelectedPhrase.Speed = 3;
                vm.PrasePropEnabled = true;
                Assert.Equal("S3ｼﾁｮｰ", vm.TestWord);
                vm.PlayTestWord.Execute(null);
                vm.PrasePropEnabled = false;
            };
            f.Vm.Edit.Execute(null);
        }

        [Fact]
        public void ExportWritesTheChosenFileAndImportBringsItBack()
        {
            Seed("輸出", "ﾕｼｭﾂ.", "輸入", "ﾕﾆｭ'ｳ.");
            // Snapshot of word and symbols in list order, compared after the round trip.
            var before = Dict.Dictionary.Select(e => e.Word + "\t" + e.Sym).ToList();
            f.User.Path = Path.Combine(Path.GetDirectoryName(f.Setting.HitachiSymPath), "export.txt");
            f.Vm.Export.Execute(null);
            // The export writes one line per entry, as word, tab, symbols.
            Assert.Contains("輸入\tﾕﾆｭ'ｳ.", File.ReadAllLines(f.User.Path));

            f.Vm.SelectedItems = Dict.Dictionary.ToList();
            f.Vm.Delete.Execute(null);
            Assert.Empty(Dict.Dictionary);
            // Import reads the file that User.Path still names.
            f.Vm.Import.Execute(null);
            Assert.Equal(before, Dict.Dictionary.Select(e => e.Word + "\t" + e.Sym));

            // Cancelled dialogs (null) do nothing.
            f.User.Path = null;
            f.Vm.Export.Execute(null);
            f.Vm.Import.Execute(null);
            Assert.Equal(before.Count, Dict.Dictionary.Count);
        }

        [Fact]
        public void SaveWritesTheFileAndABackupAndCloseThenReloadsItWithoutAsking()
        {
            Seed("保存", "ﾎｿﾞﾝ.");
            f.Vm.Save.Execute(null);
            Assert.False(Dict.IsDirty);
            // A new manager reads the saved value back from disk.
            Assert.Equal("ﾎｿﾞﾝ.", new SymDictionaryManager(f.Setting).GetSym("保存"));
            var backup = Directory.GetFiles(Path.Combine(f.Setting.HitachiDictBackupFolder, "sym")).Single();
            // The backup holds the same text as the saved file.
            Assert.Equal(File.ReadAllText(f.Setting.HitachiSymPath), File.ReadAllText(backup));

            var shown = Dict.Dictionary;
            // OnClose reloads the dictionary as a new collection, and with nothing unsaved after
            // Save it asks no question.
            f.Vm.OnClose.Execute(null);
            Assert.NotSame(shown, Dict.Dictionary);
            Assert.Equal("ﾎｿﾞﾝ.", Dict.GetSym("保存"));
        }
    }
}
