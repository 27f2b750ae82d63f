/*
 * Turns an opened spreadsheet into chapters, one fixed-size grid of cells per worksheet. The
 * constructor loads the shared strings and maps each worksheet part by its relationship id.
 * GetChapters then walks the workbook's sheet list, skips entries with no matching part, and sizes
 * each grid by the used range, the setting minimums and the reach of anchored images. Every grid
 * slot becomes a cell with its text and the images covering it. GetRubies separately gathers
 * phonetic readings from the shared strings that ruby cells refer to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using System.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Cydevex.JukeDoX.Documents.Excel
{
    internal class XlsxReader
    {
        readonly SpreadsheetDocument doc;
        readonly string path;
        readonly ReaderSetting setting;
        readonly XlsxSharedStringTable sst;
        /// <summary>
        /// Worksheet parts keyed by their relationship id in the workbook part, which is what
        /// Sheet.Id holds, so sheets can be matched to parts.
        /// </summary>
        readonly Dictionary<string, WorksheetPart> wkpsDictionary;

        public XlsxReader(SpreadsheetDocument _doc, string _path, ReaderSetting setting)
        {
            {
                this.doc = _doc;
                this.path = _path;
                this.setting = setting;
                sst = new XlsxSharedStringTable(_doc);

                var wbp = doc.WorkbookPart;
                var wsps = doc.WorkbookPart.WorksheetParts;
                wkpsDictionary = wsps.ToDictionary(wsp => wbp.GetIdOfPart(wsp));
            }
        }

        /// <summary>
        /// Lazy: each enumeration builds the worksheets again.
        /// </summary>
        public IEnumerable<IChapter> GetChapters()
        {
            return GetWorkSheets();
        }

        /// <summary>
        /// Indexes outside the table are dropped before the indexer is used, so a reference to item
        /// 5 in a three-item table is skipped.
        /// </summary>
        internal IEnumerable<RubyInfo> GetRubies()
        {
            return GetRubyRefs()
                .Where(r => r >= 0 && r < sst.Count)
                .Select(r => sst[r])
                .SelectMany(si => si.GetRuby());
        }

        IEnumerable<XlsxWorkSheet> GetWorkSheets()
        {
            IEnumerable<Sheet> ss = doc.WorkbookPart.Workbook.Sheets.Elements<Sheet>()
                .Where(s => wkpsDictionary.ContainsKey(s.Id.Value));

            return ss.Select(s => CreateWorkSheet(s));
        }

        XlsxWorkSheet CreateWorkSheet(Sheet s)
        {
            string id = s.Id.Value;
            string name = s.Name.Value;
            WorksheetPart wspart = wkpsDictionary[id];
            Point point = GetDemension(wspart);
            // Positions are zero-based indexes, so a last position of (3, 9) gives 4 columns and
            // 10 rows unless the settings ask for more.
            int cc = Math.Max(point.X + 1, setting.MinColumnCount);
            int rc = Math.Max(point.Y + 1, setting.MinRowCount);
            XlsxImageReader image = new XlsxImageReader(wspart);
            var maxcc = Math.Max(cc, image.GetRight() + 1);
            var maxrc = Math.Max(rc, image.GetBottom() + 1);

            var rows = GetRows(wspart,image,maxcc,maxrc);

            // Rows are materialized here, so the worksheet holds the complete grid.
            return new XlsxWorkSheet(name, rows.ToList(),maxcc, maxrc);
        }

        Point GetDemension(WorksheetPart wspart)
        {
            // The dimension element is optional; without it the cells themselves give the last column and row.
            if (wspart.Worksheet.SheetDimension == null)
            {
                var ps = wspart.Worksheet.Descendants<Cell>().Select(c => c.GetPosition()).ToList();
                // DefaultIfEmpty makes a sheet with no cells give (0, 0), a one by one grid before
                // the minimums.
                return new Point(ps.Select(p => p.X).DefaultIfEmpty().Max(), ps.Select(p => p.Y).DefaultIfEmpty().Max());
            }
            // Only the end of the range counts: "A1:D10" gives "D10", and a single reference
            // without a colon is itself the last element.
            return wspart.Worksheet.SheetDimension.Reference.Value.Split(':').Last().ToExcelPosition();
        }

        IEnumerable<ITableRow> GetRows(WorksheetPart wspart, XlsxImageReader image, int cc, int rc)
        {
            var sd = wspart.Worksheet.GetFirstChild<SheetData>();
            if (sd != null)
            {
                // RowIndex is 1-based, so row 1 goes to slot 0; slots with no row stay null and
                // become empty rows, and rows past the grid size are dropped.
                Row[] idxToRows = new Row[rc];
                foreach (var r in sd.Elements<Row>())
                {
                    if (r.RowIndex == null) { continue; }
                    long index = (long)r.RowIndex.Value - 1;
                    if (index >= 0 && index < idxToRows.Length) { idxToRows[index] = r; }
                }
                // Every slot yields a row, so the grid always has rc rows of cc cells each.
                return idxToRows.Select((r, i) => CreateRow(r, i, cc, image));
            }
            else
            {
                return Enumerable.Empty<ITableRow>();
            }
        }

        XlsxRow CreateRow(Row r, int ri, int cc, XlsxImageReader image)
        {
            return new XlsxRow(GetCells(r, ri, cc, image).ToList(), ri);
        }

        IEnumerable<DocumentTableCell> GetCells(Row r, int ri, int cc, XlsxImageReader image)
        {
            // Same scheme for cells: missing positions stay null and become empty cells, positions
            // outside the grid are dropped, and a later cell at the same position overwrites an
            // earlier one.
            Cell[] cs = new Cell[cc];
            if (r != null)
            {
                foreach (var c in r.Elements<Cell>())
                {
                    var point = c.GetPosition();
                    if (point.X >= 0 && point.X < cs.Length) { cs[point.X] = c; }
                }
            }
            return cs.Select((c, i) => CreateCell(c, i, ri, image));
        }

        DocumentTableCell CreateCell(Cell c, int ci, int ri, XlsxImageReader image)
        {
            // Empty slots still receive images, so a picture over a blank cell is kept.
            if (c != null) { return new DocumentTableCell(c.GetValue(sst, setting), image.GetImageProviders(ci, ri).ToList(),ci,ri); }
            else { return new DocumentTableCell("", image.GetImageProviders(ci, ri).ToList(), ci, ri); }
        }

        /// <summary>
        /// Scans every cell of every listed worksheet; Distinct makes a shared string referred to
        /// by several cells give its readings once.
        /// </summary>
        int[] GetRubyRefs()
        {
            return doc.WorkbookPart.Workbook.Sheets.Elements<Sheet>()
                .Where(s => wkpsDictionary.ContainsKey(s.Id.Value))
                .Select(s => wkpsDictionary[s.Id.Value])
                .ToArray()
                .SelectMany(ws => ws.Worksheet.Descendants<Cell>())
                .Where(c => c.IsRubyCell())
                .Select(c => c.GetRubyRefers())
                .Distinct()
                .ToArray();
        }
    }
}
