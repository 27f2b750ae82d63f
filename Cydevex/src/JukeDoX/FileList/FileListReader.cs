using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Cydevex.JukeDoX.FileList
{
    /// <summary>
    /// Reads a playlist as FileListWriter writes it: "#" and the last index, then one path a line.
    /// Files that no longer exist are left out, and the rest still open.
    /// </summary>
    public class FileListReader : ILastIndexFileListReader
    {
        readonly List<FileListItem> items = new List<FileListItem>();
        readonly FileListItem lastItem;

        public FileListReader(string path)
        {
            var lines = File.ReadAllLines(path, Encoding.UTF8);
            var index = -1;
            if (lines.Length > 0 && lines[0].StartsWith("#"))
                int.TryParse(lines[0].Substring(1), out index);

            var listed = lines.Skip(lines.Length > 0 && lines[0].StartsWith("#") ? 1 : 0)
                .Where(l => !string.IsNullOrWhiteSpace(l))
                .Select(l => new FileListItem(l.Trim()))
                .ToList();
            if (index >= 0 && index < listed.Count)
                lastItem = listed[index];

            items.AddRange(listed.Where(i => File.Exists(i.FilePath)).Distinct(new FileListItemComparer()));
            if (!items.Contains(lastItem))
                lastItem = items.FirstOrDefault();
        }

        public IEnumerable<FileListItem> GetItems()
        {
            return items;
        }

        public int GetLastIndex()
        {
            return items.IndexOf(lastItem);
        }

        public FileListItem GetLastItem()
        {
            return lastItem;
        }
    }
}
