/*
 * Holds a workbook's chapters, built from its sheets, as one IChapters collection.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents.Excel
{
    class XlsxTables : Collection<IChapter>, IChapters
    {
        public XlsxTables(IList<IChapter> e) : base(e) { }
    }
}
