/*
 * Spreadsheet table chapter whose counts are supplied by the caller rather than derived from the
 * rows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cydevex.JukeDoX.Documents.Excel
{
    internal class XlsxWorkSheet : Collection<ITableRow>, ITable
    {
        public XlsxWorkSheet(string name, IList<ITableRow> row, int cc, int rc) : base(row)
        {
            Name = name;
            ColumnCount = cc;
            RowCount = rc;
        }

        public string Name { get; }
        public ChapterType Type => ChapterType.Table;
        public int ColumnCount { get; }
        public int RowCount { get; }
    }
}
