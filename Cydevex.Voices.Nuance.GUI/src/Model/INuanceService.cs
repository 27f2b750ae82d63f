using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.GUI.Model
{
    /// <summary>
    /// The Nuance side shared by the view models: the dictionaries, test-play and the voices.
    /// </summary>
    public interface INuanceService
    {
        NuanceDictionaryManager GetDictionaries();
        TestPlay GetTestPlay();
        NuanceSAPIVoices GetVoice();
    }
}
