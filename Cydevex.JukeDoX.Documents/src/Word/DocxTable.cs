/*
 * Wraps a Word table as a list of rows. Each row is given its zero-based position. Row and column
 * counts are computed once when the table is built.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.Word
{
    internal class DocxTable : Collection<ITableRow>, ITable
    {
        private readonly ReaderSetting setting;
        private readonly Table table;

        public DocxTable(Table table, ReaderSetting sett)
        {
            this.table = table;
            this.setting = sett;

            foreach (var (r, i) in this.table.Elements<TableRow>().Select((r, i) => (r, i)))
            {
                var row = new DocxTableRow(r, i);
                this.Add(row);

            }

            this.RowCount = this.Count();
            // The column count is the cell count of the widest row, so shorter rows have fewer
            // cells than ColumnCount.
            this.ColumnCount = this.Max(r => r.Count());
        }

        public string Name
        {
            get
            {
                // The name is the text of the first paragraph anywhere in the table, usually the
                // first cell. A fixed label is used when that text is missing or blank.
                var text = this.table.Descendants<Paragraph>().FirstOrDefault()?.InnerText;
                if (string.IsNullOrWhiteSpace(text))
                {
                    return "テーブル";
                }
                else
                {
                    return text;
                }
            }
        }

        public ChapterType Type => ChapterType.Table;

        /// <summary>
        /// 列の数
        /// </summary>
        public int ColumnCount { get; }

        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount { get; }

    }
}
