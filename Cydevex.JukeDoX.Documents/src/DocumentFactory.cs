/*
 * Opens a file as an IDocument. The path's extension picks a DocumentType, the type's format picks
 * the reader class, and each reader gets the factory's ReaderSetting. The outcome is wrapped in
 * DocumentReadResult, which holds either the document or the exception that stopped it.
 */
using Cydevex.JukeDoX.Documents.CSV;
using Cydevex.JukeDoX.Documents.Excel;
using Cydevex.JukeDoX.Documents.Mail;
using Cydevex.JukeDoX.Documents.PDF;
using Cydevex.JukeDoX.Documents.PowerPoint;
using Cydevex.JukeDoX.Documents.Word;
using System;

namespace Cydevex.JukeDoX.Documents {
    /// <summary>
    /// HasValue depends only on Document, so default(DocumentReadResult) and a result built from an
    /// exception both report false. Check Exception to tell them apart.
    /// </summary>
    public struct DocumentReadResult {

        public DocumentReadResult(IDocument doc) {
            Document = doc;
            Exception = null;
        }

        public DocumentReadResult(Exception ex) {
            Document = null;
            Exception = ex;
        }

        public IDocument Document {
            get;
        }

        public Exception Exception {
            get;
        }

        public bool HasValue => Document != null;
    }

    public class DocumentFactory {

        public ReaderSetting ReaderSetting {
            get;
            set;
        } = new ReaderSetting();


        public DocumentReadResult GetDocument(string path) {
            // The outer catch covers the type lookup; for example, a null path makes ext.Length
            // throw inside GetLoadTypeFromPath.
            try {
                var t = DocumentTypes.GetLoadTypeFromPath(path);
                if (t == null) {
                    // An unsupported extension returns default, which carries no document and no
                    // exception.
                    return default;
                }
                try {
                    // A reader constructor that throws is logged and returned as a failed result
                    // rather than rethrown.
                    return new DocumentReadResult(GetDocument(path, t));
                } catch (Exception ex) {
                    Serilog.Log.Logger.Here().Error(ex, "");
                    return new DocumentReadResult(ex);
                }
            } catch (Exception ex) {
                Serilog.Log.Logger.Here().Error(ex, "");
                return new DocumentReadResult(ex);
            }
        }

        private IDocument GetDocument(string path, DocumentType t) {
            switch (t.Format) {
                // Formats without a reader here (Unknown, Rtf, Epub, Daisy, RSS) give null, which
                // the public GetDocument wraps into a result with HasValue false and no Exception.
                case DocumentFormat.Unknown:
                    return null;
                case DocumentFormat.Docx:
                    return new DocxDocument(path, ReaderSetting);
                case DocumentFormat.Xlsx:
                    return new XlsxDocument(path, ReaderSetting);
                case DocumentFormat.Pptx:
                    return new PptxDocument(path, ReaderSetting);
                case DocumentFormat.Pdf:
                    return new PDFDocument(path, ReaderSetting);
                case DocumentFormat.Eml:
                    return new EmlDocument(path, ReaderSetting);
                case DocumentFormat.Rtf:
                    return null;
                case DocumentFormat.Txt:
                    return new Text.TextDocument(path, ReaderSetting);
                case DocumentFormat.Csv:
                    return new CSVDocument(path, ReaderSetting);
                case DocumentFormat.Epub:
                    return null;
                case DocumentFormat.Daisy:
                    return null;
                case DocumentFormat.RSS:
                    return null;
            }
            return null;
        }
    }
}
