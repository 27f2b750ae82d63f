using System;
using System.IO;
using System.Text;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Writes a dictionary file (UTF-8), one entry a line: notation TAB word TAB reading, e.g.
    /// "LHp	gion	gi.oN". DictionaryReader reads it back; exports use the same form.
    /// </summary>
    public class DictionaryWriter : IDisposable
    {
        private readonly StreamWriter w;

        public DictionaryWriter(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            w = new StreamWriter(path, false, new UTF8Encoding(false));
        }

        public void Write(NuanceDictionary d)
        {
            foreach (var e in d)
            {
                w.WriteLine(e.GetEntryNotation() + "\t" + e.Word + "\t" + e.Reading);
            }
        }

        public void Dispose()
        {
            w.Dispose();
        }
    }
}
