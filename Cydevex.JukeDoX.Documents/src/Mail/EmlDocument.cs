/*
 * Reads an .eml mail with MimeKit into a document of exactly one chapter, whose heading is the
 * subject and whose text is the body. Init loads the message straight from the original path, with
 * no temporary copy. It fills FileProperties from the subject, the sender and the date, then
 * builds the single EmlChapter. Reload only runs Init again, since no parsed message or open file
 * is kept between calls. HtmlToText gives a rough plain rendering when the mail has only an HTML
 * body.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using MimeKit;

namespace Cydevex.JukeDoX.Documents.Mail
{
    /// <summary>
    /// メール(.eml)。件名を見出し、本文をテキストとする一つのチャプターになる。
    /// </summary>
    public class EmlDocument : IDocument
    {
        private readonly string origPath;
        /// <summary>
        /// May arrive null; Init replaces null with a default ReaderSetting.
        /// </summary>
        private ReaderSetting setting;

        public EmlDocument(string _path, ReaderSetting _setting)
        {
            this.origPath = _path;
            this.setting = _setting;
            this.Init();
        }

        public IChapters Chapters { get; private set; }

        public CultureInfo Locale => this.Properties.Language;

        public IProperties Properties { get; private set; }

        public string Title => GetTitle();

        /// <summary>
        /// Mail carries no ruby data, so this is always empty.
        /// </summary>
        public IList<RubyInfo> Rubies { get; } = new RubyInfo[0];

        public void Reload()
        {
            this.Init();
        }

        string GetTitle()
        {
            var title = this.Properties.Title;
            if (string.IsNullOrWhiteSpace(title))
            {
                title = Path.GetFileNameWithoutExtension(this.origPath);
            }

            return title;
        }

        void Init()
        {
            if (this.setting == null)
            {
                this.setting = new ReaderSetting();
            }

            // Parses the whole file on every Init, so a Reload picks up changes made to the mail
            // on disk.
            var message = MimeMessage.Load(this.origPath);

            // The file's own properties, with the title, author and date taken from the mail.
            var properties = new FileProperties(this.origPath);
            properties.Title = message.Subject;
            properties.Subject = message.Subject;
            // From is an address list; ToString renders every sender as one string.
            properties.Creator = message.From.ToString();
            // Date is converted to local time and formatted with the current culture.
            properties.CreatedDate = message.Date.LocalDateTime.ToString();
            this.Properties = properties;

            // The plain text part, or the HTML part's text where the mail has no plain part.
            var body = message.TextBody ?? HtmlToText(message.HtmlBody) ?? "";
            // A null subject becomes "" for the heading, and EmlChapter then names the chapter
            // with its fixed label.
            this.Chapters = new EmlChapters { new EmlChapter(message.Subject ?? "", body) };
        }

        /// <summary>
        /// Three steps in order: br, /p and /div tags become line breaks, all other tags are
        /// removed, then entities are decoded. For example
        /// "&lt;p&gt;A&amp;amp;B&lt;/p&gt;&lt;br&gt;C" gives "A&amp;B\n\nC". Decoding comes last so
        /// that escaped text such as "&amp;lt;b&amp;gt;" is not stripped as a tag.
        /// </summary>
        static string HtmlToText(string html)
        {
            if (html == null)
            {
                // Null, not "", so that the caller's ?? chain falls through to "" when the mail
                // has no HTML part.
                return null;
            }
            var text = System.Text.RegularExpressions.Regex.Replace(html, "<(br|/p|/div)[^>]*>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", "");
            return System.Net.WebUtility.HtmlDecode(text);
        }
    }

    /// <summary>
    /// 件名と本文。
    /// </summary>
    internal class EmlChapter : ITextBlock
    {
        public EmlChapter(string subject, string body)
        {
            // Name uses a fixed label when the subject is blank, while Heading keeps the subject
            // exactly as given.
            this.Name = string.IsNullOrWhiteSpace(subject) ? "メール" : subject;
            this.Heading = new DocumentText(subject);
            this.Texts = new DocumentText(body);
        }

        public string Name { get; }
        public ChapterType Type => ChapterType.TextBlock;
        public DocumentText Heading { get; }
        public int Level => 1;
        public DocumentText Texts { get; }
    }

    internal class EmlChapters : Collection<IChapter>, IChapters
    {
    }
}
