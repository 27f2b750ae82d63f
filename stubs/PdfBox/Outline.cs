// Stand-in for PDFBox's outline (bookmark) and destination classes
// (org.apache.pdfbox.pdmodel.interactive.documentnavigation.*) through IKVM: only the members that
// JukeDoX's PDF reader calls, read from PdfPig's bookmarks.
using System.Collections.Generic;
using System.Linq;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.destination;
using UglyToad.PdfPig.Outline;
using UglyToad.PdfPig.Outline.Destinations;

namespace org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline
{
    /// <summary>A node with child bookmarks.</summary>
    public abstract class PDOutlineNode
    {
        internal List<PDOutlineItem> Children { get; } = new List<PDOutlineItem>();

        public bool hasChildren() => Children.Count > 0;

        public PDOutlineItem getFirstChild() => Children.FirstOrDefault();

        public java.lang.Iterable children() => new java.util.ListIterable(Children);

        internal void AddChildren(IEnumerable<BookmarkNode> nodes, PDDocument doc)
        {
            foreach (var n in nodes)
            {
                var item = new PDOutlineItem(n, doc);
                if (Children.Count > 0)
                {
                    Children[Children.Count - 1].Next = item;
                }
                Children.Add(item);
                item.AddChildren(n.Children, doc);
            }
        }
    }

    /// <summary>The document's bookmark tree.</summary>
    public class PDDocumentOutline : PDOutlineNode
    {
        /// <summary>Null when the document has no bookmarks.</summary>
        internal static PDDocumentOutline Read(PDDocument doc)
        {
            if (!doc.Pig.TryGetBookmarks(out var bookmarks) || bookmarks.Roots.Count == 0)
            {
                return null;
            }
            var outline = new PDDocumentOutline();
            outline.AddChildren(bookmarks.Roots, doc);
            return outline;
        }
    }

    /// <summary>One bookmark. Made once per document, so instances can be dictionary keys.</summary>
    public class PDOutlineItem : PDOutlineNode
    {
        private readonly string title;
        private readonly PDPageDestination destination;

        internal PDOutlineItem(BookmarkNode node, PDDocument doc)
        {
            title = node.Title;
            if (node is DocumentBookmarkNode d)
            {
                destination = PDPageDestination.Create(d.Destination, doc.Pages.Get(d.PageNumber));
            }
        }

        internal PDOutlineItem Next { get; set; }

        public string getTitle() => title;

        public PDOutlineItem getNextSibling() => Next;

        /// <summary>Null for a bookmark that opens no page of this document (a link, say).</summary>
        public PDDestination getDestination() => destination;

        /// <summary>
        /// The doc argument is ignored here: only a page destination read with the bookmark gives a
        /// page. PDFBox instead uses the document to resolve named destinations and GoTo actions
        /// into a page.
        /// </summary>
        public PDPage findDestinationPage(PDDocument doc) => destination?.getPage();
    }
}

namespace org.apache.pdfbox.pdmodel.interactive.documentnavigation.destination
{
    public abstract class PDDestination
    {
    }

    /// <summary>
    /// A place on a page. Coordinates are PDF user space (y grows upwards); one the bookmark leaves
    /// unset reads as -1.
    /// </summary>
    public abstract class PDPageDestination : PDDestination
    {
        private readonly PDPage page;

        protected PDPageDestination(PDPage page, ExplicitDestinationCoordinates c)
        {
            this.page = page;
            Left = ToInt(c?.Left);
            Top = ToInt(c?.Top);
        }

        internal int Left { get; }

        internal int Top { get; }

        public PDPage getPage() => page;

        private static int ToInt(double? v) => v.HasValue ? (int)v.Value : -1;

        internal static PDPageDestination Create(ExplicitDestination d, PDPage page)
        {
            if (page == null || d == null)
            {
                return null;
            }
            switch (d.Type)
            {
                case ExplicitDestinationType.XyzCoordinates:
                    return new PDPageXYZDestination(page, d.Coordinates);
                case ExplicitDestinationType.FitHorizontally:
                case ExplicitDestinationType.FitBoundingBoxHorizontally:
                    return new PDPageFitWidthDestination(page, d.Coordinates);
                case ExplicitDestinationType.FitVertically:
                case ExplicitDestinationType.FitBoundingBoxVertically:
                    return new PDPageFitHeightDestination(page, d.Coordinates);
                case ExplicitDestinationType.FitRectangle:
                    return new PDPageFitRectangleDestination(page, d.Coordinates);
                default:
                    return new PDPageFitDestination(page, d.Coordinates);
            }
        }
    }

    public class PDPageXYZDestination : PDPageDestination
    {
        internal PDPageXYZDestination(PDPage page, ExplicitDestinationCoordinates c) : base(page, c) { }

        public int getTop() => Top;

        public int getLeft() => Left;
    }

    public class PDPageFitDestination : PDPageDestination
    {
        internal PDPageFitDestination(PDPage page, ExplicitDestinationCoordinates c) : base(page, c) { }
    }

    public class PDPageFitWidthDestination : PDPageDestination
    {
        internal PDPageFitWidthDestination(PDPage page, ExplicitDestinationCoordinates c) : base(page, c) { }

        public int getTop() => Top;
    }

    public class PDPageFitHeightDestination : PDPageDestination
    {
        internal PDPageFitHeightDestination(PDPage page, ExplicitDestinationCoordinates c) : base(page, c) { }

        public int getLeft() => Left;
    }

    public class PDPageFitRectangleDestination : PDPageDestination
    {
        internal PDPageFitRectangleDestination(PDPage page, ExplicitDestinationCoordinates c) : base(page, c) { }

        public int getTop() => Top;

        public int getLeft() => Left;
    }
}
