/*
 * Splits a Word document body into chapter sources. Paragraphs are grouped under heading
 * paragraphs whose level is at most the configured depth. When tables are enabled, each table
 * becomes its own chapter. Split picks the mode from the setting. Both modes feed paragraph lists
 * to SplitParagraph. The table mode first cuts the body into alternating runs of non-table
 * elements and tables.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.Word
{
    internal class DocxSplitter
    {
        private readonly ReaderSetting setting;

        public DocxSplitter(ReaderSetting setting)
        {
            this.setting = setting;
        }

        public IEnumerable<ChapterSource> Split(Body body)
        {
            // When tables are off, table contents are not lost: their paragraphs are still found
            // as descendants and are split like body text.
            if (setting.DocxTableAsTable)
            {
                return this.SplitTableEnabled(body);
            }
            else
            {
                return this.SplitAllParagraph(body);
            }
        }

        private IEnumerable<ChapterSource> SplitAllParagraph(Body b)
        {
            // Paragraphs nested inside another paragraph are dropped so that their text is not
            // read twice through the outer paragraph.
            var paras = b.Descendants<Paragraph>()
                        .Where(p => !p.Ancestors<Paragraph>().Any()).ToList();
            return this.SplitParagraph(paras);
        }

        /// <summary>
        /// Example with depth 2 and paragraphs [text, H1, text, H3, H2]: the result is a
        /// heading-less chapter [text], then chapter H1 with [text, H3], then chapter H2 with no
        /// texts.
        /// </summary>
        private IEnumerable<ChapterSource> SplitParagraph(IEnumerable<Paragraph> paras)
        {
            var ps = paras;

            // 見出しがない先頭ブロック
            var firstNoHeading = this.InitFirstNoHeadingBlock(ps);
            if (firstNoHeading != null)
            {
                yield return new ChapterSource
                {
                    Texts = firstNoHeading
                };

                ps = ps.Skip(firstNoHeading.Count);
            }

            // After the first block, the next paragraph is always a heading, because the previous
            // chapter's followers stopped there or the leading block stopped there.
            while (ps.FirstOrDefault() is Paragraph heading)
            {
                var cs = new ChapterSource
                {
                    Headding = heading
                };
                ps = ps.Skip(1);

                cs.Texts = ps.TakeWhile(p => this.IsFollower(p)).ToList();
                yield return cs;
                ps = ps.Skip(cs.Texts.Count);
            }
        }

        private IList<Paragraph> InitFirstNoHeadingBlock(IEnumerable<Paragraph> paras)
        {
            // This stops at a heading of any level, even one deeper than the depth, so a deep
            // heading at the very start still opens its own chapter.
            var firstNoHeading = paras.TakeWhile(tp => !tp.GetStyle().IsHeading());
            if (!firstNoHeading.Any())
            {
                return null;
            }

            return firstNoHeading.ToList();
        }

        private bool IsFollower(Paragraph p)
        {
            var style = p.GetStyle();
            if (!style.IsHeading())
            {
                return true;
            }

            // Headings deeper than DocxHeaddingDepth are kept as body text of the enclosing
            // chapter.
            if (style.GetLevel() > this.setting.DocxHeaddingDepth)
            {
                return true;
            }

            return false;
        }

        private IEnumerable<ChapterSource> SplitTableEnabled(Body b)
        {
            var elements = b.Elements();
            while (elements.Any())
            {
                // 先行する非テーブル要素を処理
                var nottables = elements.TakeWhile(e => !(e is Table)).ToArray();
                var nottableParas = nottables.OfType<Paragraph>();
                // Each run is split on its own, so text after a table that comes before any
                // heading forms a new heading-less chapter.
                foreach (var item in this.SplitParagraph(nottableParas))
                {
                    yield return item;
                }

                elements = elements.Skip(nottables.Length);

                // 次々テーブルを処理
                var tables = elements.TakeWhile(e => e is Table).ToArray();
                var rtables = tables.OfType<Table>();
                foreach (var r in rtables)
                {
                    yield return new ChapterSource { Table = r };
                }

                elements = elements.Skip(tables.Length);
            }
        }
    }
}
