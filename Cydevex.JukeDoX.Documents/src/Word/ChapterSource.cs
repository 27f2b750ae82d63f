using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents.Word
{
    /// <summary>
    /// The parts of one chapter: a heading with the paragraphs that follow it, a leading block
    /// with no heading, or a single table.
    /// </summary>
    internal class ChapterSource
    {
        public Paragraph Headding { get; set; }

        public IList<Paragraph> Texts { get; set; }

        public Table Table { get; set; }
    }
}
