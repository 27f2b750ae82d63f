/*
 * Holds a whole text file as one top-level block: the string becomes the body, the heading stays
 * empty and the level is always 0.
 */
namespace Cydevex.JukeDoX.Documents.Text
{
    internal class TextChapter : ITextBlock
    {
        public TextChapter(string str, string name)
        {
            this.Str = str;
            this.Name = name;
            this.Heading = new DocumentText("");
            this.Texts = new DocumentText(Str);
        }

        public string Str { get; }


        public string Name { get; }

        public ChapterType Type => ChapterType.TextBlock;

        public DocumentText Heading { get; }
        public int Level => 0;
        public DocumentText Texts { get; }
    }
}
