/*
 * Splits a PDF into chapters by walking its bookmark tree depth-first. It yields an optional
 * leading chapter for text before the first bookmark, then one chapter per bookmark with its
 * nesting depth. A chapter's text runs from its bookmark to the next bookmark in document order,
 * which is found through a child-to-parent map filled during the walk. Text below a bookmark comes
 * from a page region under its destination, and chapters that span pages join that tail, the whole
 * middle pages and the head of the next bookmark's page. SubtractString cuts trailing text off
 * longer text, and page and tail texts are memoized.
 */
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.destination;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;
using org.apache.pdfbox.text;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using _Rect2D = java.awt.geom.Rectangle2D; //ikvm
using _Float = java.awt.geom.Rectangle2D.Float; //ikvm

namespace Cydevex.JukeDoX.Documents.PDF
{
    internal class PDFOutlineReader : IPDFReader
    {
        private readonly string path;
        private readonly PDDocument pdf;
        private readonly ReaderSetting setting;
        /// <summary>
        /// Child-to-parent links, added as GetChapters descends; top-level bookmarks get no entry,
        /// which is where GetNextSibling stops climbing.
        /// </summary>
        private readonly Dictionary<PDOutlineItem, PDOutlineItem> parent = new Dictionary<PDOutlineItem, PDOutlineItem>();
        /// <summary>
        /// Whole-page text keyed by 1-based page number, filled by GetPageContent.
        /// </summary>
        private readonly Dictionary<Int32, string> pageCache = new Dictionary<Int32, string>();
        /// <summary>
        /// Text keyed by start bookmark, filled by GetFullTextOfOutline only for a non-null start.
        /// </summary>
        private readonly Dictionary<PDOutlineItem, string> fullCache = new Dictionary<PDOutlineItem, string>();
        /// <summary>
        /// Text below each bookmark on its destination page; a tail is needed both as its own
        /// chapter's start and as the previous chapter's end, and is stripped once.
        /// </summary>
        private readonly Dictionary<PDOutlineItem, string> belowCache = new Dictionary<PDOutlineItem, string>();

        public PDFOutlineReader(PDDocument _pdf, string _path, ReaderSetting setting)
        {
            this.pdf = _pdf;
            this.path = _path;
            this.setting = setting;
        }

        /// <summary>
        /// しおりからレイアウト解析する
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IChapter> GetChapters()
        {
            // A document without a catalog or outline yields no chapters; as an iterator, none of
            // this runs until the result is enumerated.
            PDDocumentOutline outline = pdf.getDocumentCatalog()?.getDocumentOutline();
            if (outline == null) yield break;

            PDOutlineItem first = outline.getFirstChild();
            // With no first bookmark the end bookmark is null and the tail is empty, so
            // SubtractString returns the full text and the whole document becomes this one
            // chapter.
            IChapter first_chapter = GetChapterBeforeFirstBookmark(first);
            if (first_chapter != null) yield return first_chapter;

            // Each top-level bookmark starts at level 0 and expands into itself followed by all
            // its descendants in pre-order.
            IEnumerable<IChapter> after_ch = new IterableWrapper(outline.children())
                                                      .OfType<PDOutlineItem>()
                                                      .SelectMany(c => GetChapters(c, 0))
                                                      ;
            foreach (IChapter c in after_ch) yield return c;
        }

        /// <summary>
        /// しおりから前までのテキストを取得する
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        private IChapter GetChapterBeforeFirstBookmark(PDOutlineItem f)
        {
            //しおり開始前最終位置の上部限界のテキストをローカル座標から取得する
            string text_from_home_to_outline = GetFullTextOfOutline(from: null, to: f);

            //しおり開始前のテキストから最終行のテキストを除去する
            string text_below_first_bookmark = GetTextBelowOutline(f);

            //テキストの減算をする
            string text_before_bookmark = SubtractString(text_from_home_to_outline, text_below_first_bookmark);

            // The text up to the first bookmark is whatever precedes the text below it;
            // whitespace-only means the bookmark sits at the very start, so there is no leading
            // chapter.
            if (String.IsNullOrWhiteSpace(text_before_bookmark)) return null;

            // from is null, so the chapter starts at the beginning of the document; level 0 puts
            // it beside the top-level bookmarks.
            return new PDFOutline(from: null, to: f, level: 0, text: text_before_bookmark, pdf: pdf);
        }

