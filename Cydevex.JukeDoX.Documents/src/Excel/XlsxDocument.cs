/*
 * Opens an Excel workbook from a temporary copy and exposes its core properties, its chapters and
 * its phonetic runs as an IDocument. The constructor and Reload both run Load and then Init, in
 * that order. Load sets doc, and Init reads doc to build an XlsxReader and the CoreProperties.
 * Chapters and Rubies are turned into lists straight away, so each Reload replaces them with fresh
 * snapshots rather than lazy queries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace Cydevex.JukeDoX.Documents.Excel
{
    /// <summary>
    /// Excelのブック。シートごとに一つの表のチャプターになる。
    /// </summary>
    public class XlsxDocument : IDocument
    {
        private readonly string origPath;

        /// <summary>
        /// Path of the temporary copy that doc is opened on. origPath keeps the user's file for the
        /// title fallback and for the reader.
        /// </summary>
        private string copyPath;
        private SpreadsheetDocument doc;
        /// <summary>
        /// May arrive null; Init replaces null with a default ReaderSetting before anything reads
        /// it.
        /// </summary>
        private ReaderSetting setting;

        public XlsxDocument(string _path, ReaderSetting _setting)
        {
            this.origPath = _path;
            this.setting = _setting;
            this.Load();
            this.Init();
        }

        public IChapters Chapters { get; private set; }

        public CultureInfo Locale => this.Properties.Language;

        public IProperties Properties { get; private set; }

        public string Title => GetTitle();

        /// <summary>
        /// The phonetic (furigana) runs of the shared strings that the sheets' cells use.
        /// </summary>
        public IList<RubyInfo> Rubies { get; private set; }

        public void Reload()
        {
            this.Load();
            this.Init();
        }

        /// <summary>
        /// Falls back to the file name when the stored title is blank, e.g. Title " " with origPath
        /// "Budget.xlsx" gives "Budget".
        /// </summary>
        string GetTitle()
        {
            var title = this.Properties.Title;
            if (string.IsNullOrWhiteSpace(title))
            {
                title = Path.GetFileNameWithoutExtension(this.origPath);
            }

            return title;
        }

        void Init()
        {
            if (this.setting == null)
            {
                this.setting = new ReaderSetting();
            }

            // The reader gets the original path, not copyPath, even though it reads from the
            // opened copy.
            var reader = new XlsxReader(this.doc, origPath, this.setting);

            this.Properties = CoreProperties.Load(this.doc.CoreFilePropertiesPart.GetStream());

            // ToList reads every chapter now, while doc is open, instead of on later enumeration.
            this.Chapters = new XlsxTables(reader.GetChapters().ToList());
            this.Rubies = reader.GetRubies().ToList();
        }

        /// <summary>
        /// Opens a temporary copy, as PptxDocument does, so the original is never touched.
        /// </summary>
        void Load()
        {
            var tempPath = Path.GetTempFileName();
            var extension = Path.GetExtension(this.origPath);

            // GetTempFileName already created an empty file, so the extension is appended to get a
            // distinct name, e.g. "tmp1A2B.tmp" becomes "tmp1A2B.tmp.xlsx".
            var newPath = tempPath + extension;

            // File.Copy without overwrite throws if newPath already exists.
            File.Copy(origPath, newPath);

            this.copyPath = newPath;

            // Clears attributes such as read-only carried over from the original, so the editable
            // open below is not refused.
            File.SetAttributes(newPath, FileAttributes.Normal);

            this.doc = SpreadsheetDocument.Open(newPath, true);
        }
    }
}
