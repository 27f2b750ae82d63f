/*
 * Writes an in-memory document model into a Word file built from an embedded template. The
 * constructor copies the template bytes to the target path and opens that copy for editing. Save
 * then removes the template's top-level paragraphs and pulls elements lazily from the chapter
 * builders. Text-block chapters become a heading, body paragraphs and an image paragraph, and
 * table chapters become bordered tables. The opened package is shared with ImageWriter so images
 * can be added to it, and it is disposed at the end of Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.JukeDoX.Documents.Properties;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.JukeDoX.Documents.Word
{
    public class InternalDocxWriter
    {
        private readonly IDocument data;
        /// <summary>
        /// Opened once in the constructor and used by every builder, because ImageWriter needs the
        /// package to store image parts.
        /// </summary>
        private readonly WordprocessingDocument doc;
        private readonly string path;

        /// <summary>
        /// Construction already has an effect on disk: the template overwrites any file at the
        /// path, even if Save is never called.
        /// </summary>
        public InternalDocxWriter(string _path, IDocument _data)
        {
            path = _path;
            data = _data;

            doc = PrepareDocx(path);
        }

        public void Save()
        {
            // The using block disposes the package when Save ends, so a writer instance can
            // perform only one Save.
            using (doc)
            {
                var body = doc.MainDocumentPart.Document.Body;

                //Remove old paragraphs
                foreach (var p in body.Elements<Paragraph>().ToList())
                {
                    // The ToList snapshot is taken before removal, because removing nodes while
                    // enumerating the live child list would break the iteration. Only direct-child
                    // paragraphs go; template tables and section properties stay.
                    p.Remove();
                }

                // The template's section properties must stay the body's last element, so new
                // elements go in before them.
                var sectPr = body.GetFirstChild<SectionProperties>();
                foreach (var element in GetTopElements())
                {
                    if (element != null)
                    {
                        // Each insert goes before the same anchor, so elements keep the order in
                        // which GetTopElements yields them.
                        body.InsertBefore(element, sectPr);
                    }
                }
                doc.MainDocumentPart.Document.Save();
            }
        }

        /// <summary>
        /// Lazy iterator: headings, images and tables are only built as Save consumes them.
        /// Chapters of any type other than TextBlock or Table produce nothing.
        /// </summary>
        private IEnumerable<OpenXmlElement> GetTopElements()
        {
            foreach (var chapter in data.Chapters)
            {
                if (chapter.Type == ChapterType.TextBlock)
                {
                    // A chapter typed TextBlock that is not an ITextBlock becomes null here and throws
                    // inside GetParagraphs.
                    foreach (var paragraph in GetParagraphs(chapter as ITextBlock))
                    {
                        yield return paragraph;
                    }
                }
                else if (chapter.Type == ChapterType.Table)
                {
                    yield return GetTable(chapter as ITable);
                }
            }
        }

        /// <summary>
        /// Always yields at least two elements per block: the heading and a trailing image
        /// paragraph, which stays empty when the texts have no image providers. The split text
        /// paragraphs come between them.
        /// </summary>
        private IEnumerable<OpenXmlElement> GetParagraphs(ITextBlock tb)
        {
            yield return GetHeading(tb.Name, tb.Heading, tb.Level);

            // Add the texts
            foreach (var text in GetParagraph(tb.Texts))
            {
                yield return text;
            }

            // Add the Images
            yield return GetImageParagraph(tb.Texts);
        }

        /// <summary>
        /// The level is clamped to 1..9 and used directly as the style id. For example, 0 or -3
        /// gives "1", 4 gives "4", and 12 gives "9". A null Text on the heading throws at Trim.
        /// </summary>
        private Paragraph GetHeading(string name, DocumentText tx, int level)
        {
            var text = tx.Text.Trim();

            var p = new Paragraph();
            var run = new Run();
            var t = new global::DocumentFormat.OpenXml.Wordprocessing.Text { Text = text };
            run.Append(t);
            p.Append(run);

            if (level > 1)
            {
                if (level > 9)
                    level = 9;
            }
            else
                level = 1;

            var styleId = new ParagraphStyleId { Val = level.ToString() };

            var paragraphProperties = new ParagraphProperties { ParagraphStyleId = styleId };

            p.ParagraphProperties = paragraphProperties;

            // Images belonging to the heading text are appended inside the heading paragraph,
            // after its text run. Each stream and writer is disposed after its single image.
            foreach (var provider in tx.ImageProviders)
            {
                using (var stream = provider.GetImage())
                {
                    using (var writer = new ImageWriter(stream, doc))
                    {
                        p.AppendChild(writer.GetImage());
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// Each piece from TextUtil.Split becomes its own trimmed paragraph with the fixed style id
        /// "a". This is unlike table cell paragraphs, which get no style.
        /// </summary>
        private IEnumerable<Paragraph> GetParagraph(DocumentText it)
        {
            var tu = new TextUtil();
            foreach (var t in tu.Split(it.Text))
            {
                var p = new Paragraph();
                var run = new Run();
                var text = new global::DocumentFormat.OpenXml.Wordprocessing.Text { Text = t.Trim() };
                run.Append(text);
                p.Append(run);

                var styleId = new ParagraphStyleId { Val = "a" };
                var paragraphProperties = new ParagraphProperties
                {
                    ParagraphStyleId = styleId
                };
                p.ParagraphProperties = paragraphProperties;
                yield return p;
            }
        }

        private TableCell GetCell(DocumentTableCell c)
        {
            // Properties
            TableCellWidth cw = new TableCellWidth() { Type = TableWidthUnitValues.Pct };
            cw.Width = "10000";

            var tableCellProperties = new TableCellProperties(new OpenXmlElement[] { cw });
            var tablecell = new TableCell();

            // Cell properties are appended before the paragraph, because the schema requires the
            // properties element to be the cell's first child.
            var p = new Paragraph(new Run(new global::DocumentFormat.OpenXml.Wordprocessing.Text(c.Text.Trim())));
            tablecell.Append(tableCellProperties);
            tablecell.Append(p);
            return tablecell;
        }

        /// <summary>
        /// Images from the block's texts go into one shared paragraph, in provider order.
        /// </summary>
        private Paragraph GetImageParagraph(DocumentText texts)
        {
            var p = new Paragraph();
            foreach (var provider in texts.ImageProviders)
            {
                using (var stream = provider.GetImage())
                {
                    using (var writer = new ImageWriter(stream, doc))
                    {
                        p.AppendChild(writer.GetImage());
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// Cells are appended in the row's enumeration order. An empty row yields a row element
        /// with no cells.
        /// </summary>
        private TableRow GetRow(ITableRow r)
        {
            var tr = new TableRow();

            foreach (var c in r)
            {
                var tc = GetCell(c);
                tr.Append(tc);
            }
            return tr;
        }

        private OpenXmlElement GetTable(ITable table)
        {
            // Rows are appended after the table properties, matching the schema order.
            var t = PrepareTable();

            foreach (var row in table)
            {
                var tr = GetRow(row);
                t.Append(tr);
            }
            return t;
        }

        private Table PrepareTable()
        {
            var table = new Table();
            var tableProperties = new TableProperties();
            // All six edges, the outer ones and the inner horizontal and vertical lines, use the
            // same single line with automatic colour and zero spacing.
            var borders = new TableBorders
            {
                TopBorder = new TopBorder
                {
                    Val = new EnumValue<BorderValues>(BorderValues.Single),
                    Color = "auto",
                    Size = 4U,
                    Space = 0U
                },
                LeftBorder = new LeftBorder
                {
                    Val = new EnumValue<BorderValues>(BorderValues.Single),
                    Color = "auto",
                    Size = 4U,
                    Space = 0U
                },
                BottomBorder = new BottomBorder
                {
                    Val = new EnumValue<BorderValues>(BorderValues.Single),
                    Color = "auto",
                    Size = 4U,
                    Space = 0U
                },
                RightBorder = new RightBorder
                {
                    Val = new EnumValue<BorderValues>(BorderValues.Single),
                    Color = "auto",
                    Size = 4U,
                    Space = 0U
                },
                InsideHorizontalBorder = new InsideHorizontalBorder
                {
                    Val = new EnumValue<BorderValues>(BorderValues.Single),
                    Color = "auto",
                    Size = 4U,
                    Space = 0U
                },
                InsideVerticalBorder = new InsideVerticalBorder
                {
                    Val = new EnumValue<BorderValues>(BorderValues.Single),
                    Color = "auto",
                    Size = 4U,
                    Space = 0U
                }
            };

            tableProperties.AppendChild(borders);
            table.AppendChild(tableProperties);
            return table;
        }

        private static WordprocessingDocument PrepareDocx(string path)
        {
            // The template comes from the assembly's resources as a byte array and is written out
            // unchanged.
            var data = Resources.template;

            // GetDirectoryName returns an empty string for a bare file name, which CreateDirectory
            // refuses, so the folder comes from the full path (the current folder for a bare name).
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, data);

            // The package is opened read-write, and the writer owns it until Save disposes it.
            return WordprocessingDocument.Open(path, true);
        }
    }
}
