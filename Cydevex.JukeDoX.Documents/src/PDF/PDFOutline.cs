/*
 * Represents one PDF outline chapter as a text block. Its name is the outline item's title and its
 * body is the given text, trimmed, while its heading is always empty.
 */
using java.io;
using java.util;
using org.apache.pdfbox.cos;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;
using org.apache.pdfbox.text;
using Serilog;
using Serilog.Events;
using Cydevex.JukeDoX.Documents.PowerPoint;
using System;
using System.Linq;


namespace Cydevex.JukeDoX.Documents.PDF
{
    /// <summary>
    /// PDFのアウトラインを章単位に読み込むためのクラス
    /// </summary>
    class PDFOutline : ITextBlock
    {
        readonly PDOutlineItem from;
        readonly PDOutlineItem to;

        public PDFOutline(PDOutlineItem from, PDOutlineItem to, int level, string text, PDDocument pdf)
        {
            this.from = from;
            this.to = to;

            this.Level = level;

            // A null from item and a blank title both fall back to the fixed default name below.
            this.Name = from?.getTitle();

            if (string.IsNullOrWhiteSpace(this.Name))
            {
                this.Name = "チャプター";
            }

            this.Heading = new DocumentText("", ImageProviders.Empty);
            // text must not be null, since Trim is called on it.
            this.Texts = new DocumentText(text.Trim(), ImageProviders.Empty);
        }

        public string Name { get; }
        public ChapterType Type => ChapterType.TextBlock;

        public DocumentText Heading { get; }
        public int Level { get; }
        public DocumentText Texts { get; }
    }
}
