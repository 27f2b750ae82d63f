using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Exiting
{
    /// <summary>
    /// One file in the exit confirmation.
    /// </summary>
    public class ExitingFileListItem
    {
        public ExitingFileListItem(FileListItem item, bool isModified)
        {
            Item = item;
            IsModified = isModified;
            IsEditing = isModified;
        }

        public FileListItem Item { get; }

        /// <summary>
        /// The file's document holds edits not yet saved.
        /// </summary>
        public bool IsModified { get; }

        /// <summary>
        /// The file's edits are to be saved; starts on for the modified files, the user may take
        /// it off.
        /// </summary>
        public bool IsEditing { get; set; }

        public override string ToString()
        {
            return (IsModified ? "* " : "  ") + Item.FilePath;
        }
    }
}
