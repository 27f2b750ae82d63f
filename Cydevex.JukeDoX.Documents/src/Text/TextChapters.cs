/*
 * Wraps a text file as a chapter list that always holds exactly one chapter.
 */
using System.Collections.ObjectModel;

namespace Cydevex.JukeDoX.Documents.Text
{
    internal class TextChapters : Collection<IChapter>, IChapters
    {
        public  TextChapters(string str, string name)
        {
            this.Add(new TextChapter(str, name));
        }

    }
}
