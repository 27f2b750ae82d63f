using System.Collections.Generic;
using System.Linq;

namespace Cydevex.JukeDoX.Documents {
    public static class ITableExtension {

        /// <summary>
        /// Both ranges are inclusive, and upper bounds are clamped to the last column and row; a row
        /// shorter than ColumnCount (CSV and Word tables) gives no cell for its missing columns.
        /// The order is column by column: (r0,c0),(r1,c0),(r0,c1),(r1,c1).
        /// </summary>
        public static IEnumerable<DocumentTableCell> GetCellRangeColumnFirst(this ITable t, int colFrom, int colTo, int rowFrom, int rowTo) {
            var colmax = System.Math.Min(colTo, t.ColumnCount - 1);
            var rowmax = System.Math.Min(rowTo, t.RowCount - 1);
            for (var i = colFrom; i <= colmax; i++) {
                for (var j = rowFrom; j <= rowmax; j++) {
                    var r = t[j];
                    if (i < r.Count) yield return r[i];
                }
            }
        }
        /// <summary>
        /// The order is row by row: (r0,c0),(r0,c1),(r1,c0),(r1,c1).
        /// </summary>
        public static IEnumerable<DocumentTableCell> GetCellRangeRowFirst(this ITable t, int colFrom, int colTo, int rowFrom, int rowTo) {
            var colmax = System.Math.Min(colTo, t.ColumnCount - 1);
            var rowmax = System.Math.Min(rowTo, t.RowCount - 1);
            for (var i = rowFrom; i <= rowmax; i++) {
                for (var j = colFrom; j <= colmax; j++) {
                    var r = t[i];
                    if (j < r.Count) yield return r[j];
                }
            }
        }

        /// <summary>
        /// Cells are yielded column by column; a row shorter than ColumnCount has no cell in its missing columns.
        /// </summary>
        public static IEnumerable<DocumentTableCell> GetCellsColumnFirst(this ITable t) {
            var i = 0;
            while (i < t.ColumnCount) {
                foreach (var r in t) {
                    if (i < r.Count) yield return r[i];
                }
                i++;
            }
        }


        /// <summary>
        /// Row order, with each row's cells in sequence.
        /// </summary>
        public static IEnumerable<DocumentTableCell> GetCellsRowFirst(this ITable t) {
            return t.SelectMany(r => r);
        }
    }
}
