/*
 * Copies a PDF's document information and its catalog language into a settable IProperties object
 * when constructed. Title, author (as Creator), subject and keywords come from the information
 * dictionary. Properties not set here stay null. A language tag that CultureInfo rejects is logged
 * and leaves Language null, so construction does not fail.
 */
using System;
using System.Globalization;
using org.apache.pdfbox.pdmodel;

namespace Cydevex.JukeDoX.Documents.PDF
{
    /// <summary>
    /// PDFの文書情報(/Info)と言語(/Lang)。ないものはnull。
    /// </summary>
    public class PDFProperties : IProperties
    {
        public PDFProperties(PDDocument pdf)
        {
            var info = pdf.getDocumentInformation();
            Title = info.getTitle();
            Creator = info.getAuthor();
            Subject = info.getSubject();
            Keywords = info.getKeywords();
            var lang = pdf.getDocumentCatalog().getLanguage();
            try
            {
                // A blank or missing tag gives null; a tag such as "ja-JP" gives that culture.
                Language = string.IsNullOrWhiteSpace(lang) ? null : new CultureInfo(lang);
            }
            catch (Exception ex)
            {
                // Logs with an empty message; the constructor carries on with the remaining fields
                // already set.
                Serilog.Log.Logger.Here().Error(ex, "");
            }
        }

        public string Category { get; set; }
        public string ContentStatus { get; set; }
        public string CreatedDate { get; set; }
        public string Creator { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public CultureInfo Language { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedDate { get; set; }
        public string Revision { get; set; }
        public string Subject { get; set; }
        public string Title { get; set; }
    }
}
