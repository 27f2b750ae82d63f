// Stand-in for PDFBox's document model (org.apache.pdfbox.cos, .pdmodel, .pdmodel.common,
// .pdmodel.graphics, .pdmodel.graphics.image) through IKVM: only the members that JukeDoX's PDF
// reader calls, handing on to PdfPig.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using org.apache.pdfbox.pdmodel.common;
using org.apache.pdfbox.pdmodel.graphics;
using org.apache.pdfbox.pdmodel.graphics.image;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Tokens;
using UglyToad.PdfPig.XObjects;
using Pig = UglyToad.PdfPig;

namespace org.apache.pdfbox.cos
{
    /// <summary>A PDF name; two names with the same text are equal.</summary>
    public sealed class COSName
    {
        internal COSName(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public string getName() => Name;

        public override bool Equals(object obj) => obj is COSName n && n.Name == Name;

        public override int GetHashCode() => Name.GetHashCode();

        public override string ToString() => "COSName{" + Name + "}";
    }
}

namespace org.apache.pdfbox.pdmodel
{
    /// <summary>
    /// A loaded PDF. Pages and outline items are made once at load, so the same page or item is
    /// always the same instance.
    /// </summary>
    public class PDDocument
    {
        private readonly PDDocumentCatalog catalog;

        private PDDocument(Pig.PdfDocument doc)
        {
            Pig = doc;
            var pages = Enumerable.Range(1, doc.NumberOfPages).Select(n => new PDPage(this, n)).ToList();
            Pages = new PDPageTree(pages);
            catalog = new PDDocumentCatalog(this);
        }

        internal Pig.PdfDocument Pig { get; }

        internal PDPageTree Pages { get; }

        /// <summary>Reads the whole file into memory, so the file is not held open.</summary>
        public static PDDocument load(java.io.File file)
        {
            return new PDDocument(UglyToad.PdfPig.PdfDocument.Open(File.ReadAllBytes(file.Path)));
        }

        public void close() => Pig.Dispose();

        public PDDocumentCatalog getDocumentCatalog() => catalog;

        public PDPageTree getPages() => Pages;

        public PDDocumentInformation getDocumentInformation() => new PDDocumentInformation(Pig.Information);
    }

    public class PDDocumentCatalog
    {
        private readonly PDDocument doc;
        private readonly PDDocumentOutline outline;

        internal PDDocumentCatalog(PDDocument doc)
        {
            this.doc = doc;
            outline = PDDocumentOutline.Read(doc);
        }

        public PDPageTree getPages() => doc.Pages;

        /// <summary>Null when the document has no bookmarks.</summary>
        public PDDocumentOutline getDocumentOutline() => outline;

        /// <summary>The /Lang entry of the catalog, or null.</summary>
        public string getLanguage()
        {
            var d = doc.Pig.Structure.Catalog.CatalogDictionary;
            return d.TryGet(NameToken.Lang, out StringToken s) ? s.Data : null;
        }
    }

    /// <summary>The /Info dictionary; missing entries are null.</summary>
    public class PDDocumentInformation
    {
        private readonly Pig.Content.DocumentInformation info;

        internal PDDocumentInformation(Pig.Content.DocumentInformation info)
        {
            this.info = info;
        }

        public string getTitle() => info.Title;
        public string getAuthor() => info.Author;
        public string getSubject() => info.Subject;
        public string getKeywords() => info.Keywords;
        public string getCreator() => info.Creator;
    }

    public class PDPageTree
    {
        private readonly IList<PDPage> pages;

        internal PDPageTree(IList<PDPage> pages)
        {
            this.pages = pages;
        }

        public int getCount() => pages.Count;

        /// <summary>0-based, or -1 when the page is not in this document.</summary>
        public int indexOf(PDPage page) => pages.IndexOf(page);

        /// <summary>0-based.</summary>
        public PDPage get(int pageIndex) => pages[pageIndex];

        internal PDPage Get(int pageNumber) => pageNumber >= 1 && pageNumber <= pages.Count ? pages[pageNumber - 1] : null;
    }

    public class PDPage
    {
        private readonly Lazy<Page> page;

        internal PDPage(PDDocument doc, int number)
        {
            Number = number;
            page = new Lazy<Page>(() => doc.Pig.GetPage(number));
        }

        /// <summary>1-based page number.</summary>
        internal int Number { get; }

        internal Page Page => page.Value;

        public PDResources getResources() => new PDResources(Page);

        public PDRectangle getMediaBox() => new PDRectangle(Page.MediaBox.Bounds);
    }

    /// <summary>
    /// The page's image XObjects. PdfPig gives the images a page draws but not their resource
    /// names, so each gets the name "Im" and its 1-based place in drawing order.
    /// </summary>
    public class PDResources
    {
        private readonly Dictionary<cos.COSName, XObjectImage> images;

        internal PDResources(Page page)
        {
            images = page.GetImages().OfType<XObjectImage>()
                .Select((img, i) => new { img, i })
                .ToDictionary(x => new cos.COSName("Im" + (x.i + 1)), x => x.img);
        }

        public java.lang.Iterable getXObjectNames() => new java.util.ListIterable(images.Keys.ToList());

        public bool isImageXObject(cos.COSName name) => images.ContainsKey(name);

        public PDXObject getXObject(cos.COSName name)
        {
            return images.TryGetValue(name, out var img) ? new PDImageXObject(img) : null;
        }
    }
}

namespace org.apache.pdfbox.pdmodel.common
{
    public class PDRectangle
    {
        private readonly Pig.Core.PdfRectangle r;

        internal PDRectangle(Pig.Core.PdfRectangle r)
        {
            this.r = r;
        }

        public float getWidth() => (float)r.Width;

        public float getHeight() => (float)r.Height;
    }
}

namespace org.apache.pdfbox.pdmodel.graphics
{
    public abstract class PDXObject
    {
    }
}

namespace org.apache.pdfbox.pdmodel.graphics.image
{
    public class PDImageXObject : PDXObject
    {
        private readonly IPdfImage image;

        internal PDImageXObject(IPdfImage image)
        {
            this.image = image;
        }

        /// <summary>
        /// The image as PNG where PdfPig can decode it, else its stored bytes (a DCT image is a
        /// JPEG file as it stands).
        /// </summary>
        public java.awt.image.BufferedImage getImage()
        {
            if (image.TryGetPng(out var png))
            {
                return new java.awt.image.BufferedImage(png);
            }
            return new java.awt.image.BufferedImage(image.RawBytes.ToArray());
        }
    }
}
