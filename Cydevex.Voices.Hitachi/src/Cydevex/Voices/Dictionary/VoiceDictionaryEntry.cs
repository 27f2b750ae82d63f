/*
 * Holds one mutable dictionary entry. Option is compared by DictionaryEntryEqualityComparer but
 * not written by VoiceDictionaryFile.
 */
namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 辞書の 1 語。Kind は品詞などエンジンごとの種別。
    /// </summary>
    public class VoiceDictionaryEntry
    {
        public string Word { get; set; }
        public string Reading { get; set; }
        public int Kind { get; set; }
        public int Option { get; set; }
    }
}