        /// <summary>
        /// 子要素のタイトルを出力する
        /// </summary>
        /// <param name="o"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private IEnumerable<IChapter> GetChapters(PDOutlineItem o, Int32 level)
        {
            // The bookmark's own chapter comes before any child's, so the output is in pre-order.
            yield return GetChapterSelf(o, level);

            IEnumerable<PDOutlineItem> all_child_outline = new IterableWrapper(o.children()).OfType<PDOutlineItem>();
            foreach (PDOutlineItem c in all_child_outline)
            {
                // Parent links must exist before a child's chapter is built, because
                // GetNextSibling climbs them when that child has no next sibling; ContainsKey
                // keeps a repeated visit from throwing in Add.
                if (!parent.ContainsKey(c)) parent.Add(c, o);
            }

            // Lazy: each child's subtree is walked only as the caller keeps enumerating, and each
            // deeper level gets level + 1.
            IEnumerable<IChapter> childs = all_child_outline.SelectMany(c => GetChapters(c, level + 1));

            foreach (IChapter item in childs) yield return item;
        }

        /// <summary>
        /// 自要素のタイトル出力する
        /// </summary>
        /// <param name="c"></param>
        /// <param name="level"></param>
        private IChapter GetChapterSelf(PDOutlineItem c, Int32 level)
        {
            // Page numbers are 1-based; a null page maps to the page count through GetPageNumber.
            var first_page = c.findDestinationPage(pdf);
            Int32 first_pagenum = GetPageNumber(first_page);

            // The result is discarded; the call fills belowCache for c, and both strip methods
            // read it back from there.
            GetTextBelowOutline(c);

            // The chapter ends where the next bookmark in document order begins; for a bookmark
            // with children that is its first child, so a parent's text stops there.
            PDOutlineItem next = GetNextBlock(c);

            // After the last bookmark next is null and the page number becomes the page count, so
            // the final chapter runs to the end of the document.
            var last_page = next?.findDestinationPage(pdf);
            Int32 last_pagenum = GetPageNumber(last_page);

            // Example: a bookmark and its next both on page 3 cut that page between them; a
            // bookmark on page 3 with next on page 6 joins the tail of page 3, pages 4 and 5, and
            // the head of page 6.
            return (first_pagenum == last_pagenum) ? StripFromSamepage(c, next, level) : StripFromOtherepage(c, first_pagenum, next, last_pagenum, level);
        }

        /// <summary>
        /// Both tails lie on the same page, so removing the next bookmark's tail from this one
        /// leaves the text between them; with next null the tail is empty and all of c's tail is
        /// kept.
        /// </summary>
        private IChapter StripFromSamepage(PDOutlineItem c, PDOutlineItem next, Int32 level)
        {
            string title = GetTextBelowOutline(c);
            string body_end = GetTextBelowOutline(next);
            string body = SubtractString(title, body_end);
            return new PDFOutline(from: c, to: next, level: level, text: body, pdf: pdf);
        }

        private IChapter StripFromOtherepage(PDOutlineItem c, Int32 firstPagenum, PDOutlineItem next, Int32 lastPageNum, Int32 level)
        {
            // The rest of the first page below this bookmark opens the chapter.
            string title = GetTextBelowOutline(c);

            // With no next bookmark lastPageNum is the page count, so the full last page closes
            // the chapter.
            string body_end = (next != null) ? GetTextAboveOutline(next) : GetPageContent(lastPageNum);

            string[] other = GetContentsBetweenPages(firstPagenum, lastPageNum).ToArray();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(title);
            foreach (var str in other)
            {
                sb.AppendLine(str);
            }
            // For a next bookmark at the very top of its page the head text is empty, and only a
            // line break is added.
            sb.AppendLine(body_end);

            return new PDFOutline(from: c, to: next, level: level, text: sb.ToString(), pdf: pdf);
        }

