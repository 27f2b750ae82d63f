/*
 * Runtime INuanceService that builds the SAPI voices from the given settings, takes their
 * dictionaries and wraps them in a dictionary manager. The manager also gets the importer, the
 * exporter and an ImportFilter, and a test player is built from the settings. All objects are
 * created once, and the getters return them unchanged.
 */
using Cydevex.Voices.Nuance.UserDictionary;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Hitachi;

namespace Cydevex.Voices.Nuance.GUI.Model
{
    public class NuanceService : INuanceService
    {
        private readonly INuanceSetting set;
        private readonly NuanceDictionaryManager d;
        private readonly NuanceSAPIVoices nuanceSapi;
        private readonly TestPlay tp;

        public NuanceService(INuanceSetting set, INuanceImporter imp, INuanceExporter exp)
        {
            this.set = set;
            nuanceSapi = new NuanceSAPIVoices(set);
            var ds = nuanceSapi.GetDictionaries();
            d = new NuanceDictionaryManager(ds, set, imp, exp, new ImportFilter());
            tp = new TestPlay(set);
        }

        public NuanceDictionaryManager GetDictionaries() => this.d;

        public TestPlay GetTestPlay() => this.tp;

        public NuanceSAPIVoices GetVoice() => this.nuanceSapi;
    }
}
