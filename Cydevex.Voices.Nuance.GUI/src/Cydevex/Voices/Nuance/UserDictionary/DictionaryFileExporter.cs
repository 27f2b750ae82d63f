using System;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Exports a dictionary to a file in the dictionary file form; choosePath asks the user for the
    /// file and gives null when the user cancels.
    /// </summary>
    public class DictionaryFileExporter : INuanceExporter
    {
        private readonly Func<NuanceDictionary, string> choosePath;

        public DictionaryFileExporter(Func<NuanceDictionary, string> choosePath)
        {
            this.choosePath = choosePath;
        }

        public void Export(NuanceDictionary d)
        {
            var path = choosePath(d);
            if (path == null) { return; }
            using (var w = new DictionaryWriter(path))
            {
                w.Write(d);
            }
        }
    }
}