        private IEnumerable<string> GetContentsBetweenPages(Int32 startPageNum, Int32 endPageNum)
        {
            // Both ends are exclusive: pages 3 and 6 yield pages 4 and 5, and adjacent pages yield
            // nothing.
            for (Int32 i = startPageNum + 1; i < endPageNum; i++)
            {
                yield return GetPageContent(i);
            }
        }

        /// <summary>
        /// ページ番号を返す
        /// </summary>
        /// <param name="fp"></param>
        /// <returns></returns>
        private Int32 GetPageNumber(PDPage fp)
        {
            PDPageTree pages = pdf.getPages();

            // A null page, as for a missing next bookmark, means the last page; otherwise the
            // zero-based index becomes 1-based, and a page not in the tree gives 0.
            if (fp == null) return pages.getCount();
            else return pages.indexOf(fp) + 1;
        }

        /// <summary>
        /// PDFのしおりの次のしおりかしおりの子要素を返す
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private PDOutlineItem GetNextBlock(PDOutlineItem c)
        {
            // Returns the pre-order successor: the first child if there is one, else the next
            // sibling at this level or higher up.
            if (c == null) return null;
            if (c.hasChildren()) return c.getFirstChild();
            return GetNextSibling(c);
        }

        /// <summary>
        /// PDFのしおりの兄弟要素かしおりの子要素の親の兄弟要素(再帰)を返す
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private PDOutlineItem GetNextSibling(PDOutlineItem c)
        {
            if (c == null) return null;
            PDOutlineItem next = c.getNextSibling();
            if (next != null) return next;

            //親がいない
            if (!parent.ContainsKey(c)) return null;

            // Example: for the last child of the last child of A, the climb goes up two parents
            // and returns A's next sibling, or null if A is the last top-level bookmark.
            return GetNextSibling(parent[c]);
        }

        /// <summary>
        /// ページの文字列を取得する
        /// </summary>
        /// <param name="pagenum"></param>
        /// <returns></returns>
        private string GetPageContent(Int32 pagenum)
        {
            try
            {
                // Cached per page number; a page whose strip throws is logged, returned as empty
                // and not cached, so it is tried again on the next call.
                if (pageCache.ContainsKey(pagenum)) return pageCache[pagenum];
                PDFTextStripper stripper = GetPDFTextStripper();
                // Setting start and end to the same page limits the strip to that one page.
                stripper.setStartPage(pagenum);
                stripper.setEndPage(pagenum);
                pageCache[pagenum] = stripper.getText(pdf);
                return pageCache[pagenum];
            }
            catch (Exception e)
            {
                Log.Logger.Here().Error(e, ""); ;
                return "";
            }
        }

        /// <summary>
        /// PDFのしおりの範囲の文字列を取得する
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private string GetOutlineContent(PDOutlineItem o)
        {
            // Used when a destination has no position to cut at; this result is cached by the
            // caller through belowCache, not here.
            PDFTextStripper stripper = GetPDFTextStripper();
            stripper.setStartBookmark(o);
            stripper.setEndBookmark(o);
            return stripper.getText(pdf);
        }

