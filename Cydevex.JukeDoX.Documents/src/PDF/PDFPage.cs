/*
 * Turns one PDF page into a text block named after its 1-based page number, with an empty heading.
 * Its body is the text a position-sorted strip finds on that page, together with one image
 * provider for each XObject in the page's resources. Images are decoded lazily:
 * PdfPageImageProvider reads its XObject only when GetImage is called and returns the encoded
 * bytes in a MemoryStream, or null.
 */
using org.apache.pdfbox.cos;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.graphics.image;
using org.apache.pdfbox.text;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using javax.imageio;
using java.awt.image;
using java.io;

namespace Cydevex.JukeDoX.Documents.PDF
{
    internal class PDFPage : ITextBlock
    {
      
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        /// <param name="index"></param>
        /// <param name="pdf"></param>
        public PDFPage(PDPage page, Int32 index, PDDocument pdf)
        {
            this.Page = page;
            this.PDF = pdf;
            this.PDF.getDocumentCatalog().getPages();

            // index is zero-based: index 0 gives page 1, named "ページ1", and the strip below covers
            // only that page.
            var pageNumber = index + 1;
            this.Name = $"ページ{pageNumber}";
            this.Heading = new DocumentText("", ImageProviders.Empty);

            DerivPDFTextStripper stripper = new DerivPDFTextStripper();
            stripper.setSortByPosition(true);
            stripper.setStartPage(pageNumber);
            stripper.setEndPage(pageNumber);
            string body = stripper.getText(pdf);
            // ToList fixes the list of providers; the images themselves are decoded only when
            // GetImage is called.
            this.Texts = new DocumentText(body, GetImages(page).ToList());
        }

        /// <summary>
        /// ページ
        /// </summary>
        public PDPage Page { get; }

        /// <summary>
        /// PDFドキュメント
        /// </summary>
        public PDDocument PDF { get; }
        public string Name { get; }
        public ChapterType Type => ChapterType.TextBlock;
        public DocumentText Heading { get; }
        public Int32 Level => 1;
        public DocumentText Texts { get; }

        private static IEnumerable<IImageProvider> GetImages(PDPage page)
        {
            PDResources r = page.getResources();
            // Each XObject name becomes a provider, form XObjects included; a non-image one gives
            // null from GetImage instead of being filtered out here.
            return new IterableWrapper(r.getXObjectNames()).OfType<COSName>().Select(n => new PdfPageImageProvider(n, r)).Where(s => s != null);
        }
    }

    internal class PdfPageImageProvider : IImageProvider
    {
        private readonly COSName _n;
        private readonly PDResources _r;

        public PdfPageImageProvider(COSName n, PDResources r)
        {
            _n = n;
            _r = r;
        }

        public Stream GetImage()
        {
            // A non-image XObject, such as a form, gives null, so callers must handle null.
            if (!_r.isImageXObject(_n)) return null;
            try
            {
                BufferedImage bImage = (_r.getXObject(_n) as PDImageXObject).getImage();

                // byte配列に変換
                java.io.ByteArrayOutputStream _outputStream = new java.io.ByteArrayOutputStream();

                // Keeps ImageIO from buffering through temporary files; this setting applies to
                // ImageIO across the whole process.
                ImageIO.setUseCache(false);
                // Re-encodes as JPEG, whatever the stored image format, so lossless images come
                // back lossy; one with an alpha channel, which the JPEG writer refuses, as PNG.
                if (!ImageIO.write(bImage, "jpg", _outputStream)) ImageIO.write(bImage, "png", _outputStream);
                return new MemoryStream(_outputStream.toByteArray());
            }
            catch (Exception e)
            {
                // Any failure in decoding or encoding is logged and gives null, the same result as
                // a non-image XObject.
                Log.Logger.Here().Error(e,"");
                return null;
            }
        }
    }
}
