/*
 * Represents a CSV file as a document with a single table chapter. The constructor and Reload both
 * run Init, which re-reads the file at origPath through CSVReader. Init replaces Properties and
 * Chapters with fresh objects each time. Title and Locale are computed on every access from the
 * current Properties.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.CSV
{
    public class CSVDocument : IDocument
    {
        /// <summary>
        /// An empty array, so Rubies always reports zero items, and trying to add to it throws
        /// NotSupportedException.
        /// </summary>
        public IList<RubyInfo> Rubies { get; } = new RubyInfo[0];

        private readonly string origPath;

        private ReaderSetting setting;
  
        public CSVDocument(string _path, ReaderSetting _setting)
        {
            origPath = _path;
            setting = _setting;
            // Init must run here because Chapters and Properties stay null until it does.
            Init();
        }

        public IChapters Chapters { get; private set; }

        public CultureInfo Locale => Properties.Language;

        public IProperties Properties { get; private set; }
        public string Title => GetTitle();

        public void Reload()
        {
            Init();
        }

        /// <summary>
        /// Falls back to the file name when the property title is blank. For example,
        /// "data/songs.csv" with no title gives "songs".
        /// </summary>
        private string GetTitle()
        {
            var result = Properties.Title;
            if(string.IsNullOrWhiteSpace(result))
            {
                result = Path.GetFileNameWithoutExtension(origPath);
            }
            return result;
        }

        private void Init()
        {
            // A null setting is replaced once and then kept, so later Reload calls reuse the same
            // default setting.
            if (setting == null)
            {
                setting = new ReaderSetting();
            }

            this.Properties = new FileProperties(origPath);

            var reader = new CSVReader(origPath, setting);
            // ToList forces the lazy reader to run now, so the file is read during Init rather
            // than when the chapters are enumerated.
            Chapters = new CSVChapters(reader.GetChapters().ToList());

        }

    }
}
