using System.Collections.Generic;
using System.Linq;
using Cydevex.JukeDoX.Documents;

namespace Cydevex.JukeDoX.Playback
{
  /// <summary>
  /// A block of cells of a table (column and row ranges, both ends included, as Cydevex.JukeDoX.Documents's
  /// ITableExtension.GetCellRange* take them) and the order they are read in. The "from this
  /// cell" requests carry the chosen cell as the block's first cell (GetCellsFrom).
  /// </summary>
  public class TableSelection
  {
    public TableSelection(ITable table, int columnFrom, int columnTo, int rowFrom, int rowTo, XlsxReadmode readMode)
    {
      Table = table;
      ColumnFrom = columnFrom;
      ColumnTo = columnTo;
      RowFrom = rowFrom;
      RowTo = rowTo;
      ReadMode = readMode;
    }

    public ITable Table { get; }

    public int ColumnFrom { get; }

    public int ColumnTo { get; }

    public int RowFrom { get; }

    public int RowTo { get; }

    public XlsxReadmode ReadMode { get; }

    /// <summary>The cells of the block in the read order.</summary>
    public IEnumerable<DocumentTableCell> GetCells()
    {
      return ReadMode == XlsxReadmode.ColumnFirst
        ? Table.GetCellRangeColumnFirst(ColumnFrom, ColumnTo, RowFrom, RowTo)
        : Table.GetCellRangeRowFirst(ColumnFrom, ColumnTo, RowFrom, RowTo);
    }

    /// <summary>Every cell of the table in the read order, from the block's first cell on.</summary>
    public IEnumerable<DocumentTableCell> GetCellsFrom()
    {
      var all = ReadMode == XlsxReadmode.ColumnFirst ? Table.GetCellsColumnFirst() : Table.GetCellsRowFirst();
      return all.SkipWhile(c => c != Table[RowFrom][ColumnFrom]);
    }
  }
}
