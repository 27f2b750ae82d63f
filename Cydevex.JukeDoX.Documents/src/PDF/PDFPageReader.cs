/*
 * Turns a PDFBox document into one chapter per page, in page order. Each page is wrapped in a
 * PDFPage only when the result is enumerated, so pdf must still be open at that time.
 */
using System.Collections.Generic;
using System.Linq;
using org.apache.pdfbox.pdmodel;

namespace Cydevex.JukeDoX.Documents.PDF
{
    /// <summary>
    /// One chapter per page, in page order.
    /// </summary>
    internal class PDFPageReader : IPDFReader
    {
        private readonly string path;
        private readonly PDDocument pdf;
        private readonly ReaderSetting setting;

        public PDFPageReader(PDDocument _pdf, string _path, ReaderSetting setting)
        {
            this.pdf = _pdf;
            this.path = _path;
            this.setting = setting;
        }

        public IEnumerable<IChapter> GetChapters()
        {
            var pages = pdf.getPages();
            // The page count is read once here. The index i runs from zero to count − 1.
            return Enumerable.Range(0, pages.getCount()).Select(i => new PDFPage(pages.get(i), i, pdf));
        }
    }
}
