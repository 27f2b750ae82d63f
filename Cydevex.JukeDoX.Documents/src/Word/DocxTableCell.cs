/*
 * Wraps a Word table cell with its row and column position. The text is the cell's inner text, and
 * images are gathered paragraph by paragraph.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.Word
{
    /// <summary>
    /// Docx表のセルを表すクラスです。
    /// </summary>
    internal class DocxTableCell: ITableCell
    {
        public DocxTableCell(TableCell tablecell, int row, int column)
        {
            this.TableCell = tablecell;
            this.RowIndex = row;
            this.ColumnIndex = column;
            // InnerText concatenates the text of all descendants directly, so the cell's
            // paragraphs are not separated in Text.
            this.Text = tablecell.InnerText;
        }
        public int ColumnIndex
        {
            private set; get;
        }

        public int RowIndex
        {
            private set; 
            get;
        }

        public TableCell TableCell
        {
            private set; get;
        }
        public string Text
        {
            get;set;
        }

        public IEnumerable<Stream> GetImages()
        {
            // Elements searches only direct Paragraph children, so paragraphs inside nested tables
            // are not visited.
            return this.TableCell.Elements<Paragraph>().SelectMany((Paragraph p) =>
            {
                return p.GetImages();
            });
        }
    }
}
