/*
 * Builds one table row as a list of cells. Each cell keeps its text, the images from its direct
 * paragraphs, its column index and the given row index.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.Word
{
    internal class DocxTableRow : Collection<DocumentTableCell>, ITableRow
    {
        public DocxTableRow(TableRow row, int index)
        {
            this.TableRow = row;
            this.Index = index;

            foreach (var c in this.TableRow.Elements<TableCell>().Select((c, i) => (c, i)))
            {
                var cell = new DocumentTableCell(
                    c.c.InnerText,
                    c.c.Elements<Paragraph>().SelectMany(p => ImageGetter.ImageProviders(p)).ToList(),
                    c.i,
                    this.Index);
                this.Add(cell);
            }
        }

        public TableRow TableRow { get; }
        public int Index { get; }
    }
}
