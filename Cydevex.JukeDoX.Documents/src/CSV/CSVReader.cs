/*
 * Turns a file into exactly one table chapter named after the file. The text is decoded as a whole
 * and split into lines, and each line becomes a CSVTableRow with its zero-based index.
 */
using Cydevex.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.CSV
{
    class CSVReader
    {
        private readonly string name;
        private readonly string path;
        private readonly ReaderSetting setting;

        public CSVReader(string _path, ReaderSetting setting)
        {
            path = _path;
            name = Path.GetFileNameWithoutExtension(path);
            this.setting = setting;
        }

        /// <summary>
        /// Lazy: the file is only opened when this sequence is enumerated.
        /// </summary>
        public IEnumerable<IChapter> GetChapters()
        {
            yield return CreateTable();
        }

        private ITableRow CreateRow(string str, int index)
        {
            return new CSVTableRow(str, index);
        }

        private IChapter CreateTable()
        {
            return new CSVTable(GetRows().ToList(), this.name);
        }

        /// <summary>
        /// The split uses Environment.NewLine only, and StringSplitOptions.None keeps empty lines.
        /// On Windows, "a,b\r\nc\r\n" gives three rows with indices 0, 1 and 2, and the last row is
        /// empty.
        /// </summary>
        private IEnumerable<ITableRow> GetRows()
        {
            string text = GetString();
            return text.Split(new string[] { Environment.NewLine}, StringSplitOptions.None).Select((str, index) => CreateRow(str, index));
        }

        /// <summary>
        /// FileShare.Read lets other readers open the file at the same time. The stream is disposed
        /// once the text has been decoded.
        /// </summary>
        private string GetString()
        {
            using (var reader = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                return TextEncoding.GetString(reader);
            }
        }
    }
}
