using System.Linq;
using System.Speech.Synthesis;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.SAPI
{
    /// <summary>
    /// Says a dictionary entry's reading with a Nuance voice to the speaker: the setting's voice
    /// (a Mandarin one for pinyin), at the setting's rate and volume. Phonetic and pinyin readings
    /// go to the voice inside the Nuance control sequences that switch its type of input.
    /// </summary>
    public class TestPlay
    {
        private const string ToLHp = "\x1B\\toi=lhp\\";
        private const string ToPinyin = "\x1B\\toi=pyt\\";
        private const string ToOrth = "\x1B\\toi=orth\\";

        private readonly INuanceSetting set;

        public TestPlay(INuanceSetting set)
        {
            this.set = set;
        }

        public void Speak(VoiceDictionaryEntry e)
        {
            var en = e.GetEntryNotation();
            using (var s = new SpeechSynthesizer())
            {
                var voices = s.GetInstalledVoices().Select(v => v.VoiceInfo).Where(NuanceSAPIVoices.IsNuance).ToList();
                if (en == EntryNotation.Pinyin)
                {
                    voices = voices.Where(v => new LanguageCode(v.Culture).PinyinSupported).ToList();
                }
                var voice = voices.FirstOrDefault(v => v.Name == set?.NuanceVoice) ?? voices.FirstOrDefault();
                if (voice == null) { return; }
                s.SelectVoice(voice.Name);
                if (set != null)
                {
                    s.Rate = set.NuanceRate;
                    s.Volume = set.NuanceVolume;
                }
                s.SetOutputToDefaultAudioDevice();
                switch (en)
                {
                    case EntryNotation.LHp: s.Speak(ToLHp + e.Reading + ToOrth); break;
                    case EntryNotation.Pinyin: s.Speak(ToPinyin + e.Reading + ToOrth); break;
                    default: s.Speak(e.Reading); break;
                }
            }
        }
    }
}
