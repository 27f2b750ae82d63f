/*
 * Two text holders for a span of a PDF outline, each keeping the start and end outline items and
 * the owning document. The first starts with empty text for a caller to fill in. The second takes
 * its text at construction, trimmed of surrounding whitespace. Neither yields any images.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;


namespace Cydevex.JukeDoX.Documents.PDF
{
    /// <summary>
    /// PDFのアウトライン付きの
    /// </summary>
    internal class PDFOutlineInfo : IText
    {
        public PDFOutlineInfo(PDOutlineItem from, PDOutlineItem to, PDDocument pdf)
        {
            this.from = from;
            this.to = to;
            this.pdf = pdf;
            // Starting from empty rather than null lets readers use Text before anything is
            // assigned.
            this.Text = "";
        }

        
        public string Text
        {
            get; set;
        }


        public IEnumerable<Stream> GetImages()
        {
            yield break;
        }


        private readonly PDOutlineItem from;
        private readonly PDDocument pdf;
        private readonly PDOutlineItem to;
    }

    /// <summary>
    /// PDFのアウトラインのテキストを表す
    /// </summary>
    internal class PDFOutlineTexts : IText
    {
        public PDFOutlineTexts(PDOutlineItem from ,PDOutlineItem to,string text , PDDocument pdf)
        {
            this.from = from;
            this.to = to;
            this.pdf = pdf;
            // Trim is called on the argument directly, so a null text throws
            // NullReferenceException here.
            this.Text = text.Trim();
        }
        
        public string Text { get; set; }

        public IEnumerable<Stream> GetImages()
        {
            yield break;
        }


        private readonly PDOutlineItem from;
        private readonly PDDocument pdf;
        private readonly PDOutlineItem to;
    }
}
