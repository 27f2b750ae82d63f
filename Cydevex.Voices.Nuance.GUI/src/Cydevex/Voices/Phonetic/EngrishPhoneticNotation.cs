using System.Linq;

namespace Cydevex.Voices.Phonetic
{
    /// <summary>
    /// One key of the English phonetic keyboards: an L&amp;H+ symbol (SAMPA-based, American
    /// English) and an example word with the sound.
    /// </summary>
    public class EngrishPhoneticNotation
    {
        public EngrishPhoneticNotation(string landHplus, string example)
        {
            LandHplus = landHplus;
            Example = example;
        }

        public string LandHplus { get; }
        public string Example { get; }

        public override string ToString()
        {
            return LandHplus;
        }

        public static EngrishPhoneticNotation[] Vowels { get; } = Keys(
            "i beat", "I bit", "E bet", "{ bat", "A father", "O bought", "U book", "u boot", "V but", "@ about", "3` bird", "@` butter");

        public static EngrishPhoneticNotation[] Diphthongs { get; } = Keys(
            "eI bait", "aI bite", "OI boy", "aU bout", "oU boat");

        public static EngrishPhoneticNotation[] Consonants { get; } = Keys(
            "p pet", "b bet", "t ten", "d den", "k cat", "g get", "f fat", "v vat", "T thin", "D then",
            "s sip", "z zip", "S ship", "Z measure", "h hat", "tS chin", "dZ gin", "m map", "n nap",
            "N sing", "l let", "r red", "w wet", "j yet");

        /// <summary>Primary and secondary stress before the stressed syllable; syllable break.</summary>
        public static EngrishPhoneticNotation[] Suprasegmentals { get; } = Keys(
            "'1 ˈ", "'2 ˌ", ". syl.la.ble");

        /// <summary>Symbols that Nuance adds to SAMPA: flap, glottal stop, syllabic n and l.</summary>
        public static EngrishPhoneticNotation[] NuanceAdditional { get; } = Keys(
            "4 better", "? uh-oh", "n= button", "l= bottle");

        private static EngrishPhoneticNotation[] Keys(params string[] keys)
        {
            return keys.Select(k => new EngrishPhoneticNotation(k.Split(' ')[0], k.Split(' ')[1])).ToArray();
        }
    }
}
