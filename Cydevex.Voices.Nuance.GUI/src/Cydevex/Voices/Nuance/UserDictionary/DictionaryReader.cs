using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Reads a file that DictionaryWriter wrote. No file gives no entries; a line without a known
    /// notation and a word is skipped.
    /// </summary>
    public static class DictionaryReader
    {
        public static IEnumerable<VoiceDictionaryEntry> Read(string path)
        {
            if (!File.Exists(path)) { yield break; }
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var cols = line.Split('\t');
                if (cols.Length < 3 || cols[1].Length == 0) { continue; }
                if (!Enum.TryParse(cols[0], out EntryNotation en) || !Enum.IsDefined(typeof(EntryNotation), en)) { continue; }
                yield return new VoiceDictionaryEntry() { Word = cols[1], Reading = cols[2], Kind = (int)en };
            }
        }
    }
}
