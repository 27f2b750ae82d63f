/*
 * Writes symbol-dictionary entries as tab-separated UTF-8 lines, creating the target folder first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Cydevex.Voices.Hitachi.Expert
{
    /// <summary>
    /// 発音記号辞書ファイルを書く。形式は SymDictionaryReader と同じ。
    /// </summary>
    public class SymDictionaryWriter
    {
        private readonly IHitachiSetting set;

        public SymDictionaryWriter(IHitachiSetting set)
        {
            this.set = set;
        }

        public void Write(string path, IEnumerable<SymEntry> entries)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            // CreateDirectory does nothing when the folder already exists. UTF8Encoding(false)
            // writes no byte-order mark, and the file is overwritten rather than appended to.
            Directory.CreateDirectory(dir);
            File.WriteAllLines(path, entries.Select(e => e.Word + "\t" + e.Sym), new UTF8Encoding(false));
        }
    }
}
