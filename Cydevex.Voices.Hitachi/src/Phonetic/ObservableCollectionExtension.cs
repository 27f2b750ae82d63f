/*
 * Empties an ObservableCollection one item at a time from a snapshot, so each removal raises its
 * own change notification and removing never disturbs the enumeration.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Cydevex.Voices.Hitachi.Phonetic
{
    public static class ObservableCollectionExtension
    {
        /// <summary>
        /// ObservableCollection の全要素を取り除く
        /// </summary>
        public static void RemoveAll<T>(this ObservableCollection<T> collection)
        {
            var vlist = new List<T>(collection);
            foreach (var item in vlist)
            {
                collection.Remove(item);
            }
            vlist.Clear();
        }

    }
}
