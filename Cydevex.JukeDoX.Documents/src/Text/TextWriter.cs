/*
 * Writes a document's chapters to a UTF-8 text file, replacing any existing file, with an empty
 * line after each chapter. Text blocks give their heading and then their body, and tables give
 * their name and then one line per row. Other chapter types give an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Cydevex.JukeDoX.Documents.Text
{
    /// <summary>
    /// オリジンのテキストを上書きするクラス
    /// </summary>
    internal class TextWriter : IDocumentWriter
    {
        public bool Save(string path, IDocument d)
        {
            using (var f = new System.IO.StreamWriter(path, false, System.Text.Encoding.UTF8))
            {
                foreach(var line in GetLines(d))
                {
                    f.WriteLine(line);
                }
            }


            // Always true once the file has been written without an exception.
            return true;
        }

        IEnumerable<string> GetLines(IDocument d)
        {
            foreach(var t in d.Chapters)
            {
                yield return GetTextFromChapter(t);

                // WriteLine after the chapter and again after this empty string leaves a blank
                // line between chapters.
                yield return string.Empty;
            }
        }

        string GetTextFromChapter(IChapter tb)
        {
            if(tb.Type == ChapterType.TextBlock)
            {
                var t = tb as ITextBlock;
                return GetTextBlock(t);
            }
            else if(tb.Type == ChapterType.Table) {
                var t = tb as ITable;
                return GetTable(t);
            }

            // Chapters of any other type still get their blank line from GetLines.
            return string.Empty;
        }

        string GetTextBlock(ITextBlock tb)
        {
            var sb = new StringBuilder();
            var util = new TextUtil();
            foreach (var s in util.Split(tb.Heading.Text))
            {
                sb.Append(s);
            }
            // The heading keeps a line of its own, so it is not glued to the body.
            if (sb.Length > 0 && sb[sb.Length - 1] != '\n')
            {
                sb.AppendLine();
            }
            foreach (var s in util.Split(tb.Texts.Text))
            {
                sb.Append(s);
            }

            return sb.ToString();
        }

        string GetTable(ITable tbl)
        {
            var sb = new StringBuilder();

            sb.AppendLine(tbl.Name);

            foreach (var item in tbl)
            {
                // Cells are joined by a comma and a tab, so a row with cells a and b becomes
                // a,\tb.
                var line = string.Join(",\t", item.Select(c => c.Text));

                sb.AppendLine(line);
            }

            return sb.ToString();
        }
    }
}
