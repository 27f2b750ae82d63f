/*
 * Wraps one line of plain text. Str keeps the original string read-only, while Text starts equal
 * to it and can be reassigned without affecting Str.
 */
using System.IO;
using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents.Text
{
    /// <summary>
    /// 段落(改行)
    /// </summary>
    internal class TextParagraph : IText
    {
        public TextParagraph(string str)
        {
            this.Str = str;
            this.Text = this.Str;
        }

        public string Str
        { get; }

        public string Text
        {

            set;get;
        }



        /// <summary>
        /// Yields no images.
        /// </summary>
        public System.Collections.Generic.IEnumerable<System.IO.Stream> GetImages()
        {
            yield break;
        }
    }
}
