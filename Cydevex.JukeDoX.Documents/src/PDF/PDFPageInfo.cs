/*
 * Pairs a PDF page with its index and a text slot that starts empty for later filling. It returns
 * no images.
 */
using System.IO;
using System.Collections.Generic;
using org.apache.pdfbox.pdmodel;

namespace Cydevex.JukeDoX.Documents.PDF
{
    /// <summary>
    /// PDFのページを表すクラスです。
    /// </summary>
    internal class PDFPageInfo : IText
    {
        public PDFPageInfo(PDPage page,int index)
        {
            this.Page = page;
            this.Index = index;
            // Initialised to empty so Text is never null before assignment.
            this.Text = "";
        }
        public int Index
        {
            private set;get;
        }
        public PDPage Page
        {
            private set ;get;
        }
        public string Text
        {
            get;set;
        }

        public IEnumerable<Stream> GetImages()
        {
            yield break;
        }
    }
}
