/*
 * Turns a Word heading paragraph into text and forwards image lookup to that paragraph. It uses
 * the ruby-aware extraction when the reader setting requests it.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.JukeDoX.Documents.Word
{
    /// <summary>
    /// 見出しを表すクラスです。
    /// </summary>
    internal class DocxHeadding : IText
    {
        readonly Paragraph headding;
        readonly ReaderSetting setting;

        public DocxHeadding(Paragraph headding , ReaderSetting setting)
        {
            this.headding = headding;
            this.setting = setting;
            if(setting.ReplaceRuby)
            {
                // The null-conditional call lets a null paragraph through. The null result is then
                // replaced with empty text below.
                this.Text = this.headding?.GetTextInRuby();
            }
            else
            {
                this.Text = this.headding?.GetText();
            }
            if (this.Text == null) this.Text = "";
        }

        public string Text
        {
            get;set;
        }

        public IEnumerable<Stream> GetImages()
        {
            // A null paragraph yields an empty sequence rather than throwing.
            if(this.headding == null)
            {
                return Enumerable.Empty<Stream>();
            }
            return this.headding.GetImages();
        }
    }
}
