/*
 * Represents a sequence of Word paragraphs as one text block. It joins each paragraph's text with
 * TextUtil and uses ruby-aware extraction when the setting requests it.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Wordprocessing;


namespace Cydevex.JukeDoX.Documents.Word
{
    /// <summary>
    /// テキストを表現するクラスです。
    /// </summary>
    internal class DocxText : IText
    {
        readonly IList<Paragraph> ps;
        readonly ReaderSetting setting;

        public DocxText(IEnumerable<Paragraph> p , ReaderSetting setting)
        {
            // Copying to a list fixes the paragraph set, so text building and later image lookups
            // see the same paragraphs.
            this.ps = p.ToList();
            this.setting = setting;
            var util = new TextUtil();
            if(setting.ReplaceRuby)
            {
                this.Text = util.Join(this.ps.Select((i) => i.GetTextInRuby()));
            }
            else
            { 
                this.Text = util.Join(this.ps.Select((i) => i.GetText()));
            }
        }

        public string Text
        {
            get;set;
        }

        public IEnumerable<Stream> GetImages()
        {
            // Images are gathered lazily across all paragraphs, in paragraph order.
            return this.ps.SelectMany((p) => p.GetImages());
        }
    }
}
