/*
 * Saves a document by picking a writer from the target path's extension. An unsupported extension,
 * or a type without a writer, returns false without writing anything.
 */
using Cydevex.JukeDoX.Documents.Text;
using Cydevex.JukeDoX.Documents.Word;

namespace Cydevex.JukeDoX.Documents {
    public class DocumentWriter {

        public bool Save(string path, IDocument d) {
            var t = DocumentTypes.GetSaveTypeFromPath(path);
            if (t == null) {
                return false;
            }
            var wr = GetWriter(t);
            if (wr == null) {
                return false;
            }
            return wr.Save(path, d);
        }

        private IDocumentWriter GetWriter(DocumentType t) {
            // Reference comparison against the shared DocumentTypes instances, which
            // GetSaveTypeFromPath returns.
            if (t == DocumentTypes.Docx) {
                return new DocxWriter();
            }
            if (t == DocumentTypes.Txt) {
                return new TextWriter();
            }
            return null;
        }
    }
}
