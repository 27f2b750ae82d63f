/*
 * Holds one parsed CSV value and its row and column position as a table cell. The text can be
 * changed later, but no images are ever produced.
 */
using System.Collections.Generic;
using System.IO;

namespace Cydevex.JukeDoX.Documents.CSV
{
    internal class CSVTableCell: ITableCell
    {
        public CSVTableCell(string s , int rowindex , int columnindex)
        {
            this.Text = s;
            this.RowIndex = rowindex;
            this.ColumnIndex = columnindex;
        }
        public int ColumnIndex
        {
            private set;get;
        }

        public int RowIndex
        {
            private set; get;
        }

        public string Text
        {
            get; set;
        }

        /// <summary>
        /// Yields nothing, so callers get an empty sequence rather than null.
        /// </summary>
        public IEnumerable<Stream> GetImages()
        {
            yield break;
           
        }
    }
}
