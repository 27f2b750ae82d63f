/*
 * Walks a document's chapters to report whether any text was edited and to list the edited
 * DocumentText items, checking table cells row by row and then a text block's heading and body.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.JukeDoX.Documents {
    public static class DocumentExtensions {

        public static bool IsModified(this IDocument self) {
            return self.Chapters.Any(x => x.IsModified());
        }

        public static IEnumerable<DocumentText> GetModified(this IDocument self) {
            foreach (var chapter in self.Chapters) {
                // The two type checks are not exclusive, so a chapter that is both ITable and
                // ITextBlock yields its cells first and then its heading and texts.
                if (chapter is ITable table) {
                    foreach (var cell in table.SelectMany(x => x)) {
                        if (cell.IsModified) {
                            yield return cell;
                        }
                    }
                }
                if (chapter is ITextBlock block) {
                    if (block.Heading.IsModified) {
                        yield return block.Heading;
                    }
                    if (block.Texts.IsModified) {
                        yield return block.Texts;
                    }
                }
            }
        }
    }
}