        /// <summary>
        /// テキストからテキストを削除する
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sub"></param>
        /// <returns></returns>
        private string SubtractString(string source, string sub)
        {
            // Removes sub from the end of source; when source is no longer than sub nothing can
            // precede it, so "" comes back even if the two differ.
            if (source.Length <= sub.Length)
                return ""; //アウトライン内にテキストが無い

            // Exact suffix: "Intro\nBody" minus "Body" gives "Intro\n", and an empty sub keeps all
            // of source.
            if (source.EndsWith(sub))
                return source.Substring(0, source.Length - sub.Length);

            // Whitespace at the edges of sub is tolerated by cutting at the last occurrence of the
            // trimmed text: "A\nB\n\n" minus " B \n" cuts at index 2 and returns "A\n".
            string trimedSub = sub.Trim();
            if (source.Contains(trimedSub))
            {
                int indexOf = source.LastIndexOf(trimedSub);
                return source.Substring(0, indexOf);
            }

            // Reached only with a non-empty trimmed sub, because an empty one is contained in any
            // source, so ReadLine returns a line; that first line is searched backward from where
            // it would end if sub sat at the end of source.
            using (StringReader sr = new StringReader(trimedSub))
            {
                string line = sr.ReadLine();
                int indexOf = source.LastIndexOf(
                   value: line,
                   startIndex: source.Length - trimedSub.Length + line.Length
                );

                //第一行目が見つかった場合
                if (indexOf > -1)
                    return source.Substring(0, indexOf);
            }
            // If even the first line is missing, as many characters as the trimmed sub has are cut
            // off the end.
            return source.Substring(0, source.Length - trimedSub.Length);
        }

        /// <summary>
        /// 指定したアウトラインの範囲のテキストを全行取得する
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        private string GetFullTextOfOutline(PDOutlineItem from, PDOutlineItem to)
        {
            try
            {
                // A null start means the beginning of the document; it is handled separately
                // because a Dictionary key can't be null.
                if (from == null)
                {
                    PDFTextStripper tmpStripper = GetPDFTextStripper();
                    tmpStripper.setStartBookmark(from);
                    tmpStripper.setEndBookmark(to);
                    return tmpStripper.getText(pdf);
                }

                // Cached by the start bookmark; a failed strip is logged and gives "" without
                // being cached.
                if (fullCache.ContainsKey(from)) return fullCache[from];

                PDFTextStripper stripper = GetPDFTextStripper();
                stripper.setStartBookmark(from);
                stripper.setEndBookmark(to);
                fullCache[from] = stripper.getText(pdf);
                return fullCache[from];
            }
            catch (Exception e)
            {
                Log.Logger.Here().Error(e, "");
                return "";
            }
        }

        /// <summary>
        /// 指定しおりの上にあるテキストを取得する
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private string GetTextAboveOutline(PDOutlineItem o)
        {
            // No bookmark means there is no text above it.
            if (o == null) return "";

            PDFTextStripper stripper = GetPDFTextStripper();
            stripper.setStartBookmark(o);
            stripper.setEndBookmark(o);
            string text = stripper.getText(pdf);

            string textBelowOutline = GetTextBelowOutline(o);

            // The bookmark's text minus the part below its destination leaves what sits above it
            // on the page.
            return SubtractString(text, textBelowOutline);
        }

        /// <summary>
        /// 指定しおりの下にあるテキストを取得する
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private string GetTextBelowOutline(PDOutlineItem o)
        {
            // A null bookmark, as after the last one, has nothing below it and isn't cached, since
            // null can't be a key.
            if (o == null) return "";

            if (belowCache.ContainsKey(o)) return belowCache[o];
            // Memoized per bookmark, including an empty result from a failed strip, so a failure
            // is logged only once.
            belowCache[o] = GetTextBelowOutlineImpl(o);
            return belowCache[o];
        }

        /// <summary>
        /// 指定しおりの下にあるテキストを取得する
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private string GetTextBelowOutlineImpl(PDOutlineItem o)
        {
            PDDestination d = o.getDestination();
            try
            {
                //Y軸Z軸(高さ,左)で限定する形
                if (d is PDPageXYZDestination) return OnPDPageXYZDestination(d as PDPageXYZDestination);

                //X軸Y軸(左下)で限定する形
                if (d is PDPageFitRectangleDestination) return OnPDPageFitRectangleDestination(d as PDPageFitRectangleDestination);

                //Y軸Z軸(高さ,左)で限定する形
                if (d is PDPageFitWidthDestination) return OnPDPageFitWidthDestination(d as PDPageFitWidthDestination);

                // Only the three positioned kinds above are cut by region; any other destination,
                // including a null one, falls back to the bookmark's own strip.
                return GetOutlineContent(o);
            }
            catch (Exception e)
            {
                Log.Logger.Here().Error(e, ""); ;
                return "";
            }
        }

