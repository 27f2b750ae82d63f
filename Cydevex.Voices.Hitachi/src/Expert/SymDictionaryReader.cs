/*
 * Reads symbol-dictionary entries lazily from a tab-separated UTF-8 file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cydevex.Voices.Hitachi.Expert
{
    /// <summary>
    /// 発音記号辞書ファイルを読む。1 行 1 語で「語 TAB 記号列」(UTF-8)。
    /// ファイルがなければ空。
    /// </summary>
    public class SymDictionaryReader
    {
        private readonly IHitachiSetting set;

        public SymDictionaryReader(IHitachiSetting set)
        {
            this.set = set;
        }

        public IEnumerable<SymEntry> GetEntries(string path)
        {
            // Because this is an iterator, the existence check runs only when enumeration starts.
            if (!File.Exists(path)) { yield break; }
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var cols = line.Split('\t');
                // Lines with an empty word are skipped, but an empty symbol string is kept.
                // Columns after the second are ignored.
                if (cols.Length < 2 || cols[0].Length == 0) { continue; }
                yield return new SymEntry { Word = cols[0], Sym = cols[1] };
            }
        }
    }
}
