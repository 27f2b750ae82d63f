/*
 * Opens a PDF by copying it to a temp file and loading the copy with PDFBox, then builds its
 * properties and chapter list from that copy. The constructor and Reload both run Load before
 * Init, because Init reads the loaded document. Chapters come from the outline when the setting
 * asks for it and the outline yields any; otherwise they come from the page reader. The title
 * falls back to the file name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;


namespace Cydevex.JukeDoX.Documents.PDF
{
    public class PDFDocument : IDocument
    {
        private readonly string origPath;

        private string copyPath;
        private PDDocument pdf;
        private ReaderSetting setting;

        /// <summary>
        /// No ruby data is read from PDFs, so this stays an empty array.
        /// </summary>
        public IList<RubyInfo> Rubies { get; } = new RubyInfo[] { };

        public PDFDocument(string _path, ReaderSetting _setting)
        {
            this.origPath = _path;
            this.setting = _setting;
            this.Load();
            this.Init();
        }

        public IChapters Chapters { get; private set; }

        /// <summary>
        /// Valid only after Init has set Properties.
        /// </summary>
        public CultureInfo Locale => this.Properties.Language;

        public IProperties Properties { get; private set; }

        public string Title => GetTitle();

        public void Reload()
        {
            this.Load();
            this.Init();
        }

        /// <summary>
        /// The page reader can be reached two ways: directly when outline mode is off, and as the
        /// fallback when the outline gives zero chapters.
        /// </summary>
        private IList<IChapter> GetChapterList()
        {
            if (this.setting.PdfOutlineMode)
            {
                var r = new PDFOutlineReader(this.pdf, origPath, setting);

                var lst = r.GetChapters().ToList<IChapter>();

                //アウトライン機能が使われて無いかもれないので、
                //その時は単純なPDF構造に従うやり方も実装しておく
                if (lst.Count > 0)
                {
                    return lst;
                }


                var pr = new PDFPageReader(this.pdf, origPath, setting);

                return pr.GetChapters().ToList<IChapter>();
            }
            else
            {
                var pr = new PDFPageReader(this.pdf, origPath, setting);

                return pr.GetChapters().ToList<IChapter>();
            }
        }

        string GetTitle()
        {
            // A null, empty or blank title falls back to the file name, e.g. report.pdf gives
            // report.
            var title = this.Properties.Title;
            if (string.IsNullOrWhiteSpace(title))
            {
                title = Path.GetFileNameWithoutExtension(this.origPath);
            }

            return title;
        }

        void Init()
        {
            // A null setting becomes a default one here, before GetChapterList reads
            // PdfOutlineMode.
            if (this.setting == null)
            {
                this.setting = new ReaderSetting();
            }

            this.Properties = new PDFProperties(this.pdf);

            this.Chapters = new PDFChapters(this.GetChapterList());
        }

        void Load()
        {
            // A reload first closes the copy read before, then deletes it and the empty file
            // that GetTempFileName made for its name.
            if (this.pdf != null)
            {
                this.pdf.close();
                File.Delete(this.copyPath);
                File.Delete(Path.ChangeExtension(this.copyPath, null));
            }
            var tempPath = Path.GetTempFileName();
            var extension = Path.GetExtension(this.origPath);

            var newPath = tempPath + extension;

            // The original is not handed to PDFBox; every later read goes to this copy.
            File.Copy(origPath, newPath);

            this.copyPath = newPath;

            // Clears attributes copied from the original, such as read-only, so the File.Delete
            // calls of a later reload can remove the copy.
            File.SetAttributes(this.copyPath, FileAttributes.Normal);

            var f = new java.io.File(this.copyPath);
            this.pdf = PDDocument.load(f);
        }
    }
}
