/*
 * Reads the document-metadata part (docProps/core.xml) into string properties and a CultureInfo.
 * Load parses a stream and hands the XDocument to the second constructor, which copies each value
 * once into its property. Each getter asks GetBestValue for a list of element names in priority
 * order. GetBestValue returns the first non-blank text and falls back to an empty string, and
 * GetElement appends any missing element to the root as it looks. Reading therefore adds elements
 * to the shared document. Setting a property afterwards changes only the property, not the
 * document.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Serilog;
using XmlNames = Cydevex.JukeDoX.Documents.CorePropertyName;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// docProps/core.xmlのプロパティ。
    /// </summary>
	public class CoreProperties : IProperties
    {
        /// <summary>
        /// Parses the whole stream into an XDocument and returns it as the interface type; a parse
        /// failure propagates to the caller.
        /// </summary>
        public static IProperties Load(Stream s)
        {
            // The stream is disposed once parsing ends, whether or not it succeeded, so callers
            // must not reuse it.
            using(s)
            return new CoreProperties(XDocument.Load(s));
        }

        /// <summary>
        /// 初期化。
        /// </summary>
        public CoreProperties()
        {
            // Starts a document holding just an empty root element; this constructor calls no
            // getter, so every property starts as null rather than empty.
            xd = new XDocument();
            // A root is needed before any element lookup, because GetElement reads xd.Root.
            xd.Add(new XElement(XmlNames.coreProperties));
        }

        /// <summary>
        /// xml文書を指定して初期化。
        /// </summary>
        public CoreProperties(XDocument _xdoc)
        {
            // The document must be stored first, because each getter below reads it through
            // GetBestValue.
            xd = _xdoc;
            // Each getter call appends a missing element to the root, so after this sequence every
            // queried name exists in the document, even if empty.
            Category = GetCategory();
            ContentStatus = GetContentStatus();
            CreatedDate = GetCreatedDate();
            Creator = GetCreator();
            Description = GetDescription();
            Keywords = GetKeywords();
            Language = GetLanguage();
            LastModifiedBy = GetLastModifiedBy();
            LastModifiedDate = GetLastModifiedDate();
            Revision = GetRevision();
            Subject = GetSubject();
            Title = GetTitle();
        }

        /// <summary>
        /// 分類
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// コンテンツの状態
        /// </summary>
        public string ContentStatus { get; set; }

        /// <summary>
        /// 作成日。
        /// </summary>
        public string CreatedDate { get; set; }

        /// <summary>
        /// 作成者
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 概要
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// キーワード
        /// </summary>
        public string Keywords { get; set; }

        /// <summary>
        /// 文書の使用言語。
        /// </summary>
        public CultureInfo Language { get; set; }

        /// <summary>
        /// ドキュメントを最後に変更したユーザー。
        /// </summary>
        public string LastModifiedBy { get; set; }
        
        /// <summary>
        /// 最終更新日
        /// </summary>
        public string LastModifiedDate { get; set; }

        /// <summary>
        /// この文書を作成者が最後に変更したときのリビジョン番号。
        /// </summary>
        public string Revision { get; set; }

        /// <summary>
        /// ドキュメントの件名
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// タイトル。
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// カテゴリを返す。
        /// </summary>
        private string GetCategory()
        {
            return GetBestValue(XmlNames.category);
        }

        /// <summary>
        /// 文書の状態を返す。
        /// </summary>
        private string GetContentStatus()
        {
            return GetBestValue(XmlNames.contentStatus);
        }

        /// <summary>
        /// 作成日を返す。
        /// </summary>
        private string GetCreatedDate()
        {
			// The first name whose element has non-blank text wins; the second is read only when
			// the first is missing or blank.
			return GetBestValue(XmlNames.DublinCore.created, XmlNames.DcTerms.created);
            
        }

        /// <summary>
        /// 作成者を返す。
        /// </summary>
        private string GetCreator()
        {
			// Three candidates in order; for example, a blank first element and a filled second
			// give the second element's text.
			return GetBestValue(XmlNames.DublinCore.creator, XmlNames.DcTerms.creator, XmlNames.DcTerms.contributor);
        }

        /// <summary>
        /// 概要を返す。
        /// </summary>
        private string GetDescription()
        {
            // Falls back through four element names before returning an empty string.
            return GetBestValue(XmlNames.DublinCore.description, XmlNames.DcTerms.description, XmlNames.DcTerms.@abstract, XmlNames.DcTerms.tableOfContents);
        }

        /// <summary>
        /// キーワードを返す。
        /// </summary>
        private string GetKeywords()
        {
            return GetBestValue(XmlNames.keywords);
        }

        /// <summary>
        /// 文書の言語を返す。
        /// </summary>
        private CultureInfo GetLanguage()
        {
			// When no language element has text, info is an empty string, which CultureInfo turns
			// into the invariant culture rather than throwing.
			var info = GetBestValue(XmlNames.DublinCore.language, XmlNames.DcTerms.language);
            try
            {
                // An unknown culture name throws, which the catch below turns into a null
                // Language.
                return new CultureInfo(info);
            }
            catch (Exception ex)
            {
            	// The exception is only logged through Serilog; construction continues with the
            	// remaining properties.
            	Log.Logger.Here().Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// 最後に変更したユーザーを返す。
        /// </summary>
        private string GetLastModifiedBy()
        {
            return GetBestValue(XmlNames.lastModifiedBy);
        }

        /// <summary>
        /// 最終更新日を返す。
        /// </summary>
        private string GetLastModifiedDate()
        {
			return GetBestValue(XmlNames.DublinCore.modified, XmlNames.DcTerms.modified);
        }

        /// <summary>
        /// リビジョン番号を返す。
        /// </summary>
        private string GetRevision()
        {
            return GetBestValue(XmlNames.revision);
        }

        /// <summary>
        /// 件名を返す。
        /// </summary>
        private string GetSubject()
        {
            return GetBestValue(XmlNames.DublinCore.subject, XmlNames.DcTerms.subject);
        }

        /// <summary>
        /// タイトルを返す。
        /// </summary>
        private string GetTitle()
        {
            // Title falls back to the alternative element only when both title elements are blank.
            return GetBestValue(XmlNames.DublinCore.title, XmlNames.DcTerms.title, XmlNames.DcTerms.alternative);
        }

        /// <summary>
        /// 使用できる最初のあたいを返します。
        /// </summary>
        private string GetBestValue(params XName[] names)
        {
            // Any exception, for example a document without a root, is logged and turned into an
            // empty string, so callers never receive null.
            try
            {
                // Whitespace-only text counts as absent, so a later name in the list can still
                // supply the value.
                foreach (var name in names)
                {
                    var value = GetElement(name).Value;
                    if (!string.IsNullOrWhiteSpace(value))
                        return value;
                }
                // Returned when every named element is missing or blank, including when no names
                // are passed.
                return string.Empty;
            }
            catch (Exception ex)
            {
            	Log.Logger.Here().Error(ex, "");
                return string.Empty;
            }
        }

        /// <summary>
        /// 要素を返します。
        /// なければ作成して返す。
        /// </summary>
        private XElement GetElement(XName name)
        {
            // Looks only at direct children of the root, not deeper descendants.
            var item = xd.Root.Element(name);
            if (item == null)
            {
                // A missing element is created empty, so its Value is an empty string and
                // GetBestValue moves on to the next name.
                item = new XElement(name);
                xd.Root.Add(item);
            }
            return item;
        }

        /// <summary>
        /// コアプロパティファイルの中身
        /// </summary>
        private readonly XDocument xd;
	}
}
