/*
 * Treats two items as equal when their file paths resolve to the same full path, ignoring case.
 * Hashing uses the same full path and comparer, so equal items hash alike.
 */
using System.Collections.Generic;
using System.IO;

namespace Cydevex.JukeDoX.FileList
{
    class FileListItemComparer : IEqualityComparer<FileListItem>
    {
        public bool Equals(FileListItem x, FileListItem y)
        {
            var xpath = Path.GetFullPath(x.FilePath);
            var ypath = Path.GetFullPath(y.FilePath);

            return string.Equals(xpath, ypath, System.StringComparison.InvariantCultureIgnoreCase);
        }

        public int GetHashCode(FileListItem obj)
        {
            return System.StringComparer.InvariantCultureIgnoreCase.GetHashCode(Path.GetFullPath(obj.FilePath));
        }
    }
}
