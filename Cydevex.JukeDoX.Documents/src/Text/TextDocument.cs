/*
 * Reads a plain text file straight from its path, with no temp copy, and exposes it as one chapter
 * plus any Aozora ruby entries found in it. Reload simply runs Init again, which rereads the file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.Text
{
    public class TextDocument : IDocument

    {
        private readonly string origPath;
        private ReaderSetting setting;

        public TextDocument(string _path, ReaderSetting _setting)
        {
            this.origPath = _path;
            this.setting = _setting;
            this.Init();
        }

        public IChapters Chapters { get; private set; }

        public CultureInfo Locale { get; private set; }

        public IProperties Properties { get; private set; }

        public string Title => GetTitle();

        public IList<RubyInfo> Rubies { get; private set; }

        public void Reload()
        {
            this.Init();
        }

        string GetTitle()
        {
            // The title always comes from the file name; Properties is not consulted.
            var title = Path.GetFileNameWithoutExtension(this.origPath);

            return title;
        }

        void Init()
        {
            if(this.setting == null)
            {
                this.setting = new ReaderSetting();
            }

            TextReader reader = new TextReader(this.origPath, this.setting);

            this.Properties = new FileProperties(origPath);
            this.Chapters = reader.GetChapters();
            // ToArray runs the ruby search once per Init rather than on every enumeration.
            this.Rubies = reader.GetRubies().ToArray();
        }
    }
}
