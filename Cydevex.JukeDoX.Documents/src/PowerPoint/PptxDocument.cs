/*
 * Opens a PowerPoint file by copying it to a temp file and opening the copy with the Open XML SDK,
 * then reads its core properties and turns each slide into a chapter. The constructor and Reload
 * run Load before Init, because Init reads the opened package. The title falls back to the file
 * name when the core properties give none.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using Cydevex.JukeDoX.Documents.OpenXML;

namespace Cydevex.JukeDoX.Documents.PowerPoint
{
    public class PptxDocument : IDocument

    {
        private readonly string origPath;

        private string copyPath;
        private PresentationDocument doc;
        private ReaderSetting setting;

        /// <summary>
        /// No ruby data is read from presentations, so this is always empty.
        /// </summary>
        public IList<RubyInfo> Rubies { get; } = new RubyInfo[] { };

        public PptxDocument(string _path, ReaderSetting _setting)
        {
            this.origPath = _path;
            this.setting = _setting;
            this.Load();
            this.Init();
        }

        public IChapters Chapters { get; private set; }

        /// <summary>
        /// 言語文化をプロパティの設定値として返す
        /// 情報が足りない場合はunknownを返す
        /// </summary>
        public CultureInfo Locale => this.Properties.Language;

        public IProperties Properties { get; private set; }

        /// <summary>
        /// プロパティからタイトルを引いてく
        /// 読めない場合は名称から取ってくる
        /// </summary>
        public string Title => GetTitle();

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
                title = System.IO.Path.GetFileNameWithoutExtension(this.origPath);
            }

            return title;
        }

        void Init()
        {
            if (this.setting == null)
            {
                this.setting = new ReaderSetting();
            }

            // Created after a null setting has been replaced, so the reader always gets a setting
            // object.
            PptxReader reader = new PptxReader(this.doc, origPath, this.setting);

            this.Properties = CoreProperties.Load(this.doc.CoreFilePropertiesPart.GetStream());

            // Slides copies the reader's lazy sequence into a list, so every slide is built here,
            // once per Init.
            this.Chapters = new Slides(reader.GetChapters());
        }

        void Load()
        {
            // A reload first closes the copy read before, then deletes it and the empty file
            // that GetTempFileName made for its name.
            if (this.doc != null)
            {
                this.doc.Dispose();
                File.Delete(this.copyPath);
                File.Delete(Path.ChangeExtension(this.copyPath, null));
            }
            var tempPath = Path.GetTempFileName();
            var extension = Path.GetExtension(this.origPath);

            var newPath = tempPath + extension;

            File.Copy(origPath, newPath);

            this.copyPath = newPath;

            // Clears attributes copied from the original, such as read-only, so the editable open
            // and a later delete of the copy can succeed.
            File.SetAttributes(newPath, FileAttributes.Normal);

            // Opened editable, but on the temp copy, so changes made through this package land on
            // the copy rather than the original.
            this.doc = PresentationDocument.Open(newPath, true);
        }
    }
}
