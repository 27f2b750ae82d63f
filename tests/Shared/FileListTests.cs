/*
 * Checks FileList on its own and when saved as a playlist: adding refuses a path that differs only
 * in case, moving with an index out of range does nothing, and lookup ignores case. It also checks
 * that FileListReader returns the saved items, order and last index, and that a file deleted after
 * saving is skipped, with the last index shifted down to match.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.JukeDoX.FileList;
using Xunit;

namespace Cydevex.Tests.Shared
{
    public class FileListTests
    {
        static string TempDir()
        {
            // A new GUID in the folder name gives each test its own folder under the temp path.
            var dir = Path.Combine(Path.GetTempPath(), "jdx-fl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Compares by file name only, so the paths in the asserts can stay short.
        /// </summary>
        static string[] Paths(FileList list) => list.Select(i => Path.GetFileName(i.FilePath)).ToArray();

        [Fact]
        public void AddsRefusesCaseDuplicateMovesAndRemoves()
        {
            var list = new FileList();
            list.Add(new FileListItem("/tmp/a.docx"));
            list.Add(new FileListItem("/tmp/b.txt"));
            // Differs from a.docx only in case, so the list must not take it.
            list.Add(new FileListItem("/tmp/A.DOCX"));
            list.Add(new FileListItem("/tmp/c.pdf"));
            Assert.Equal(new[] { "a.docx", "b.txt", "c.pdf" }, Paths(list));

            // a.docx moves from index 0 to the end, index 2, and the two others shift up one.
            list.Move(0, 2);
            Assert.Equal(new[] { "b.txt", "c.pdf", "a.docx" }, Paths(list));
            list.Move(2, 3);   // out of range: nothing moves
            Assert.Equal(new[] { "b.txt", "c.pdf", "a.docx" }, Paths(list));

            // The lookup ignores case, so C.PDF finds c.pdf.
            Assert.NotNull(list.Get("/tmp/C.PDF"));
            list.Remove(list.Get("/tmp/c.pdf"));
            Assert.Equal(new[] { "b.txt", "a.docx" }, Paths(list));
        }

        [Fact]
        public void PlaylistReadsBackItemsOrderAndLastIndex()
        {
            var dir = TempDir();
            var list = new FileList();
            foreach (var name in new[] { "z.txt", "a.csv", "m.docx" })
            {
                File.WriteAllText(Path.Combine(dir, name), "x");
                list.Add(new FileListItem(Path.Combine(dir, name)));
            }
            // The sub folder does not exist yet, so Save has to create it; the extension is the
            // one FileListConfig gives for playlists.
            var playlist = Path.Combine(dir, "sub", "list" + new FileListConfig().PlaylistExtension);
            // The second argument is saved as the last index, here 1, which is a.csv.
            list.Save(playlist, 1);

            var reader = new FileListReader(playlist);

            Assert.Equal(list.Select(i => i.FilePath), reader.GetItems().Select(i => i.FilePath));
            Assert.Equal(1, reader.GetLastIndex());
            Assert.Equal(list[1].FilePath, reader.GetLastItem().FilePath);
        }

        [Fact]
        public void PlaylistNamingAMissingFileOpensWithTheRest()
        {
            var dir = TempDir();
            var list = new FileList();
            foreach (var name in new[] { "a.txt", "gone.txt", "c.txt" })
            {
                File.WriteAllText(Path.Combine(dir, name), "x");
                list.Add(new FileListItem(Path.Combine(dir, name)));
            }
            var playlist = Path.Combine(dir, "list.jpl");
            // The last index 2 points at c.txt.
            list.Save(playlist, 2);
            File.Delete(Path.Combine(dir, "gone.txt"));

            var reader = new FileListReader(playlist);

            Assert.Equal(new[] { "a.txt", "c.txt" }, reader.GetItems().Select(i => Path.GetFileName(i.FilePath)));
            Assert.Equal("c.txt", Path.GetFileName(reader.GetLastItem().FilePath));
            // With gone.txt left out, c.txt sits at index 1, so the last index must follow it
            // there rather than stay 2.
            Assert.Equal(1, reader.GetLastIndex());
        }
    }
}
