/*
 * Supplies the items read from a file list as a sequence.
 */
using System.Collections.Generic;

namespace Cydevex.JukeDoX.FileList
{
    public interface IFileListReader
    {
        IEnumerable<FileListItem> GetItems();
    }
}
