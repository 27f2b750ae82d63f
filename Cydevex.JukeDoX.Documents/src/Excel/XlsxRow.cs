/*
 * A grid row: its list of cells plus the zero-based row index it was built for.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;

namespace Cydevex.JukeDoX.Documents.Excel
{
    class XlsxRow : Collection<DocumentTableCell>, ITableRow
    {
        public XlsxRow(IList<DocumentTableCell> cs, int index) : base(cs) { Index = index; }
        public int Index { get; }
    }
}
