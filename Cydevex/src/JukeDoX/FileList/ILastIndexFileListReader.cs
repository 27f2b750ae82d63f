/*
 * Extends a file list reader with the saved index and its item.
 */
namespace Cydevex.JukeDoX.FileList
{
    public interface ILastIndexFileListReader : IFileListReader
    {
        int GetLastIndex();
        FileListItem GetLastItem();
    }
}
