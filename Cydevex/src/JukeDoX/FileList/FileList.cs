/*
 * Keeps playlist entries in a bindable list that turns away any path already present, compared
 * without regard to case against the normalized path. Every insert passes through InsertItem's
 * duplicate check, including the reinsert done by a move. Save hands the list and the chosen index
 * to FileListWriter.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Cydevex.JukeDoX.FileList
{
    public class FileList : BindingList<FileListItem>
    {
        /// <summary>
        /// Saves the list as a playlist, with the index of the chosen item.
        /// </summary>
        public void Save(string path, int index)
        {
            new FileListWriter(path, this, index).WriteItems();
        }

        public void Move(int oldIndex, int newIndex)
        {
            MoveItem(oldIndex, newIndex);
            return;
        }

        public FileListItem Get(string path)
        {
            var epath = FileListItem.NormalizePath(path);
            // Returns null when no stored FilePath matches.
            return this.SingleOrDefault(i =>
            {
                return (i.FilePath.Equals(epath, StringComparison.InvariantCultureIgnoreCase));
            });
        }

        protected override void InsertItem(int index, FileListItem item)
        {
            // A duplicate is dropped silently, so Add or Insert simply leaves the list unchanged.
            if (CheckCanNotAdd(item.FilePath))
                return;

            base.InsertItem(index, item);
        }

        protected virtual void MoveItem(int oldIndex, int newIndex)
        {
            // An out-of-range old or new index makes the move do nothing.
            if (oldIndex < 0)
                return;
            if (oldIndex >= this.Count)
                return;

            if (newIndex < 0)
                return;
            if (newIndex >= this.Count)
                return;

            var item = base[oldIndex];
            // Removing first means the reinsert is not rejected as a duplicate of itself.
            this.RemoveAt(oldIndex);
            this.Insert(newIndex, item);
        }

        bool CheckCanNotAdd(string path)
        {
            var epath = FileListItem.NormalizePath(path);
            return this.Any(i =>
            {
                return (i.FilePath.Equals(epath, StringComparison.InvariantCultureIgnoreCase));
            });
        }
    }
}
