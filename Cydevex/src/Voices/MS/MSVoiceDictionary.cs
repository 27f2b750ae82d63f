using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.MS
{
    /// <summary>
    /// Windows 音声のユーザー辞書。ファイル (UTF-8、1 行 1 語: 語 TAB 読み) に保存する。
    /// 変更は Save までメモリ上だけにある。
    /// </summary>
    public class MSVoiceDictionary : IVoiceDictionary
    {
        private readonly string path;
        private Dictionary<string, VoiceDictionaryEntry> dictionary;
        private bool modified;

        public MSVoiceDictionary(string path)
        {
            this.path = path;
            Restore();
        }

        public string DisplayName
        {
            get { return "外国語 (Windows 音声)"; }
        }

        public VoiceEngine Engine
        {
            get { return VoiceEngine.MS; }
        }

        public Language Language
        {
            get { return null; }
        }

        public IEnumerable<string> GetWords()
        {
            return dictionary.Keys;
        }

        public bool Contains(string word)
        {
            return dictionary.ContainsKey(word);
        }

        public VoiceDictionaryEntry Get(string word)
        {
            dictionary.TryGetValue(word, out var e);
            return e;
        }

        /// <summary>
        /// 登録済みの語は置き換える。
        /// </summary>
        public void Register(VoiceDictionaryEntry entry)
        {
            dictionary[entry.Word] = entry;
            modified = true;
        }

        public void UnRegister(string word)
        {
            modified |= dictionary.Remove(word);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, dictionary.Values.Select(e => e.Word + "\t" + e.Reading), Encoding.UTF8);
            modified = false;
        }

        public void Restore()
        {
            dictionary = new Dictionary<string, VoiceDictionaryEntry>();
            if (File.Exists(path))
            {
                foreach (var f in File.ReadAllLines(path, Encoding.UTF8).Select(l => l.Split('\t')).Where(f => f.Length >= 2 && f[0].Length > 0))
                {
                    dictionary[f[0]] = new VoiceDictionaryEntry { Word = f[0], Reading = f[1] };
                }
            }
            modified = false;
        }

        public bool IsDirty()
        {
            return modified;
        }

        public IEnumerator<VoiceDictionaryEntry> GetEnumerator()
        {
            return dictionary.Values.OrderBy(e => e.Word, new DictionaryEntryComparer()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
