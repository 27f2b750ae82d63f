using System.Collections.Generic;
using System.Globalization;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// The language of a Nuance user dictionary: the voices' culture and the Nuance language code
    /// (JPJ, ENU, MNC...) that names the dictionary file. Pinyin entries are for Mandarin only.
    /// </summary>
    public class LanguageCode
    {
        private static readonly Dictionary<string, string> codes = new Dictionary<string, string>()
        {
            { "ja-JP", "JPJ" }, { "en-US", "ENU" }, { "en-GB", "ENG" }, { "en-AU", "ENA" },
            { "zh-CN", "MNC" }, { "zh-TW", "MNT" }, { "zh-HK", "CAH" }, { "ko-KR", "KOK" },
            { "fr-FR", "FRF" }, { "de-DE", "GED" }, { "es-ES", "SPE" }, { "it-IT", "ITI" },
        };

        public LanguageCode(CultureInfo culture)
        {
            Culture = culture;
            // A culture without a Nuance code keeps its own name.
            Code = codes.TryGetValue(culture.Name, out var c) ? c : culture.Name.ToUpperInvariant();
        }

        public CultureInfo Culture { get; }
        public string Code { get; }
        public bool PinyinSupported => Code == "MNC" || Code == "MNT";

        public override string ToString()
        {
            return Culture.DisplayName;
        }
    }
}
