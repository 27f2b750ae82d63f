/*
 * Defines an engine's user dictionary: lookup by word, registration, removal, persistence through
 * Save and Restore, and enumeration of its entries.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 音声エンジンのユーザー辞書。変更は Save までメモリ上だけにある。
    /// </summary>
    public interface IVoiceDictionary : IEnumerable<VoiceDictionaryEntry>
    {
        string DisplayName { get; }
        VoiceEngine Engine { get; }
        Language Language { get; }

        IEnumerable<string> GetWords();
        bool Contains(string word);
        /// <summary>
        /// SelectImport treats a null result as a word that is not yet registered.
        /// </summary>
        VoiceDictionaryEntry Get(string word);
        void Register(VoiceDictionaryEntry entry);
        void UnRegister(string word);
        void Save();
        void Restore();
        bool IsDirty();
    }
}
