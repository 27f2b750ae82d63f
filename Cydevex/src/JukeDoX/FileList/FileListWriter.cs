/*
 * Writes a file list as a UTF-8 text playlist. The first line holds '#' and the chosen index, then
 * each item's ToString follows on its own line, so index 3 gives "#3".
 */
using System.IO;
using System.Text;

namespace Cydevex.JukeDoX.FileList
{
    class FileListWriter
    {
        readonly FileList filelist;
        readonly string path;
        readonly int index;

        public FileListWriter(string path, FileList fl, int index)
        {
            this.path = path;
            this.filelist = fl;
            this.index = index;

            // Creates the target folder first so WriteItems can open the file.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        public void WriteItems()
        {
            // Passing false overwrites any existing file.
            using (var writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                var indexline = $"#{index.ToString()}";
                writer.WriteLine(indexline);

                foreach (var item in filelist)
                {
                    writer.WriteLine(item.ToString());
                }

                writer.Flush();
            }
        }
    }
}
