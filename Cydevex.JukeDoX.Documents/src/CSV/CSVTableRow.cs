/*
 * A single CSV line split on commas into cells, each tagged with its column and row index.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.CSV
{
    class CSVTableRow : Collection<DocumentTableCell>, ITableRow
    {
        private readonly string Line;

        public CSVTableRow(string line, int index)
        {
            this.Line = line;
            // Index must be set before the loop, because Selector reads it for every cell. For
            // example, "x,y" on row 2 gives cells (0,2) and (1,2).
            this.Index = index;

            foreach (var cell in Line.Split(',').Select((str, i) => Selector(str, i)))
            {
                Add(cell);
            }
        }

        private DocumentTableCell Selector(string str, int i)
        {
            return new DocumentTableCell(str, i, Index);
        }

        public int Index { get; }
    }
}
