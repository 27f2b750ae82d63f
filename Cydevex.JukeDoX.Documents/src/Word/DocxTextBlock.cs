/*
 * Turns one chapter source into a text block. The heading paragraph becomes the heading text. The
 * following paragraphs are joined into the body, and images are collected from each part. Ruby
 * text is replaced or not, depending on the setting.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.Word
{
    internal class DocxTextBlock : ITextBlock
    {
        private readonly ChapterSource chapterSource;

        private readonly ReaderSetting setting;

        public DocxTextBlock(ChapterSource cs, ReaderSetting set)
        {
            this.chapterSource = cs;
            // The setting must be stored before GetHeading and GetTexts run, because both read it.
            setting = set;
            this.Heading = this.GetHeading(cs);

            this.Texts = this.GetTexts(cs);

            // Name depends on Heading, so the heading must be built first. A chapter with no
            // heading or a blank one falls back to a fixed label.
            this.Name = this.Heading?.Text;
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                this.Name = "チャプター";
            }

            // A chapter without a heading paragraph, such as the leading block, gets level 0.
            this.Level = cs.Headding?.GetStyle().GetLevel() ?? 0;
        }

        public string Name { get; }

        public ChapterType Type => ChapterType.TextBlock;

        public DocumentText Heading { get; }

        public int Level { get; }

        public DocumentText Texts { get; }

        private DocumentText GetHeading(ChapterSource cs)
        {
            var t = "";
            if (this.setting.ReplaceRuby)
            {
                t = cs.Headding?.GetTextInRuby();
            }
            else
            {
                t = cs.Headding?.GetText();
            }

            // A missing heading paragraph yields null from the null-conditional calls. It becomes
            // an empty string, so Heading is never null.
            if (t == null)
            {
                t = "";
            }

            return new DocumentText(t
                        , ImageGetter.ImageProviders(cs?.Headding).ToList());
        }

        private DocumentText GetTexts(ChapterSource cs)
        {
            var l = cs.Texts.ToList();
            var utl = new TextUtil();

            var t = "";

            if (this.setting.ReplaceRuby)
            {
                t = utl.Join(l.Select(i => i.GetTextInRuby()));
            }
            else
            {
                t = utl.Join(l.Select(i => i.GetText()));
            }

            var imgs = cs.Texts.SelectMany(x => ImageGetter.ImageProviders(x)).ToList();
            return new DocumentText(t, imgs);
        }
    }
}
