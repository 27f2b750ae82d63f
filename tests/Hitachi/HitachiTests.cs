/*
 * Runs the Hitachi voice control through xUnit facts. Each fact builds its own setting with
 * TestSetting.Create and opens a HitVoiceControl on it. The facts check start conditions, voice
 * listing, wave and symbol output, the user and symbol dictionaries, and the read-sign and
 * delimiter settings. Where a fact needs a second control on the same files, it disposes the first
 * control before opening the next, so saved state is read back from disk. HitachiReadingTests only
 * parses reading and symbol strings and needs no engine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Cydevex.Voices;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Hitachi.Expert;
using Cydevex.Voices.Hitachi.Phonetic;
using Xunit;

namespace Cydevex.Tests.Hitachi
{
    /// <summary>The engine stand-in keeps one state per engine file and process: one test at a time.</summary>
    [CollectionDefinition("HitVoice", DisableParallelization = true)]
    public class HitVoiceCollection { }

    /// <summary>
    /// Helpers shared by the facts. Each Create call gives a fresh temporary folder, so facts never
    /// see each other's dictionaries or symbol files.
    /// </summary>
    static class TestSetting
    {
        /// <summary>The default setting, with the engine data folders and symbol files copied into a folder of this test's own.</summary>
        public static VoiceSetting Create()
        {
            var s = new VoiceSetting();
            // A new GUID per call keeps folder names unique; nothing in this class deletes the
            // folder afterwards.
            var dir = Path.Combine(Path.GetTempPath(), "jdx-hitachi-" + Guid.NewGuid().ToString("N"));
            // The copies replace the setting's data paths, so registering or saving words writes
            // into the copies and not into the source folders.
            s.HitachiV3DataPath = Copy(s.HitachiV3DataPath, Path.Combine(dir, "V3"));
            s.HitachiV4DataPath = Copy(s.HitachiV4DataPath, Path.Combine(dir, "V4"));
            // The symbol file and backup folder are only given paths here; no file is created, so
            // a fresh setting starts without a symbol file on disk.
            s.HitachiSymPath = Path.Combine(dir, "sym.txt");
            s.HitachiDictBackupFolder = Path.Combine(dir, "backup");
            return s;
        }

        /// <summary>Puts a word into one engine's own user dictionary, before the control starts.</summary>
        public static void Register(string dll, string data, string word, string reading)
        {
            using (var w = new HitVoiceWrapper(dll, data))
            {
                w.DicOpen();
                // A nonzero result fails the fact at once, before any control is started on data
                // that lacks the word.
                Assert.Equal(0, w.DicRegWordEx(word, reading, 0, new WordOption()));
                w.DicClose(true);
            }
        }

        /// <summary>
        /// Copies only the top-level files of from, not its subfolders, and returns the target so
        /// Create can store it as the new path; File.Copy without overwrite cannot clash inside a
        /// fresh GUID folder.
        /// </summary>
        static string Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            return to;
        }
    }

    [Collection("HitVoice")]
    public class HitVoiceControlTests
    {
        [Fact]
        public void StartCheckerWantsBothEnginesAndDataFolders()
        {
            var s = TestSetting.Create();
            Assert.True(new HitVoiceStartChecker(s).IsOK());
            // Pointing V4 at a subfolder that does not exist must make the checker refuse, even
            // though the V3 path is still valid.
            s.HitachiV4DataPath = Path.Combine(s.HitachiV4DataPath, "missing");
            Assert.False(new HitVoiceStartChecker(s).IsOK());
        }

        [Fact]
        public void VoicesOfBothEnginesAreListedAndTheKindPicksTheEngine()
        {
            var s = TestSetting.Create();
            using (var hv = new HitVoiceControl(s))
            {
                var voices = hv.GetVoices().ToList();
                Assert.Contains(voices, v => v.Version == HitVoiceVersion.V3);
                Assert.Contains(voices, v => v.Version == HitVoiceVersion.V4);
                // Every listed voice number must be accepted by ApplySetting with result 0.
                Assert.All(voices, v => { s.HitachiKind = v.Number; Assert.Equal(0, hv.ApplySetting(s)); });
            }
            // Only V3 knows the word, so its reading shows which engine the kind chose.
            TestSetting.Register(s.HitachiV3DllPath, s.HitachiV3DataPath, "日立", "ヒタチ");
            using (var hv = new HitVoiceControl(s))
            {
                s.HitachiKind = HitachiVoices.V3.ツバキ.Number;
                hv.ApplySetting(s);
                // The half-width ﾋﾀﾁ in the V3 voice's symbols comes from the registered reading
                // ヒタチ; V4 has no such entry, so its symbols lack it.
                Assert.Contains("ﾋﾀﾁ", hv.MakeSym("日立"));
                s.HitachiKind = HitachiVoices.V4.ユウカ.Number;
                hv.ApplySetting(s);
                Assert.DoesNotContain("ﾋﾀﾁ", hv.MakeSym("日立"));
            }
        }

        [Fact]
        public void TextBecomesWaveDataThatGrowsWithTheTextAndChangesWithSpeed()
        {
            var s = TestSetting.Create();
            using (var hv = new HitVoiceControl(s))
            {
                var one = hv.GetTextWave("あいう");
                var two = hv.GetTextWave("あいうえおかきくけこ");
                Assert.Equal(0, one.ErrorCode);
                // Ten kana must give a longer buffer than three; only the growth is checked, not
                // an exact size.
                Assert.True(two.Buffer.Length > one.Buffer.Length);

                // Speed 9 must change the wave length of the same ten-kana text compared with the
                // buffer made at the starting speed.
                s.HitachiSpeed = 9;
                hv.ApplySetting(s);
                Assert.NotEqual(two.Buffer.Length, hv.GetTextWave("あいうえおかきくけこ").Buffer.Length);

                var none = hv.GetTextWave("");
                // Empty text yields error code 203 and an empty buffer instead of an exception.
                Assert.Equal(203, none.ErrorCode);
                Assert.Empty(none.Buffer);
            }
        }

        [Fact]
        public void TextBecomesSymbolsThatParseAndSymbolsBecomeWaveData()
        {
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                var sym = hv.MakeSym("こんにちは、せかい。");
                var parsed = new HitachiSym(sym);
                // Parsing and then printing must reproduce the symbol string exactly.
                Assert.Equal(sym, parsed.String);
                // Three flattenings go from lines down to the innermost elements; the text must
                // parse into at least one.
                Assert.NotEmpty(parsed.SelectMany(l => l).SelectMany(p => p).SelectMany(w => w));

                var wave = hv.GetSymWave(sym);
                Assert.Equal(0, wave.ErrorCode);
                Assert.NotEmpty(wave.Buffer);
            }
        }

        [Fact]
        public void UserDictionaryKeepsSavedWordsOverARestart()
        {
            var s = TestSetting.Create();
            using (var hv = new HitVoiceControl(s))
            {
                var d = hv.Dictionary;
                d.Register(new VoiceDictionaryEntry { Word = "日立", Reading = "ヒタチ", Kind = 1 });
                d.Register(new VoiceDictionaryEntry { Word = "消す語", Reading = "ケスゴ", Kind = 1 });
                // Registration alone marks the dictionary dirty.
                Assert.True(d.IsDirty());
                // The removed word must not reach the saved file; the restart below checks that
                // only 日立 remains.
                d.UnRegister("消す語");
                d.Save();
                Assert.False(d.IsDirty());

                d.Register(new VoiceDictionaryEntry { Word = "未保存", Reading = "ミホゾン", Kind = 1 });
                // Restore returns to the saved state, so the unsaved 未保存 is gone.
                d.Restore();
                Assert.False(d.Contains("未保存"));
            }
            // A second control on the same setting reads the dictionary back from disk.
            using (var hv = new HitVoiceControl(s))
            {
                Assert.Equal(new[] { "日立" }, hv.Dictionary.GetWords());
                Assert.Equal("ヒタチ", hv.Dictionary.Single().Reading);
                Assert.Equal("ヒタチ", hv.Dictionary.Get("日立").Reading);
            }
        }

        /// <summary>
        /// Counts failures reported through the Trace listeners, such as failed Debug.Assert calls,
        /// and discards all other output.
        /// </summary>
        class FailListener : TraceListener
        {
            public int Fails;
            public override void Fail(string message, string detail) { Fails++; }
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
        }

        [Fact]
        public void UserDictionaryMergesOneWordHeldByBothEnginesInTwoForms()
        {
            var s = TestSetting.Create();
            // か followed by the combining voiced mark U+3099 is the decomposed form of が. V4 gets
            // the composed form, so the two engines hold one word in two Unicode forms.
            TestSetting.Register(s.HitachiV3DllPath, s.HitachiV3DataPath, "か\u3099", "カ");
            TestSetting.Register(s.HitachiV4DllPath, s.HitachiV4DataPath, "が", "ガ");
            var listener = new FailListener();
            Trace.Listeners.Add(listener);
            // The listener is removed in finally, so a failed assertion cannot leave it attached
            // for later facts.
            try
            {
                // The merge must yield a single entry carrying V4's reading ガ, with no assertion
                // failure along the way.
                using (var hv = new HitVoiceControl(s))
                    Assert.Equal("ガ", hv.Dictionary.Single().Reading);
                Assert.Equal(0, listener.Fails);
            }
            finally { Trace.Listeners.Remove(listener); }
        }

        [Fact]
        public void ReadSignsAndDelimitersReadBackAsSet()
        {
            using (var hv = new HitVoiceControl(TestSetting.Create()))
            {
                hv.SetReadSigns("□■");
                // Input □■ reads back as ■□, so the order of the input is not kept.
                Assert.Equal("■□", hv.GetReadSigns());
                // Unticking every sign is kept too.
                hv.SetReadSigns("");
                Assert.Equal("", hv.GetReadSigns());

                var d = new DelimiterSetting { Kuten = true, Comma = true };
                hv.SetDelimiter(d);
                Assert.Equal(d.Values, hv.GetDelimiter().Values);
            }
        }

        [Fact]
        public void SymbolDictionaryRegistersSavesWithBackupImportsExportsAndResets()
        {
            var s = TestSetting.Create();
            using (var hv = new HitVoiceControl(s))
            {
                var m = hv.SymDict;
                // The callback answers whether to overwrite an existing word. The first
                // registration asks nothing, the second is refused with false, and with true ﾋﾀ'ﾁ
                // replaces ﾋﾀﾁ.
                Assert.True(m.TryRegister(new SymEntry { Word = "日立", Sym = "ﾋﾀﾁ" }, () => false));
                Assert.False(m.TryRegister(new SymEntry { Word = "日立", Sym = "ﾋﾀ'ﾁ" }, () => false));
                Assert.True(m.TryRegister(new SymEntry { Word = "日立", Sym = "ﾋﾀ'ﾁ" }, () => true));
                m.TryRegister(new SymEntry { Word = "消す", Sym = "ｹｽ" }, () => false);
                Assert.True(m.Unregister("消す"));
                m.Save();
                Assert.False(m.IsDirty);
                // Save writes exactly one backup file into the sym subfolder of the backup folder.
                Assert.Single(Directory.GetFiles(Path.Combine(s.HitachiDictBackupFolder, "sym")));
                // A new manager on the same setting reads the saved file, which shows that 消す was
                // removed before saving.
                Assert.Equal(new[] { "日立" }, new SymDictionaryManager(s).Keys());

                var export = Path.Combine(Path.GetDirectoryName(s.HitachiSymPath), "export.txt");
                m.Export(export);
                // A second fresh setting has its own symbol path, so whatever it holds comes only
                // from the exported file.
                var other = new SymDictionaryManager(TestSetting.Create());
                other.Import(export, () => true);
                Assert.Equal("ﾋﾀ'ﾁ", other.GetSym("日立"));

                m.TryRegister(new SymEntry { Word = "未保存", Sym = "ﾐﾎｿﾞﾝ" }, () => false);
                // Reset goes back to the saved state, dropping 未保存 and clearing the dirty flag.
                m.Reset();
                Assert.False(m.Contains("未保存"));
                Assert.False(m.IsDirty);
            }
        }
    }

    /// <summary>
    /// Parses readings and symbol strings directly, without any engine.
    /// </summary>
    public class HitachiReadingTests
    {
        [Fact]
        public void DictReadingKeepsEveryPhraseAfterTheFirstSeparator()
        {
            var r = new HitachiDictReading("ヒ’タチ｜セイサク／ショ");
            // Printing keeps the text unchanged, including the phrases after the first separator
            // ｜.
            Assert.Equal("ヒ’タチ｜セイサク／ショ", r.ToString());
            // The first three positions are High, Low, Low. The last element, beyond both
            // separators, is also checked, which shows that later phrases are parsed too.
            Assert.Equal(new[] { ElementPosition.High, ElementPosition.Low, ElementPosition.Low },
                r.Take(3).Select(e => e.Position).ToArray());
            Assert.Equal(ElementPosition.Low, r.Last().Position);
        }

        [Fact]
        public void MoraKanaIsNormalized()
        {
            // The decomposed か plus U+3099 becomes the single composed が, and the accent mark ' is
            // not part of Kana.
            Assert.Equal("が", new Mora("か\u3099'").Kana);
        }

        [Fact]
        public void WordGivenNewTextGetsThePositionsOfANewWord()
        {
            var w = new Word("ｱ");
            // Replacing the text rebuilds the morae. ｶｷ'ｸ gives Lower, Upper, Lower: the ' after ｷ
            // makes ｷ the Upper one, and nothing is kept from ｱ.
            w.String = "ｶｷ'ｸ";
            Assert.Equal(new[] { MoraPosition.Lower, MoraPosition.Upper, MoraPosition.Lower }, w.Select(m => m.Position).ToArray());
        }
    }
}
