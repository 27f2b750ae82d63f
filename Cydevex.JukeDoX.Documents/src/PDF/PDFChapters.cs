/*
 * Exposes a list of chapters through the chapters interface, as a Collection that wraps the given
 * list rather than copying it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cydevex.JukeDoX.Documents.PDF
{
    internal class PDFChapters : Collection<IChapter>, IChapters
    {
        public PDFChapters(IList<IChapter> e) : base(e)
        {
        }
    }
}
