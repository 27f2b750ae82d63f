/*
 * Finds the bookmarks that enclose an element at sibling level: bookmark starts before it whose
 * matching end, by Id, comes after it. Null yields an empty sequence, and bookmarks inside nested
 * elements are not searched.
 */
using DocumentFormat.OpenXml;
using System.Collections.Generic;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.JukeDoX.Documents.Word
{
    static class OpenXmlElementExtension
    {
        public static IEnumerable<W.BookmarkStart> GetTargetBookmarkStart(this OpenXmlElement e)
        {
            if (e == null)
            {
                return Enumerable.Empty<W.BookmarkStart>();
            }

            var bookmarkStarts = e.ElementsBefore().OfType<W.BookmarkStart>();
            var bookmarkEnds = e.ElementsAfter().OfType<W.BookmarkEnd>();

            return bookmarkStarts.Where(b => bookmarkEnds.Any(a => a.Id.Value == b.Id.Value));
        }
    }
}
