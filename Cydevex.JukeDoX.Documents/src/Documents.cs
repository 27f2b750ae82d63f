/*
 * Defines the public document model. A document holds properties, a locale, a title and a list of
 * chapters. Each chapter is either a text block or a table. A table is a list of rows, and each
 * row is a list of cells. DocumentFormat maps each format to its file extensions through FileInfo
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Cydevex.JukeDoX.Documents
{
    public enum ChapterType
    {
        TextBlock,
        Table,
    }

    /// <summary>
    /// No member has the value 0, so default(DocumentFormat) matches no named format.
    /// </summary>
    public enum DocumentFormat
    {
        Unknown =  -1,

        [FileInfo(".docx")]
        Docx = 1,

        [FileInfo(".xlsx")]
        Xlsx = Docx + 1,

        [FileInfo(".pptx")]
        Pptx = Xlsx + 1,

        /// <summary>
        /// The values are chained with gaps. Docx=1, Xlsx=2, Pptx=3, Pdf=13, Eml=23, Rtf=33,
        /// Txt=53, Csv=57, Epub=63, Daisy=67 and RSS=75.
        /// </summary>
        [FileInfo(".pdf")]
        Pdf = Pptx + 10,

        [FileInfo(".eml")]
        Eml = Pdf + 10,

        /// <summary>
        /// Two extensions map to the single Rtf value.
        /// </summary>
        [FileInfo(".rtf", ".dotx")]
        Rtf = Eml + 10,

        [FileInfo(".txt")]
        Txt = Rtf + 20,

        [FileInfo(".csv")]
        Csv = Txt + 4,

        [FileInfo(".epub")]
        Epub = Csv + 6,

        [FileInfo(".daisy")]
        Daisy = Epub + 4,

        [FileInfo(".rss")]
        RSS = Daisy + 8,
    }

    public interface IChapter
    {
        string Name { get; }
        ChapterType Type { get; }
    }

    public interface IDocument
    {
        IChapters Chapters { get; }
        CultureInfo Locale { get; }

        IProperties Properties { get; }
 
        string Title { get;  }

        IList<RubyInfo> Rubies { get; }

        void Reload();
    }

    internal interface IDocumentWriter
    {
        bool Save(string path, IDocument d);
    }

    public interface IImageProvider
    {
        Stream GetImage();
    }

    public interface IProperties {
        string Category { get; set; }
        string ContentStatus { get; set; }
        string CreatedDate { get; set; }
        string Creator { get; set; }
        string Description { get; set; }
        string Keywords { get; set; }
        CultureInfo Language { get; set; }
        string LastModifiedBy { get; set; }
        string LastModifiedDate { get; set; }
        string Revision { get; set; }
        string Subject { get; set; }
        string Title { get; set; }
    }

    /// <summary>
    /// A table is both a chapter and a row list, so callers can index its rows directly.
    /// </summary>
    public interface ITable : IChapter, IList<ITableRow>
    {
        int ColumnCount { get; }
        int RowCount { get; }
    }

    public interface ITableRow : IList<DocumentTableCell>
    {
        int Index { get; }
    }

    public interface ITextBlock : IChapter
    {
        DocumentText Heading { get; }
        int Level { get; }
        DocumentText Texts { get; }
    }

}
