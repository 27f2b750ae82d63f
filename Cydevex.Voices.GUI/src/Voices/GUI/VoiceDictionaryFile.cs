/*
 * Converts dictionary entries to and from UTF-8 text, one tab-separated entry per line. Write
 * stores word, reading and kind, so Option does not survive a round trip. Read is an iterator, so
 * the file is opened only when enumeration starts.
 */
using Cydevex.Voices.Dictionary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Cydevex.Voices.GUI
{
    /// <summary>
    /// 辞書の書き出し・読み込みファイル。UTF-8 のテキストで、1 行 1 語: 単語 TAB 読み TAB 種別 (Kind)。
    /// </summary>
    public static class VoiceDictionaryFile
    {
        /// <summary>
        /// 辞書の語を書き出す
        /// </summary>
        public static void Write(string path, IEnumerable<VoiceDictionaryEntry> entries)
        {
            File.WriteAllLines(path, entries.Select(e => string.Join("\t", e.Word, e.Reading, e.Kind)), Encoding.UTF8);
        }

        /// <summary>
        /// 語を読み込む。単語か読みのない行は読み飛ばす。種別がないか数でなければ 0。
        /// </summary>
        public static IEnumerable<VoiceDictionaryEntry> Read(string path)
        {
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var f = line.Split('\t');
                // A blank or whitespace-only word or reading skips the line. Trimming happens only
                // after this check, and fields past the third are ignored.
                if (f.Length < 2 || string.IsNullOrWhiteSpace(f[0]) || string.IsNullOrWhiteSpace(f[1]))
                {
                    continue;
                }
                int kind = 0;
                if (f.Length > 2)
                {
                    // On failure TryParse sets kind to 0, so "abc" or an empty third field both
                    // give 0.
                    int.TryParse(f[2], out kind);
                }
                yield return new VoiceDictionaryEntry { Word = f[0].Trim(), Reading = f[1].Trim(), Kind = kind };
            }
        }
    }
}
