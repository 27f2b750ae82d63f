using Serilog;

namespace Cydevex.JukeDoX.Documents.Word
{
    /// <summary>
    /// Writes a document to a docx file by handing it to InternalDocxWriter.
    /// </summary>
    public class DocxWriter : IDocumentWriter
    {
        public bool Save(string path, IDocument _data)
        {
            var writer = new InternalDocxWriter(path, _data);
            writer.Save();
            // Returns true whenever Save returns without throwing.
            return true;
        }
    }
}
