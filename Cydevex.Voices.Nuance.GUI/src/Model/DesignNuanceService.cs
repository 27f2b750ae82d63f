/*
 * Design-time INuanceService that builds voices, a dictionary manager and a test player with null
 * settings, importer, exporter and filter. Each object is created once in the constructor, and the
 * getters return those same instances.
 */
using Cydevex.Voices.Nuance.UserDictionary;
using Cydevex.Voices.Nuance.SAPI;

namespace Cydevex.Voices.Nuance.GUI.Model
{
    public class DesignNuanceService : INuanceService
    {
        private readonly NuanceDictionaryManager d;
        private readonly TestPlay t;
        private readonly NuanceSAPIVoices s;
        public DesignNuanceService()
        {
            s = new NuanceSAPIVoices(null);
            var ds = s.GetDictionaries();
            d = new NuanceDictionaryManager(ds, null, null, null, null);
            t = new TestPlay(null);
        }

        public NuanceDictionaryManager GetDictionaries() => d;

        public TestPlay GetTestPlay() => t;

        public NuanceSAPIVoices GetVoice() => s;
    }
}
