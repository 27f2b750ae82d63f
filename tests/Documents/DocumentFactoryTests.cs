/*
 * Fixtures builds small Word, Excel, PowerPoint and PDF files with the Open XML SDK and PdfPig,
 * each in a temp folder of its own, with known headings, cells, notes, pictures and bookmarks.
 * DocumentFactoryTests opens these files, and TXT, CSV, EML and unknown files written inline,
 * through DocumentFactory. Before opening, a test may change ReaderSetting; it then checks the
 * chapters, tables, rubies and title that come back. DocumentWriterTests edits a loaded document,
 * saves it as DOCX and TXT, and opens the saved files again to find the edits. It also checks how
 * a CSV table's cell ranges end at the table's edges.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Cydevex.JukeDoX.Documents;
using DocumentFormat.OpenXml.Packaging;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Outline;
using UglyToad.PdfPig.Outline.Destinations;
using UglyToad.PdfPig.Writer;
using Xunit;
using P = DocumentFormat.OpenXml.Presentation;
using S = DocumentFormat.OpenXml.Spreadsheet;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.Tests.Documents
{
    /// <summary>Builds the small documents the tests open, each in a folder of its own.</summary>
    static class Fixtures
    {
        /// <summary>
        /// A base64 PNG, fed into every image part the fixtures create.
        /// </summary>
        public const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEUlEQVR4nGP4z8AARAxg8j8AG/ID/fPnS7EAAAAASUVORK5CYII=";

        /// <summary>
        /// Joins lines with Environment.NewLine, so on Linux Lines("a", "b") is "a\nb". Tests
        /// compare reader output against this.
        /// </summary>
        public static string Lines(params string[] lines) => string.Join(Environment.NewLine, lines);

        /// <summary>
        /// Each call makes a new GUID folder, so fixtures reuse fixed names such as "two.docx"
        /// without ever colliding.
        /// </summary>
        public static string NewPath(string fileName)
        {
            var dir = Path.Combine(Path.GetTempPath(), "jdx-docs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, fileName);
        }

        public static void AddCore(OpenXmlPackage pkg, CoreFilePropertiesPart part)
        {
            // Raw XML goes straight into the part's stream; disposing the writer flushes it before
            // the package closes.
            using (var w = new StreamWriter(part.GetStream()))
            {
                w.Write("<cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:title>Fixture</dc:title></cp:coreProperties>");
            }
        }

        /// <summary>
        /// A single-run paragraph. A style id ties it to a style in the styles part, which is how
        /// Docx marks its headings.
        /// </summary>
        static W.Paragraph Para(string text, string style = null)
        {
            var p = new W.Paragraph(new W.Run(new W.Text(text)));
            if (style != null)
            {
                p.ParagraphProperties = new W.ParagraphProperties(new W.ParagraphStyleId { Val = style });
            }
            return p;
        }

        /// <summary>Two level-1 headings, each with body paragraphs, and a table after the second.</summary>
        public static string Docx()
        {
            var path = NewPath("two.docx");
            using (var doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var main = doc.AddMainDocumentPart();
                // The only style, "H1", has outline level 0, which is Word's heading level 1. The
                // tests expect its paragraphs to become chapters of Level 1.
                main.AddNewPart<StyleDefinitionsPart>().Styles = new W.Styles(new W.Style(
                    new W.StyleParagraphProperties(new W.OutlineLevel { Val = 0 })) { Type = W.StyleValues.Paragraph, StyleId = "H1" });
                // Each string splits into one row's cells, giving a 2 × 2 table: A1 B1 / A2 B2.
                var table = new W.Table(new[] { "A1,B1", "A2,B2" }.Select(r =>
                    new W.TableRow(r.Split(',').Select(c => new W.TableCell(Para(c))))));
                // The body order is heading, two body paragraphs, heading, one body paragraph,
                // then the table, so the table comes after the second chapter's text.
                main.Document = new W.Document(new W.Body(
                    Para("第一章", "H1"), Para("本文一"), Para("本文二"), Para("第二章", "H1"), Para("本文三"), table));
                AddCore(doc, doc.AddCoreFilePropertiesPart());
            }
            return path;
        }

        /// <summary>
        /// Sheet "一" holds a shared string with a reading, a picture anchored on B2 and one spanning
        /// D1:E2; sheet "二" has no dimension element and a cell out at G1.
        /// </summary>
        public static string Xlsx()
        {
            var path = NewPath("book.xlsx");
            using (var doc = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var wb = doc.AddWorkbookPart();
                // Shared string 0 is 漢字. Its phonetic run (rPh), from sb 0 to eb 2, spans both
                // characters and gives the reading かんじ.
                wb.AddNewPart<SharedStringTablePart>().SharedStringTable = new S.SharedStringTable(
                    "<x:sst xmlns:x=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><x:si><x:t>漢字</x:t><x:rPh sb=\"0\" eb=\"2\"><x:t>かんじ</x:t></x:rPh></x:si></x:sst>");
                var sheets = new S.Sheets();
                // In sheet 一, A1 points at shared string 0 (t="s") and B1 holds the number 42. In
                // sheet 二, A1 and G1 hold inline strings; G1 is column index 6, so that sheet's
                // table must be seven columns wide.
                foreach (var (name, cells) in new[] { ("一", "<x:c r=\"A1\" t=\"s\"><x:v>0</x:v></x:c><x:c r=\"B1\"><x:v>42</x:v></x:c>"), ("二", "<x:c r=\"A1\" t=\"inlineStr\"><x:is><x:t>二枚目</x:t></x:is></x:c><x:c r=\"G1\" t=\"inlineStr\"><x:is><x:t>遠く</x:t></x:is></x:c>") })
                {
                    var ws = wb.AddNewPart<WorksheetPart>();
                    // Only sheet 一 gets a dimension element; for sheet 二 the reader has to work
                    // out the extent from the cells themselves.
                    ws.Worksheet = new S.Worksheet("<x:worksheet xmlns:x=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">" + (name == "一" ? "<x:dimension ref=\"A1:B1\"/>" : "") + "<x:sheetData><x:row r=\"1\">" + cells + "</x:row></x:sheetData></x:worksheet>");
                    // SheetId counts up from 1: the sheets already added plus one.
                    sheets.Append(new S.Sheet { Name = name, SheetId = (uint)sheets.Count() + 1, Id = wb.GetIdOfPart(ws) });
                }
                // The worksheet part is found through the first Sheet's relationship id, instead
                // of relying on the order of WorksheetParts.
                var first = wb.WorksheetParts.First(p => wb.GetIdOfPart(p) == sheets.Elements<S.Sheet>().First().Id);
                var dp = first.AddNewPart<DrawingsPart>();
                var img = dp.AddImagePart(ImagePartType.Png);
                img.FeedData(new MemoryStream(Convert.FromBase64String(Png)));
                // One picture fragment serves both anchors, and both point at the same image part
                // through its relationship id.
                var pic = "<xdr:pic><xdr:nvPicPr><xdr:cNvPr id=\"2\" name=\"p\"/><xdr:cNvPicPr/></xdr:nvPicPr><xdr:blipFill><a:blip r:embed=\"" + dp.GetIdOfPart(img) + "\"/></xdr:blipFill><xdr:spPr/></xdr:pic><xdr:clientData/>";
                // The one-cell anchor starts at zero-based column 1, row 1, which is B2, with an
                // extent of 9525 EMU. The two-cell anchor runs from column 3, row 0 to column 4,
                // row 1, which is D1:E2.
                dp.WorksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing(
                    "<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><xdr:oneCellAnchor><xdr:from><xdr:col>1</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>1</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from><xdr:ext cx=\"9525\" cy=\"9525\"/>" + pic + "</xdr:oneCellAnchor>"
                    + "<xdr:twoCellAnchor><xdr:from><xdr:col>3</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>0</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from><xdr:to><xdr:col>4</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>1</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:to>" + pic + "</xdr:twoCellAnchor></xdr:wsDr>");
                // This drawing element in the sheet XML is what links the sheet to its drawing
                // part; adding the part alone leaves the sheet without it.
                first.Worksheet.Append(new S.Drawing { Id = first.GetIdOfPart(dp) });
                wb.Workbook = new S.Workbook(sheets);
                AddCore(doc, doc.AddCoreFilePropertiesPart());
            }
            return path;
        }

        /// <summary>Two slides with speaker notes; the first shows two pictures.</summary>
        public static string Pptx()
        {
            // Declares the p, a and r prefixes that the slide and notes XML strings below use.
            const string ns = "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";
            var path = NewPath("deck.pptx");
            using (var doc = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                var pp = doc.AddPresentationPart();
                var ids = new P.SlideIdList();
                // Slide 1 gets two pictures and slide 2 none, each slide with a notes text of its
                // own.
                foreach (var (note, pictures) in new[] { ("一枚目のノート", 2), ("二枚目のノート", 0) })
                {
                    var sp = pp.AddNewPart<SlidePart>();
                    // Each picture gets its own image part and a shape id of i + 2, so the ids are
                    // 2 and 3.
                    var pics = string.Concat(Enumerable.Range(0, pictures).Select(i =>
                    {
                        var img = sp.AddImagePart(ImagePartType.Png);
                        img.FeedData(new MemoryStream(Convert.FromBase64String(Png)));
                        return "<p:pic><p:nvPicPr><p:cNvPr id=\"" + (i + 2) + "\" name=\"p\"/><p:cNvPicPr/><p:nvPr/></p:nvPicPr><p:blipFill><a:blip r:embed=\"" + sp.GetIdOfPart(img) + "\"/></p:blipFill><p:spPr/></p:pic>";
                    }));
                    sp.Slide = new P.Slide("<p:sld " + ns + "><p:cSld><p:spTree>" + pics + "</p:spTree></p:cSld></p:sld>");
                    // The notes slide holds a single text run, which the tests expect as the
                    // chapter's text.
                    sp.AddNewPart<NotesSlidePart>().NotesSlide = new P.NotesSlide("<p:notes " + ns + "><p:cSld><p:spTree><p:sp><p:txBody><a:bodyPr/><a:p><a:r><a:t>" + note + "</a:t></a:r></a:p></p:txBody></p:sp></p:spTree></p:cSld></p:notes>");
                    // Slide ids start at 256, the lowest value the PresentationML schema allows.
                    ids.Append(new P.SlideId { Id = (uint)(256 + ids.Count()), RelationshipId = pp.GetIdOfPart(sp) });
                }
                pp.Presentation = new P.Presentation(ids);
                AddCore(doc, doc.AddCoreFilePropertiesPart());
            }
            return path;
        }

        /// <summary>
        /// Page 1 holds Alpha and Beta, page 2 Gamma, each a title line over a body line; one
        /// bookmark points just above each title; with topUnset, those at a page's top leave the top unset.
        /// </summary>
        public static string Pdf(bool topUnset = false)
        {
            var b = new PdfDocumentBuilder();
            var font = b.AddStandard14Font(Standard14Font.Helvetica);
            var marks = new System.Collections.Generic.List<BookmarkNode>();
            // Page 1 has Alpha at y = 750 and Beta at y = 500; page 2 has Gamma at y = 750.
            foreach (var (page, lines) in new[] { (1, new[] { ("Alpha", 750), ("Beta", 500) }), (2, new[] { ("Gamma", 750) }) })
            {
                var pb = b.AddPage(PageSize.A4);
                foreach (var (word, y) in lines)
                {
                    pb.AddText(word + " title", 12, new PdfPoint(50, y), font);
                    // Each body line sits 30 points below its title, for example Alpha's body at y
                    // = 720.
                    pb.AddText(word.ToLowerInvariant() + " body", 12, new PdfPoint(50, y - 30), font);
                    // The bookmark's top is y + 10: 760 for Alpha and Gamma, 510 for Beta.
                    var dest = new ExplicitDestination(page, ExplicitDestinationType.XyzCoordinates, new ExplicitDestinationCoordinates(0, y + 10));
                    marks.Add(new DocumentBookmarkNode(word, 0, dest, new BookmarkNode[0]));
                }
            }
            b.Bookmarks = new Bookmarks(marks);
            var path = NewPath("pages.pdf");
            var bytes = b.Build();
            // The replaced text matches only tops of 760, that is Alpha and Gamma, the bookmarks
            // at a page's top; Beta's 510 stays. Both strings are 14 characters long, so the byte
            // offsets in the cross-reference table stay correct.
            if (topUnset)
            {
                // PdfPig writes no null, so the tops of 760 become null in place, at the same length.
                var latin1 = Encoding.GetEncoding(28591);
                // Latin-1 maps each byte to exactly one character and back, so the binary parts of
                // the file survive the round trip through a string.
                bytes = latin1.GetBytes(latin1.GetString(bytes).Replace("/XYZ 0 760 0 ]", "/XYZ 0 null 0]"));
            }
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }

    public class DocumentFactoryTests
    {
        /// <summary>
        /// Changes the factory's ReaderSetting before GetDocument, then demands a document and no
        /// exception.
        /// </summary>
        static IDocument Open(string path, Action<ReaderSetting> set = null)
        {
            var f = new DocumentFactory();
            set?.Invoke(f.ReaderSetting);
            var r = f.GetDocument(path);
            Assert.Null(r.Exception);
            Assert.True(r.HasValue);
            return r.Document;
        }

        [Fact]
        public void DocxGivesAChapterPerHeadingAndTablesWhenAsked()
        {
            var path = Fixtures.Docx();
            // With default settings every chapter here is a text block, so the cast holds.
            var blocks = Open(path).Chapters.Cast<ITextBlock>().ToList();
            Assert.Equal(new[] { "第一章", "第二章" }, blocks.Select(c => c.Name));
            Assert.Equal(Fixtures.Lines("本文一", "本文二"), blocks[0].Texts.Text);
            Assert.Equal(1, blocks[0].Level);

            // With DocxTableAsTable the table becomes a chapter of its own, so the second text
            // block keeps only 本文三.
            var chapters = Open(path, s => s.DocxTableAsTable = true).Chapters;
            Assert.Equal(new[] { ChapterType.TextBlock, ChapterType.TextBlock, ChapterType.Table }, chapters.Select(c => c.Type).ToArray());
            Assert.Equal("本文三", ((ITextBlock)chapters[1]).Texts.Text);
            var table = (ITable)chapters[2];
            // Row-first order reads the whole first row before the second.
            Assert.Equal(new[] { "A1", "B1", "A2", "B2" }, table.GetCellsRowFirst().Select(c => c.Text));
        }

        [Fact]
        public void XlsxGivesATablePerSheetWithRubyAndPictures()
        {
            var path = Fixtures.Xlsx();
            var doc = Open(path);
            Assert.Equal(new[] { "一", "二" }, doc.Chapters.Select(c => c.Name));
            var sheet = (ITable)doc.Chapters[0];
            // Indexing is row first, then column: [0][0] is A1, resolved through the shared
            // string, and [0][1] is B1, the number given as text.
            Assert.Equal("漢字", sheet[0][0].Text);
            Assert.Equal("42", sheet[0][1].Text);
            Assert.Equal("二枚目", ((ITable)doc.Chapters[1])[0][0].Text);
            Assert.Equal("遠く", ((ITable)doc.Chapters[1])[0][6].Text);
            var ruby = Assert.Single(doc.Rubies);
            Assert.Equal(("漢字", "かんじ"), (ruby.Word, ruby.Reading));
            // ReplaceRuby puts the reading in place of the word in the cell text.
            Assert.Equal("かんじ", ((ITable)Open(path, s => s.ReplaceRuby = true).Chapters[0])[0][0].Text);

            // The picture anchored on B2 belongs to that cell alone, the one from D1 to E2 to all four.
            var withPictures = sheet.GetCellsRowFirst().Where(c => c.ImageProviders.Count > 0).Select(c => (c.ColumnIndex, c.RowIndex));
            // Pairs are (column, row), listed row first. Row 0 holds D1 and E1 from the spanning
            // picture. Row 1 holds B2 from the one-cell anchor, then D2 and E2.
            Assert.Equal(new[] { (3, 0), (4, 0), (1, 1), (3, 1), (4, 1) }, withPictures);
        }

        [Fact]
        public void PptxGivesAChapterPerSlideFromItsNotes()
        {
            var chapters = Open(Fixtures.Pptx()).Chapters.Cast<ITextBlock>().ToList();
            // Chapter names are スライド followed by the slide's number counting from 1.
            Assert.Equal(new[] { "スライド1", "スライド2" }, chapters.Select(c => c.Name));
            Assert.Equal(new[] { "一枚目のノート", "二枚目のノート" }, chapters.Select(c => c.Texts.Text));
            // Both pictures on slide 1 are attached to that slide's notes text.
            Assert.Equal(2, chapters[0].Texts.ImageProviders.Count);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PdfGivesAChapterPerPageOrPerBookmark(bool topUnset)
        {
            var path = Fixtures.Pdf(topUnset);
            var pages = Open(path).Chapters.Cast<ITextBlock>().ToList();
            // In page mode there is one chapter per page, named ページ followed by the page number.
            Assert.Equal(new[] { "ページ1", "ページ2" }, pages.Select(c => c.Name));
            // Each line ends with CRLF and the page ends with one more, so the four lines of page
            // 1 are followed by an empty line.
            Assert.Equal("Alpha title\r\nalpha body\r\nBeta title\r\nbeta body\r\n\r\n", pages[0].Texts.Text);

            // In outline mode each bookmark's text runs to the next bookmark. The test expects the
            // same split when a top is null, as when it is set.
            var marks = Open(path, s => s.PdfOutlineMode = true).Chapters.Cast<ITextBlock>().ToList();
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, marks.Select(c => c.Name));
            Assert.Equal("Alpha title\r\nalpha body", marks[0].Texts.Text);
            Assert.Equal("Beta title\r\nbeta body", marks[1].Texts.Text);
            Assert.Equal("Gamma title\r\ngamma body", marks[2].Texts.Text);
        }

        [Theory]
        [InlineData("utf-8")]
        [InlineData("shift_jis")]
        public void TxtReadsEitherEncodingAndTakesOutAozoraRuby(string encoding)
        {
            var path = Fixtures.NewPath("猫.txt");
            // The bytes carry no BOM, so the reader has to tell UTF-8 from Shift_JIS on its own.
            File.WriteAllBytes(path, Encoding.GetEncoding(encoding).GetBytes("吾輩《わがはい》は猫である。\n名前はまだ無い。"));
            // DeleteAozoraRuby takes the 《…》 reading out of the text and records it as a ruby for
            // the word before it.
            var doc = Open(path, s => s.DeleteAozoraRuby = true);
            Assert.Equal("吾輩は猫である。\n名前はまだ無い。", ((ITextBlock)Assert.Single(doc.Chapters)).Texts.Text);
            var ruby = Assert.Single(doc.Rubies);
            Assert.Equal(("吾輩", "わがはい"), (ruby.Word, ruby.Reading));
        }

        [Fact]
        public void CsvGivesATable()
        {
            var path = Fixtures.NewPath("list.csv");
            // UTF8Encoding(true) writes a BOM ahead of the text.
            File.WriteAllText(path, Fixtures.Lines("名前,読み", "東京,とうきょう"), new UTF8Encoding(true));
            var table = (ITable)Assert.Single(Open(path).Chapters);
            Assert.Equal((2, 2), (table.RowCount, table.ColumnCount));
            Assert.Equal(new[] { "名前", "読み", "東京", "とうきょう" }, table.GetCellsRowFirst().Select(c => c.Text));
        }

        [Fact]
        public void EmlGivesItsSubjectAndBody()
        {
            var path = Fixtures.NewPath("mail.eml");
            // The Subject is an RFC 2047 base64 encoded-word, which the reader has to decode to
            // get お知らせ back.
            File.WriteAllText(path, "From: a@example.com\r\nTo: b@example.com\r\nSubject: =?UTF-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("お知らせ")) + "?=\r\n"
                + "MIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: 8bit\r\n\r\n明日は休みです。\r\n");
            var doc = Open(path);
            var block = (ITextBlock)Assert.Single(doc.Chapters);
            Assert.Equal("お知らせ", block.Heading.Text);
            // Trimmed because the body ends with the mail's trailing CRLF.
            Assert.Equal("明日は休みです。", block.Texts.Text.Trim());
            Assert.Equal("お知らせ", doc.Title);
        }

        [Theory]
        [InlineData("notes.xyz")]
        [InlineData("README")]
        public void UnknownOrMissingExtensionGivesAnEmptyResult(string name)
        {
            var path = Fixtures.NewPath(name);
            File.WriteAllText(path, "plain words");
            // An unknown extension, or none at all, gives no document and no exception.
            var r = new DocumentFactory().GetDocument(path);
            Assert.False(r.HasValue);
            Assert.Null(r.Exception);
        }
    }

    public class DocumentWriterTests
    {
        [Fact]
        public void EditedDocumentSavedAsDocxAndTxtOpensWithTheEdits()
        {
            var factory = new DocumentFactory();
            var doc = factory.GetDocument(Fixtures.Docx()).Document;
            var first = (ITextBlock)doc.Chapters[0];
            first.Heading.Text = "序章";
            // The heading and the body of the first chapter are both edited in place.
            first.Texts.Text = "書き直した本文";
            Assert.True(doc.IsModified());

            var docx = Fixtures.NewPath("saved.docx");
            Assert.True(new DocumentWriter().Save(docx, doc));
            // The saved file is opened again through the same factory, as the program would reopen
            // it.
            var again = factory.GetDocument(docx).Document.Chapters.Cast<ITextBlock>().ToList();
            Assert.Equal(new[] { "序章", "第二章" }, again.Select(c => c.Name));
            Assert.Equal("書き直した本文", again[0].Texts.Text.Trim());
            using (var w = WordprocessingDocument.Open(docx, false))
            {
                // The template's section properties stay last, as the schema wants.
                Assert.IsType<W.SectionProperties>(w.MainDocumentPart.Document.Body.LastChild);
            }

            var txt = Fixtures.NewPath("saved.txt");
            Assert.True(new DocumentWriter().Save(txt, doc));
            var text = ((ITextBlock)factory.GetDocument(txt).Document.Chapters[0]).Texts.Text;
            // The TXT file writes the heading line, then the body, then an empty line. The
            // assertion is StartsWith because the second chapter follows.
            Assert.StartsWith(Fixtures.Lines("序章", "書き直した本文", ""), text);
        }

        [Fact]
        public void SavedPicturesGetIdsOfTheirOwnAndTheirSizeInPoints()
        {
            var doc = new DocumentFactory().GetDocument(Fixtures.Pptx()).Document;
            // A bare file name saves into the current folder.
            var path = "pictures-" + Guid.NewGuid().ToString("N") + ".docx";
            try
            {
                Assert.True(new DocumentWriter().Save(path, doc));
                using (var w = WordprocessingDocument.Open(path, false))
                {
                    // Each picture's DocProperties id; the assertions below require two of them,
                    // with no repeats.
                    var ids = w.MainDocumentPart.Document.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>().Select(d => d.Id.Value).ToList();
                    Assert.Equal(2, ids.Count);
                    Assert.Equal(2, ids.Distinct().Count());
                    // 2 pixels at 96 dpi are 1.5 pt, 19050 EMU.
                    var extent = w.MainDocumentPart.Document.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent>().First();
                    Assert.Equal((19050L, 19050L), (extent.Cx.Value, extent.Cy.Value));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CellRangeStopsAtTheLastColumnAndRowAndAtAShortRowsEnd()
        {
            // The trailing newline gives a last row of one empty cell.
            var path = Fixtures.NewPath("grid.csv");
            // The rows are [a, b], [c, d] and a last row holding a single empty cell.
            File.WriteAllText(path, Fixtures.Lines("a,b", "c,d", ""));
            var table = (ITable)new DocumentFactory().GetDocument(path).Document.Chapters[0];
            // Columns run from 1 and rows from 0, with both ends at 9, far past the table, so the
            // range stops at the table's last column and row. The last row has no column 1, so it
            // adds nothing.
            Assert.Equal(new[] { "b", "d" }, table.GetCellRangeColumnFirst(1, 9, 0, 9).Select(c => c.Text));
            // Rows run from 1: row 1 gives c and d, and the short last row gives its single empty
            // cell.
            Assert.Equal(new[] { "c", "d", "" }, table.GetCellRangeRowFirst(0, 9, 1, 9).Select(c => c.Text));
            // Column 0 gives a, c and the empty cell; column 1 gives only b and d.
            Assert.Equal(new[] { "a", "c", "", "b", "d" }, table.GetCellsColumnFirst().Select(c => c.Text));
        }
    }
}
