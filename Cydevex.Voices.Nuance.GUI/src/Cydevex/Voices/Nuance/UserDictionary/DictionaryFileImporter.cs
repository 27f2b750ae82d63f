using System;
using System.Collections.Generic;
using System.Linq;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Imports the entries of a dictionary file (as exported); choosePath asks the user for the
    /// file and gives null when the user cancels, which imports nothing.
    /// </summary>
    public class DictionaryFileImporter : INuanceImporter
    {
        private readonly Func<string> choosePath;

        public DictionaryFileImporter(Func<string> choosePath)
        {
            this.choosePath = choosePath;
        }

        public IEnumerable<VoiceDictionaryEntry> Import()
        {
            var path = choosePath();
            if (path == null) { return Enumerable.Empty<VoiceDictionaryEntry>(); }
            return DictionaryReader.Read(path).ToList();
        }
    }
}
