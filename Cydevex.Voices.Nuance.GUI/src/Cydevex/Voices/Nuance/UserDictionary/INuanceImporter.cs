using System.Collections.Generic;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Reads entries to import from wherever the user picks; nothing when the user cancels.
    /// </summary>
    public interface INuanceImporter
    {
        IEnumerable<VoiceDictionaryEntry> Import();
    }
}
