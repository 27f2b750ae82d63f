// Stand-in for PDFBox's text extraction (org.apache.pdfbox.text: PDFTextStripper,
// PDFTextStripperByArea) through IKVM: only the members that JukeDoX's PDF reader calls, built on
// PdfPig's letters and words. Lines end in "\r\n" and each page ends with one more, as PDFBox
// writes them on Windows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Util;

namespace org.apache.pdfbox.text
{
    public class PDFTextStripper
    {
        internal const string LineSeparator = "\r\n";

        internal bool SortByPosition { get; private set; }
        private int startPage = 1;
        private int endPage = int.MaxValue;
        private PDOutlineItem startBookmark;
        private PDOutlineItem endBookmark;

        /// <summary>
        /// The text of the pages in range: from the start page (1-based) to the end page, and
        /// from the start bookmark's page to the end bookmark's page where those are set.
        /// </summary>
        public virtual string getText(PDDocument doc)
        {
            var first = Math.Max(startPage, BookmarkPage(doc, startBookmark, 1));
            var last = Math.Min(endPage, BookmarkPage(doc, endBookmark, doc.getPages().getCount()));
            var sb = new StringBuilder();
            for (var n = first; n <= last; n++)
            {
                var page = doc.Pages.Get(n);
                if (page != null)
                {
                    sb.Append(PageText(page.Page, null, SortByPosition));
                    sb.Append(LineSeparator);
                }
            }
            return sb.ToString();
        }

        public void setSortByPosition(bool newSortByPosition) => SortByPosition = newSortByPosition;

        public void setStartPage(int startPageValue) => startPage = startPageValue;

        public void setEndPage(int endPageValue) => endPage = endPageValue;

        public void setStartBookmark(PDOutlineItem startBookmarkValue) => startBookmark = startBookmarkValue;

        public void setEndBookmark(PDOutlineItem endBookmarkValue) => endBookmark = endBookmarkValue;

        /// <summary>A bookmark's 1-based page; the fallback when it is unset or opens no page.</summary>
        private static int BookmarkPage(PDDocument doc, PDOutlineItem bookmark, int fallback)
        {
            var page = bookmark?.findDestinationPage(doc);
            return page == null ? fallback : page.Number;
        }

        /// <summary>
        /// The page's words as lines. With sortByPosition the lines go from the top of the page
        /// down and the words in a line from left to right; without it they keep the order the
        /// page draws them. inRegion, where given, takes a point in page space with y growing
        /// downwards (x, y from the top left of the media box) and keeps the letters whose baseline
        /// start lies in it.
        /// </summary>
        internal static string PageText(Page page, Func<double, double, bool> inRegion, bool sortByPosition)
        {
            var box = page.MediaBox.Bounds;
            IReadOnlyList<Letter> letters = page.Letters;
            if (inRegion != null)
            {
                letters = letters.Where(l => inRegion(l.StartBaseLine.X - box.Left, box.Top - l.StartBaseLine.Y)).ToList();
            }
            var words = DefaultWordExtractor.Instance.GetWords(letters).Where(w => !string.IsNullOrWhiteSpace(w.Text));
            if (sortByPosition)
            {
                words = words.OrderByDescending(Baseline).ThenBy(w => w.BoundingBox.Left);
            }
            var sb = new StringBuilder();
            var line = new List<Word>();
            foreach (var w in words)
            {
                // A word whose baseline is within half its height of the line's stays on the line.
                if (line.Count > 0 && Math.Abs(Baseline(line[0]) - Baseline(w)) > Math.Max(1, w.BoundingBox.Height / 2))
                {
                    AppendLine(sb, line, sortByPosition);
                    line.Clear();
                }
                line.Add(w);
            }
            if (line.Count > 0)
            {
                AppendLine(sb, line, sortByPosition);
            }
            return sb.ToString();
        }

        private static double Baseline(Word w) => w.Letters[0].StartBaseLine.Y;

        private static void AppendLine(StringBuilder sb, List<Word> line, bool sortByPosition)
        {
            var ordered = sortByPosition ? line.OrderBy(w => w.BoundingBox.Left) : (IEnumerable<Word>)line;
            sb.Append(string.Join(" ", ordered.Select(w => w.Text)));
            sb.Append(LineSeparator);
        }
    }

    /// <summary>Text of named regions of one page.</summary>
    public class PDFTextStripperByArea : PDFTextStripper
    {
        private readonly Dictionary<string, java.awt.geom.Rectangle2D> regions = new Dictionary<string, java.awt.geom.Rectangle2D>();
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        public void addRegion(string regionName, java.awt.geom.Rectangle2D rect) => regions[regionName] = rect;

        /// <summary>Fills the text of every region from the page.</summary>
        public void extractRegions(PDPage page)
        {
            foreach (var r in regions)
            {
                texts[r.Key] = PageText(page.Page, r.Value.contains, SortByPosition);
            }
        }

        /// <summary>Null for a region that was not extracted.</summary>
        public string getTextForRegion(string regionName)
        {
            return texts.TryGetValue(regionName, out var t) ? t : null;
        }
    }
}
