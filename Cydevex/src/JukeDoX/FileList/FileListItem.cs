using System.IO;

namespace Cydevex.JukeDoX.FileList
{
    /// <summary>
    /// One file of the file list. The path is held normalized, so one file has one path.
    /// </summary>
    public class FileListItem
    {
        public FileListItem(string path)
        {
            FilePath = NormalizePath(path);
        }

        public static string NormalizePath(string path)
        {
            return Path.GetFullPath(path);
        }

        public string FilePath { get; }

        /// <summary>
        /// The item's line in a playlist.
        /// </summary>
        public override string ToString()
        {
            return FilePath;
        }
    }
}
