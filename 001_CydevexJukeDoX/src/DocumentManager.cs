using System.Collections.Generic;
using System.Linq;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The files the user works on (FileList) and, for each one opened, its document, read
    /// through 005's DocumentFactory with the program's ReaderSetting.
    /// </summary>
    public class DocumentManager
    {
        private readonly DocumentFactory factory;
        private readonly Dictionary<FileListItem, IDocument> documents = new Dictionary<FileListItem, IDocument>();

        public DocumentManager(ReaderSetting setting)
        {
            factory = new DocumentFactory { ReaderSetting = setting };
        }

        public FileList.FileList FileList { get; } = new FileList.FileList();

        /// <summary>
        /// The file's document, read on the first call and kept. A failed read keeps nothing and
        /// gives its exception (or neither, for a type no reader takes).
        /// </summary>
        public DocumentReadResult Open(FileListItem item)
        {
            if (documents.TryGetValue(item, out var doc))
                return new DocumentReadResult(doc);
            var r = factory.GetDocument(item.FilePath);
            if (r.HasValue)
                documents[item] = r.Document;
            return r;
        }

        /// <summary>
        /// The document opened for the file, or null.
        /// </summary>
        public IDocument GetDocument(FileListItem item)
        {
            documents.TryGetValue(item, out var doc);
            return doc;
        }

        /// <summary>
        /// The listed files whose opened document holds edits not yet saved.
        /// </summary>
        public IEnumerable<FileListItem> GetModifiedItems()
        {
            return FileList.Where(i => documents.TryGetValue(i, out var d) && d.IsModified()).ToList();
        }
    }
}
