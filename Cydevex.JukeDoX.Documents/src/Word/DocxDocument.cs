/*
 * Opens a Word document from a temporary copy and exposes its properties, its chapters and its
 * ruby words as an IDocument. The constructor and Reload both run Load and then Init. Load closes
 * and deletes any earlier copy before making a new one, and Init reads the core properties and the
 * body from doc. DocxSplitter divides the body into ChapterSource parts, and each part becomes a
 * DocxTable when it holds a table or a DocxTextBlock otherwise. Ruby pairs are gathered from the
 * whole body and de-duplicated with RubyInfoComparer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.JukeDoX.Documents.Word
{
    /// <summary>
    /// Word文書。見出しごとのチャプターと、設定によっては表のチャプターからなる。
    /// </summary>
    public class DocxDocument : IDocument
    {
        private readonly string origPath;

        /// <summary>
        /// Kept so that the next Load can delete this copy and the temporary file its name came
        /// from.
        /// </summary>
        private string copyPath;
        private WordprocessingDocument doc;
        /// <summary>
        /// May arrive null; Init replaces null with a default ReaderSetting.
        /// </summary>
        private ReaderSetting setting;

        public DocxDocument(string _path, ReaderSetting _setting)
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
        /// The document's ruby (w:ruby) words and readings, each pair once.
        /// </summary>
        public IList<RubyInfo> Rubies { get; private set; }

        public void Reload()
        {
            this.Load();
            this.Init();
        }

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

            this.Properties = CoreProperties.Load(this.doc.CoreFilePropertiesPart.GetStream());

            var body = this.doc.MainDocumentPart.Document.Body;
            // A part with a Table becomes a table chapter even if it also has text; all other
            // parts become text blocks.
            var chapters = new DocxSplitter(this.setting).Split(body)
                .Select(cs => cs.Table != null ? (IChapter)new DocxTable(cs.Table, this.setting) : new DocxTextBlock(cs, this.setting));
            // ToList runs the split and builds every chapter now, while doc is open.
            this.Chapters = new DocxChapters(chapters.ToList());

            // Descendants also finds ruby nested inside tables. A missing base or missing ruby
            // text gives a null Word or Reading instead of failing.
            this.Rubies = body.Descendants<W.Ruby>()
                .Select(r => new RubyInfo { Word = r.RubyBase?.InnerText, Reading = r.RubyContent?.InnerText })
                .Distinct(new RubyInfoComparer())
                .ToList();
        }

        /// <summary>
        /// Opens a temporary copy, as PptxDocument does, so the original is never touched.
        /// </summary>
        void Load()
        {
            // A reload first closes the copy read before, then deletes it and the empty file
            // that GetTempFileName made for its name.
            if (this.doc != null)
            {
                // Dispose must come first, because the open package holds the copy and File.Delete
                // would fail on it.
                this.doc.Dispose();
                File.Delete(this.copyPath);
                // ChangeExtension with null strips the last extension, e.g. "tmp1A2B.tmp.docx"
                // becomes "tmp1A2B.tmp", the name GetTempFileName returned.
                File.Delete(Path.ChangeExtension(this.copyPath, null));
            }
            var tempPath = Path.GetTempFileName();
            var extension = Path.GetExtension(this.origPath);

            // Appending the extension gives a name distinct from the empty file GetTempFileName
            // created.
            var newPath = tempPath + extension;

            File.Copy(origPath, newPath);

            this.copyPath = newPath;

            // Clears a read-only attribute copied from the original, so the editable open below is
            // not refused.
            File.SetAttributes(newPath, FileAttributes.Normal);

            this.doc = WordprocessingDocument.Open(newPath, true);
        }
    }

    /// <summary>
    /// Collection&lt;T&gt; built from a list wraps that list rather than copying it. Init passes a
    /// fresh list, so nothing else shares it.
    /// </summary>
    internal class DocxChapters : Collection<IChapter>, IChapters
    {
        public DocxChapters(IList<IChapter> e) : base(e)
        {
        }
    }
}
