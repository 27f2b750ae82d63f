/*
 * Table chapter built from parsed rows. Its row count is the number of rows, and its column count
 * is the widest row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace Cydevex.JukeDoX.Documents.CSV
{
    class CSVTable : Collection<ITableRow>, ITable
    {
        public CSVTable(IList<ITableRow> rows, string name) : base(rows)
        {
            Name = name;
            RowCount = rows.Count();
            // Max throws on an empty list. Rows from CSVReader always contain at least one
            // element, because Split never returns an empty array.
            ColumnCount = rows.Max(r => r.Count());
        }

        public string Name { get; }
        public ChapterType Type => ChapterType.Table;
        public int ColumnCount { get; }
        public int RowCount { get; }
    }
}
