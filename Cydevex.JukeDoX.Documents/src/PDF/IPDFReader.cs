/*
 * Contract for sources that produce the chapters of a PDF.
 */
using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents.PDF
{
    internal interface IPDFReader
    {
        IEnumerable<IChapter> GetChapters();
    }
}
