/*
 * Reports whether one chapter has edited text, checking table cells in parallel and then a text
 * block's heading and body, and returning as soon as an edit is found.
 */
using System.Linq;

namespace Cydevex.JukeDoX.Documents {
    public static class IChapterExtension {

        public static bool IsModified(this IChapter self) {
            if (self is ITable table) {
                var modified = table.SelectMany(x => x).AsParallel().Any(x => x.IsModified);
                if (modified) {
                    return true;
                }
            }
            if (self is ITextBlock block) {
                if (block.Heading.IsModified) {
                    return true;
                }
                if (block.Texts.IsModified) {
                    return true;
                }
            }
            return false;
        }
    }
}
