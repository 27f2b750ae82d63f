/*
 * Wraps one engine switcher and forwards synthesis, symbol and delimiter calls to it. The
 * constructor first sets the output format, then applies the voice settings, then sets the read
 * signs. Only after that does it build the user dictionary on the same switcher and the symbol
 * dictionary from the settings. Dispose releases the switcher.
 */
using System;
using System.Collections.Generic;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Hitachi.Expert;

namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// 日立音声エンジン (V3, V4) の窓口。設定、ユーザー辞書、発音記号辞書をまとめて持つ。
    /// 作るときに両エンジンを読み込み、出力形式、設定、記号読みをエンジンに渡す。
    /// </summary>
    public class HitVoiceControl : IDisposable
    {
        private readonly HitVoiceSwitcher hitvoice;

        public HitVoiceControl(VoiceSetting setting)
        {
            Setting = setting;
            hitvoice = new HitVoiceSwitcher(setting);
            hitvoice.SetFormat();
            ApplySetting(setting);
            hitvoice.SetReadSigns(setting.HitachiReadSign);
            Dictionary = new HitVoiceDictionary(hitvoice);
            SymDict = new SymDictionaryManager(setting);
        }

        public VoiceSetting Setting { get; }

        /// <summary>
        /// ユーザー辞書 (両エンジン共通)
        /// </summary>
        public IVoiceDictionary Dictionary { get; }

        /// <summary>
        /// 発音記号辞書
        /// </summary>
        public SymDictionaryManager SymDict { get; }

        public IEnumerable<HitachiVoice> GetVoices()
        {
            return HitachiVoices.GetVoices();
        }

        /// <summary>
        /// 話者、速度、高さ、抑揚、音量をエンジンに渡す。話者で使うエンジンが決まる。
        /// </summary>
        public int ApplySetting(VoiceSetting s)
        {
            // The five result codes are combined with bitwise OR, so the result is 0 only when
            // every call returns 0. A nonzero result cannot show which call failed. The | operator
            // does not short-circuit, so all five calls run even after one fails.
            return hitvoice.SetKind(s.HitachiKind)
                | hitvoice.SetSpeed(s.HitachiSpeed)
                | hitvoice.SetPitch(s.HitachiPitch)
                | hitvoice.SetIntonation(s.HitachiIntonation)
                | hitvoice.SetVolume(s.HitachiVolume);
        }

        public HitVoiceSynthResult GetTextWave(string text)
        {
            return hitvoice.GetTextWave(text);
        }

        public HitVoiceSynthResult GetSymWave(string sym)
        {
            return hitvoice.GetSymWave(sym);
        }

        public string MakeSym(string text)
        {
            return hitvoice.MakeSym(text);
        }

        /// <summary>
        /// 発音記号列を、いま選ばれているエンジンがそのまま読み上げる。
        /// </summary>
        public void TestPlaySym(string sym)
        {
            // Calls the current engine's export directly with mode 0, bypassing the switcher's own
            // methods; the result code is not returned.
            hitvoice.Current.DLL.HVTalkSym(0, sym);
        }

        public void SetReadSigns(string signs)
        {
            hitvoice.SetReadSigns(signs);
        }

        public string GetReadSigns()
        {
            return hitvoice.GetReadSigns();
        }

        public int SetDelimiter(DelimiterSetting delim)
        {
            return hitvoice.SetDelimiter(delim);
        }

        public DelimiterSetting GetDelimiter()
        {
            return hitvoice.GetDelimiter();
        }

        public void Dispose()
        {
            hitvoice.Dispose();
        }
    }
}
