using System.Collections.Generic;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Lets the user review imported entries; null when the import is cancelled.
    /// </summary>
    public interface IImportFilter
    {
        IEnumerable<VoiceDictionaryEntry> Filter(IEnumerable<VoiceDictionaryEntry> entries);
    }
}