        /// <summary>
        /// 指定ページの指定した座標より下のテキストを取得する
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private string OnPDPageXYZDestination(PDPageXYZDestination xyz)
        {
            // The region name only has to match between addRegion and getTextForRegion;
            // extractRegions reads just the destination's page, so the tail never spans pages.
            PDFTextStripperByArea stripper = GetPDFTextStripperByArea();
            stripper.addRegion("destination", GetRectangleBelowDestination(xyz));
            stripper.extractRegions(xyz.getPage());
            return stripper.getTextForRegion("destination");
        }

        /// <summary>
        /// 指定ページの指定したX軸Y軸(左下)より下のテキストを取得する
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private _Rect2D GetRectangleBelowDestination(PDPageXYZDestination xyz)
        {
            var mbox = xyz.getPage().getMediaBox();
            float left = 0f;
            // The rectangle is in top-left-origin coordinates while getTop is in PDF bottom-left
            // space: with a 792pt page and top 700 this gives y=92 and height 700. A top the
            // bookmark leaves unset reads as -1 and stands for the top of the page.
            float top = xyz.getTop() == -1 ? mbox.getHeight() : xyz.getTop();
            var height = mbox.getHeight() - top;
            float width = mbox.getWidth();
            return new _Float(left, height, width, top);
        }

        /// <summary>
        /// 指定ページの上から指定したY軸Z軸(高さ,左)より下のテキストを取得する
        /// </summary>
        /// <param name="fitR"></param>
        /// <returns></returns>
        private string OnPDPageFitRectangleDestination(PDPageFitRectangleDestination fitR)
        {
            PDFTextStripperByArea stripper = GetPDFTextStripperByArea();
            stripper.addRegion("destination", GetRectangleBelowDestination(fitR));
            stripper.extractRegions(fitR.getPage());
            return stripper.getTextForRegion("destination");
        }

        /// <summary>
        /// 指定ページの上から指定したY軸Z軸(高さ,左)より下のテキストを取得する
        /// </summary>
        /// <param name="fitR"></param>
        /// <returns></returns>
        private _Rect2D GetRectangleBelowDestination(PDPageFitRectangleDestination fitR)
        {
            var mbox = fitR.getPage().getMediaBox();
            float left = 0f;
            // Example: an 842pt page with top 600 gives y 242 and height 600, a full-width band
            // from the destination down to the bottom edge.
            var height = mbox.getHeight() - fitR.getTop(); //height - top = bottom
            float width = mbox.getWidth();
            float top = fitR.getTop();
            return new _Float(left, height, width, top);
        }

        /// <summary>
        /// 指定ページの下から指定したY軸左(高さ,左)より上のテキストを取得する
        /// </summary>
        /// <param name="fitW"></param>
        /// <returns></returns>
        private string OnPDPageFitWidthDestination(PDPageFitWidthDestination fitW)
        {
            PDFTextStripperByArea stripper = GetPDFTextStripperByArea();
            stripper.addRegion("destination", GetRectangleBelowDestination(fitW));
            stripper.extractRegions(fitW.getPage());
            return stripper.getTextForRegion("destination");
        }

        /// <summary>
        /// 指定ページの下から指定したY軸左(高さ,左)より上のテキストを取得する
        /// </summary>
        /// <param name="fitW"></param>
        /// <returns></returns>
        private _Rect2D GetRectangleBelowDestination(PDPageFitWidthDestination fitW)
        {
            var mbox = fitW.getPage().getMediaBox();
            float left = 0f;
            // An unset top (-1), as with XYZ, stands for the top of the page.
            float top = fitW.getTop() == -1 ? mbox.getHeight() : fitW.getTop();
            // Example: a 612x792 page with top 500 gives y 292 and height 500, spanning the full
            // width from the destination down to the bottom.
            var height = mbox.getHeight() - top; //height - top = bottom
            float width = mbox.getWidth();
            return new _Float(left, height, width, top);
        }

