/*
 * Registry of file formats with their display names and wildcard extensions, used to build open
 * and save dialog filters and to match a path to a format. Load and save lists are separate
 * sequences. The path lookups walk a list in order and return the first type with a pattern ending
 * in the file's extension. DocumentType builds its filter text once, in its constructor, from the
 * description and extensions.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents {
    public static class DocumentTypes {

        /// <summary>
        /// DocumentWriter compares against these instances by reference, so the lookups must hand
        /// back these same objects.
        /// </summary>
        public static DocumentType CSV = new DocumentType(DocumentFormat.Csv, "CSV", new[] { "*.csv" });
        public static DocumentType Daisy = new DocumentType(DocumentFormat.Daisy, "Daisy", new[] { "*.opf", "ncc.*" });
        public static DocumentType Docx = new DocumentType(DocumentFormat.Docx, "Word", new[] { "*.docx", "*.docm", "*.jdx" });
        public static DocumentType Eml = new DocumentType(DocumentFormat.Eml, "Mail", new[] { "*.eml" });
        public static DocumentType Epub = new DocumentType(DocumentFormat.Epub, "Epub", new[] { "*.epub" });
        public static DocumentType Pdf = new DocumentType(DocumentFormat.Pdf, "Pdf", new[] { "*.pdf", "*.wwf" });
        public static DocumentType Pptc = new DocumentType(DocumentFormat.Pptx, "PowerPoint", new[] { "*.pptx", "*.pptm" });
        public static DocumentType RSS = new DocumentType(DocumentFormat.RSS, "RSS", new[] { "*.rdf", "*.xml" });
        public static DocumentType Rtf = new DocumentType(DocumentFormat.Rtf, "Ritch Text", new[] { "*.rtf" });
        public static DocumentType Txt = new DocumentType(DocumentFormat.Txt, "Text", new[] { "*.txt" });
        public static DocumentType Xlsx = new DocumentType(DocumentFormat.Xlsx, "Excel", new[] { "*.xlsx", "*.xlsm" });

        public static string GetLoadFilter() {
            var allExt = string.Join(";", GetLoadSuppurtedTypes().SelectMany(s => s.Extensions));
            // The first filter pair combines every load pattern joined by semicolons, and each
            // type's own "Description (patterns)|patterns" pair follows it.
            var all = "全ての対応ファイル" + "|" + allExt;
            var filters = GetLoadSuppurtedTypes().Select(l => l.Filter);
            var others = string.Join("|", filters);
            return all + "|" + others;
        }

        /// <summary>
        /// Load-supported types in lookup order. Daisy, Epub, RSS and Rtf are defined but absent,
        /// so neither the filter nor the path lookups offer them.
        /// </summary>
        public static IEnumerable<DocumentType> GetLoadSuppurtedTypes() {
            yield return Docx;
            yield return Pptc;
            yield return Pdf;
            yield return Eml;
            yield return Txt;
            yield return Xlsx;
            yield return CSV;
        }

        public static DocumentType GetLoadTypeFromPath(string path) {
            var ext = Path.GetExtension(path);
            foreach (var t in GetLoadSuppurtedTypes()) {
                // Matching uses EndsWith on the pattern, so ".docx" matches "*.docx". A path with
                // no extension has ext "", which would match every pattern, so the Length check
                // rejects it.
                if (ext.Length > 0 && t.Extensions.Any(e => e.EndsWith(ext, System.StringComparison.CurrentCultureIgnoreCase))) {
                    return t;
                }
            }
            return null;
        }

        public static string GetSaveFillter() {
            var fs = GetSaveSuppurtedTypes().Select(l => l.Filter);
            return string.Join("|", fs);
        }

        public static IEnumerable<DocumentType> GetSaveSuppurtedTypes() {
            // Only Docx and Txt can be saved, and DocumentWriter has a writer for exactly these
            // two.
            yield return Docx;
            yield return Txt;
        }

        public static DocumentType GetSaveTypeFromPath(string path) {
            var ext = Path.GetExtension(path);
            foreach (var t in GetSaveSuppurtedTypes()) {
                if (ext.Length > 0 && t.Extensions.Any(e => e.EndsWith(ext, System.StringComparison.CurrentCultureIgnoreCase))) {
                    return t;
                }
            }
            return null;
        }

        public static bool IsLoadType(string path) {
            // Same test as GetLoadTypeFromPath, returning only whether a type was found.
            var ext = Path.GetExtension(path);
            foreach (var t in GetLoadSuppurtedTypes()) {
                if (ext.Length > 0 && t.Extensions.Any(e => e.EndsWith(ext, System.StringComparison.CurrentCultureIgnoreCase))) {
                    return true;
                }
            }
            return false;
        }
    }

    public class DocumentType {

        public DocumentType(DocumentFormat format, string description, IEnumerable<string> extensions) {
            Format = format;
            Description = description;
            // ToArray copies the given sequence, so the pattern list stays fixed even if the
            // caller's collection changes later.
            Extensions = extensions.ToArray();
            // Filter is computed once here; setting Extensions or Description later through a
            // subclass does not refresh it.
            Filter = GetFilter();
        }

        public string Description {
            get;
            protected set;
        }

        public string[] Extensions {
            get;
            protected set;
        }

        public string Filter {
            get;
            protected set;
        }

        public DocumentFormat Format {
            get;
            protected set;
        }

        protected string GetFilter() {
            var shown = string.Join(", ", Extensions);
            var patterns = string.Join(";", Extensions);
            // For example, the Word type gives "Word (*.docx, *.docm, *.jdx)|*.docx;*.docm;*.jdx".
            return string.Format("{0} ({1})|{2}", Description, shown, patterns);
        }
    }
}
