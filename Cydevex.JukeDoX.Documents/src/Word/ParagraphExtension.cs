/*
 * Extension methods that read a Word paragraph: its package part, its own runs, its style, its
 * text with or without ruby annotations, and its pictures. GetStyle and GetImages reach the
 * package through GetMainDocumentPart, so a paragraph not placed under a Document gets no main
 * part. Both text methods filter the result of GetRuns.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.Word
{
    public static class ParagraphExtension
    {
        public static MainDocumentPart GetMainDocumentPart(this Paragraph p)
        {
            // Ancestors runs from the nearest parent outward, so LastOrDefault takes the outermost
            // Document; the result is null when the paragraph is detached.
            var document = p.Ancestors<Document>().LastOrDefault();
            var mdp = document?.MainDocumentPart;

            return mdp;
        }

        public static IEnumerable<Run> GetRuns(this Paragraph p)
        {
            // Keeps only runs whose nearest paragraph is p, leaving out runs of paragraphs nested
            // inside it, such as those in text boxes.
            return p.Descendants<Run>().Where(r => r.Ancestors<Paragraph>().FirstOrDefault() == p);
        }

        public static Style GetStyle(this Paragraph p)
        {
            var styleId = p?.ParagraphProperties?.ParagraphStyleId?.Val;
            if (string.IsNullOrWhiteSpace(styleId))
            {
                return null;
            }

            var mdp = p.GetMainDocumentPart();
            if (mdp?.StyleDefinitionsPart == null)
            {
                return null;
            }

            // Matches only paragraph-type styles with exactly this id. It returns null on a
            // missing id, a detached paragraph, a package without styles or no match.
            return mdp.StyleDefinitionsPart.Styles.Elements<Style>()
                .Where(s => s.Type?.HasValue ?? false)
                .Where(s => s.Type.Value == StyleValues.Paragraph)
                .Where(s => s.StyleId?.HasValue ?? false)
                .Where(s => s.StyleId.Value == styleId)
                .FirstOrDefault();
        }

        public static string GetText(this Paragraph p)
        {
            // Drops runs inside ruby annotation text (rt) so only the base text remains; only Text
            // elements count, so tabs and breaks add nothing.
            var runs = p.GetRuns().Where(r => !r.Ancestors<RubyContent>().Any());
            var texts = runs.SelectMany(r => r.Elements<global::DocumentFormat.OpenXml.Wordprocessing.Text>());
            return string.Concat(texts.Select(r => r.InnerText));
        }

        public static string GetTextInRuby(this Paragraph p)
        {
            // The reverse of GetText: drops ruby base runs and keeps the annotation reading
            // together with ordinary text.
            var runs = p.GetRuns().Where(r => !r.Ancestors<RubyBase>().Any());
            var texts = runs.SelectMany(r => r.Elements<global::DocumentFormat.OpenXml.Wordprocessing.Text>());
            return string.Concat(texts.Select(r => r.InnerText));
        }

        /// <summary>
        /// The streams of the paragraph's pictures, as ImageGetter finds them; each is opened on
        /// enumeration and belongs to the caller.
        /// </summary>
        public static IEnumerable<Stream> GetImages(this Paragraph p)
        {
            return ImageGetter.ImageProviders(p).Select(i => i.GetImage());
        }
    }
}