        /// <summary>
        /// 指定ページの底から上限指定したX軸左のテキストを取得する
        /// </summary>
        /// <param name="fitH"></param>
        private string OnPDPageFitHeightDestination(PDPageFitHeightDestination fitH)
        {
            PDFTextStripperByArea stripper = GetPDFTextStripperByArea();
            stripper.addRegion("destination", GetRectangleBelowDestination(fitH));
            stripper.extractRegions(fitH.getPage());
            return stripper.getTextForRegion("destination");
        }

        /// <summary>
        /// 指定ページの底から上限指定したX軸左のテキストを取得する
        /// </summary>
        /// <param name="fitH"></param>
        /// <returns></returns>
        private _Rect2D GetRectangleBelowDestination(PDPageFitHeightDestination fitH)
        {
            var mbox = fitH.getPage().getMediaBox();
            // Only the left edge comes from the destination; the region keeps the full page height
            // from the top.
            float left = fitH.getLeft();
            float width = mbox.getWidth();
            float height = mbox.getHeight();
            float top = 0;
            return new _Float(left, top, width, height);
        }

        /// <summary>
        /// 指定ページの全文を取得する
        /// </summary>
        /// <param name="fit"></param>
        private string OnPDPageFitDestination(PDPageFitDestination fit)
        {
            PDFTextStripperByArea stripper = GetPDFTextStripperByArea();
            stripper.addRegion("destination", GetRectangleBelowDestination(fit));
            stripper.extractRegions(fit.getPage());
            return stripper.getTextForRegion("destination");
        }

        /// <summary>
        /// 指定ページの全文を取得する
        /// </summary>
        /// <param name="fit"></param>
        /// <returns></returns>
        private _Rect2D GetRectangleBelowDestination(PDPageFitDestination fit)
        {
            // Covers the whole media box, so the whole page's text is returned.
            var mbox = fit.getPage().getMediaBox();
            float left = 0f;
            float top = 0f;
            float width = mbox.getWidth();
            float height = mbox.getHeight();
            return new _Float(left, top, width, height);
        }

        /// <summary>
        /// 指定ページの上部から下部までのテキストを取得する
        /// </summary>
        /// <param name="d"></param>
        private string OnPDDestination(PDDestination d)
        {
            // A destination that isn't tied to a page gives an empty string.
            if (d is PDPageDestination)
            {
                PDPageDestination p = d as PDPageDestination;
                PDFTextStripperByArea stripper = GetPDFTextStripperByArea();
                stripper.addRegion("destination", GetRectangleBelowDestination(p));
                stripper.extractRegions(p.getPage());
                return stripper.getTextForRegion("destination");
            }
            return "";
        }

        /// <summary>
        /// 指定ページのテキストの底辺の矩形を取得する
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private _Rect2D GetRectangleBelowDestination(PDPageDestination p)
        {
            var mbox = p.getPage().getMediaBox();
            float left = 0f;
            float top = 0;
            float width = mbox.getWidth();
            float height = mbox.getHeight();
            return new _Float(left, top, width, height);
        }

        private static PDFTextStripperByArea GetPDFTextStripperByArea()
        {
            PDFTextStripperByArea stripper = new PDFTextStripperByArea();
            // Both factories sort by position, so whole-page and region strips come out in the
            // same reading order, which SubtractString's suffix matching depends on.
            stripper.setSortByPosition(true);
            return stripper;
        }

        private static PDFTextStripper GetPDFTextStripper()
        {
            // A new stripper on each call, because a stripper holds its page and bookmark range as
            // state.
            PDFTextStripper stripper = new PDFTextStripper();
            stripper.setSortByPosition(true);
            return stripper;
        }
    }
}
