using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Speech.Synthesis;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.SAPI
{
    /// <summary>
    /// The Nuance voices among the Windows (SAPI) voices, told by their vendor, and one user
    /// dictionary for each of their languages.
    /// </summary>
    public class NuanceSAPIVoices
    {
        private readonly NuanceFolder folder;

        public NuanceSAPIVoices(INuanceSetting set)
        {
            folder = new NuanceFolder(set);
        }

        public IEnumerable<VoiceInfo> GetVoices()
        {
            using (var s = new SpeechSynthesizer())
            {
                return s.GetInstalledVoices().Select(v => v.VoiceInfo).Where(IsNuance).ToList();
            }
        }

        /// <summary>True when a Nuance voice is installed.</summary>
        public bool IsNuanceSupported()
        {
            return GetVoices().Any();
        }

        public IEnumerable<NuanceDictionary> GetDictionaries()
        {
            return GetVoices()
                .Select(v => v.Culture.Name).Distinct()
                .Select(c => new LanguageCode(CultureInfo.GetCultureInfo(c)))
                .Select(l => new NuanceDictionary(l, folder.GetDictionaryPath(l)))
                .ToList();
        }

        internal static bool IsNuance(VoiceInfo v)
        {
            return v.AdditionalInfo.TryGetValue("Vendor", out var vendor)
                && vendor.IndexOf("Nuance", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
