/*
 * Wraps a list of chapters as the IChapters collection that documents expose.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cydevex.JukeDoX.Documents.CSV
{
    internal class CSVChapters: Collection<IChapter>, IChapters
    {
        public CSVChapters(IList<IChapter> cs) : base(cs)
        {
        }
    }
}
