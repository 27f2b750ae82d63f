using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Speech.Synthesis;
using System.Text.RegularExpressions;

namespace Cydevex.Voices.MS
{
    /// <summary>
    /// Windows 音声 (外国語) の窓口。話者の一覧、設定の話者・速度・音量での音声データ作成、
    /// 読み上げ前に語を読みに置き換えるユーザー辞書を持つ。
    /// </summary>
    public class MSVoiceControl
    {
        public MSVoiceControl(VoiceSetting setting)
        {
            Setting = setting;
            Dictionary = new MSVoiceDictionary(setting.MSDictionaryPath);
        }

        public VoiceSetting Setting { get; }

        /// <summary>
        /// ユーザー辞書 (語 → 読み)
        /// </summary>
        public MSVoiceDictionary Dictionary { get; }

        /// <summary>
        /// インストールされている話者。
        /// </summary>
        public IEnumerable<VoiceInfo> GetVoices()
        {
            using (var s = new SpeechSynthesizer())
            {
                return s.GetInstalledVoices().Select(v => v.VoiceInfo).ToList();
            }
        }

        /// <summary>
        /// 設定の話者の言語。話者がない (既定の話者) ときは最初の話者の言語。
        /// </summary>
        public CultureInfo GetCulture(VoiceSetting s)
        {
            var voices = GetVoices().ToList();
            var v = voices.FirstOrDefault(i => i.Name == s.MSVoice) ?? voices.FirstOrDefault();
            return v?.Culture ?? CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// 辞書の語を読みに置き換える (1 回で、同じ位置では長い語を先に)。
        /// </summary>
        public string ApplyDictionary(string text)
        {
            var words = Dictionary.GetWords().OrderByDescending(w => w.Length).Select(Regex.Escape).ToList();
            if (words.Count == 0)
            {
                return text;
            }
            return Regex.Replace(text, string.Join("|", words), m => Dictionary.Get(m.Value).Reading);
        }

        public byte[] GetTextWave(string text)
        {
            return GetTextWave(text, Setting);
        }

        /// <summary>
        /// 設定 s の話者、速度、音量で text を読んだ WAVE ファイルのデータ。
        /// 設定の話者がもうないときは既定の話者で読む。
        /// </summary>
        public byte[] GetTextWave(string text, VoiceSetting s)
        {
            using (var synth = new SpeechSynthesizer())
            using (var ms = new MemoryStream())
            {
                if (!string.IsNullOrEmpty(s.MSVoice) && synth.GetInstalledVoices().Any(v => v.VoiceInfo.Name == s.MSVoice))
                {
                    synth.SelectVoice(s.MSVoice);
                }
                synth.Rate = Math.Max(-10, Math.Min(10, s.MSRate));
                synth.Volume = Math.Max(0, Math.Min(100, s.MSVolume));
                synth.SetOutputToWaveStream(ms);
                synth.Speak(text);
                return ms.ToArray();
            }
        }
    }
}
