/*
 * Holds prebuilt XName keys for reading and writing package metadata with LINQ to XML. The
 * top-level names use the core-properties namespace, DublinCore uses the Dublin Core elements
 * namespace, and DcTerms uses the Dublin Core terms namespace. Each name is built once from its
 * namespace through XNamespace.GetName, so callers compare and look up elements by these shared
 * objects instead of building names from strings. LINQ to XML atomizes names, so a local name
 * paired with a different namespace is a different key. That is why the same local names appear in
 * more than one nested class.
 */
using System.Xml.Linq;

namespace Cydevex.JukeDoX.Documents {
    public static class CorePropertyName {

        /// <summary>
        /// This must stay above every name below. Static field initializers run in textual order,
        /// so moving a name above this line would call GetName on a null namespace during type
        /// initialization.
        /// </summary>
        public static readonly XNamespace cp = XNamespace.Get("http://schemas.openxmlformats.org/package/2006/metadata/core-properties");

        /// <summary>
        /// GetName returns atomized XName objects, so an element read from a document compares
        /// equal to one of these with == only when both its namespace and local name match.
        /// </summary>
        public static readonly XName category = cp.GetName("category");
        public static readonly XName contentStatus = cp.GetName("contentStatus");
        /// <summary>
        /// In the core-properties schema this is the root element, and the other cp names are its
        /// children.
        /// </summary>
        public static readonly XName coreProperties = cp.GetName("coreProperties");
        public static readonly XName keywords = cp.GetName("keywords");
        public static readonly XName lastModifiedBy = cp.GetName("lastModifiedBy");
        public static readonly XName lastPrinted = cp.GetName("lastPrinted");
        public static readonly XName revision = cp.GetName("revision");
        public static readonly XName version = cp.GetName("version");

        public static class DublinCore {
            public static readonly XNamespace dc = XNamespace.Get("http://purl.org/dc/elements/1.1/");
            /// <summary>
            /// dcmitype is exposed as a namespace object only, and every name in this class is
            /// built from dc.
            /// </summary>
            public static readonly XNamespace dcmitype = XNamespace.Get("http://purl.org/dc/dcmitype/");

            /// <summary>
            /// Fields of a nested class also initialize in textual order, so dc must stay declared
            /// above these lines.
            /// </summary>
            public static readonly XName created = dc.GetName("created");
            public static readonly XName creator = dc.GetName("creator");
            public static readonly XName description = dc.GetName("description");
            public static readonly XName identifier = dc.GetName("identifier");
            public static readonly XName language = dc.GetName("language");
            public static readonly XName modified = dc.GetName("modified");
            public static readonly XName subject = dc.GetName("subject");
            public static readonly XName title = dc.GetName("title");
        }

        /// <summary>
        /// Each term is its own XName, so a query for date does not also match created, issued,
        /// modified or any other date-like term, and a query for coverage does not match spatial or
        /// temporal.
        /// </summary>
        public static class DcTerms {
            public static readonly XNamespace dcterms = XNamespace.Get("http://purl.org/dc/terms/");

            public static readonly XName contributor = dcterms.GetName("contributor");
            public static readonly XName creator = dcterms.GetName("creator");
            public static readonly XName coverage = dcterms.GetName("coverage");
            public static readonly XName spatial = dcterms.GetName("spatial");
            public static readonly XName temporal = dcterms.GetName("temporal");
            public static readonly XName date = dcterms.GetName("date");
            public static readonly XName available = dcterms.GetName("available");
            public static readonly XName created = dcterms.GetName("created");
            public static readonly XName dateAccepted = dcterms.GetName("dateAccepted");
            public static readonly XName dateCopyrighted = dcterms.GetName("dateCopyrighted");
            public static readonly XName dateSubmitted = dcterms.GetName("dateSubmitted");
            public static readonly XName issued = dcterms.GetName("issued");
            public static readonly XName modified = dcterms.GetName("modified");
            public static readonly XName valid = dcterms.GetName("valid");
            public static readonly XName description = dcterms.GetName("description");
            /// <summary>
            /// The @ prefix only escapes the C# keyword, and the local name stays abstract.
            /// </summary>
            public static readonly XName @abstract = dcterms.GetName("abstract");
            public static readonly XName tableOfContents = dcterms.GetName("tableOfContents");
            public static readonly XName format = dcterms.GetName("format");
            public static readonly XName extent = dcterms.GetName("extent");
            public static readonly XName medium = dcterms.GetName("medium");
            public static readonly XName identifier = dcterms.GetName("identifier");
            public static readonly XName bibliographicCitation = dcterms.GetName("bibliographicCitation");
            public static readonly XName language = dcterms.GetName("language");
            public static readonly XName publisher = dcterms.GetName("publisher");
            public static readonly XName relation = dcterms.GetName("relation");
            public static readonly XName source = dcterms.GetName("source");
            public static readonly XName conformsTo = dcterms.GetName("conformsTo");
            public static readonly XName hasFormat = dcterms.GetName("hasFormat");
            public static readonly XName hasPart = dcterms.GetName("hasPart");
            public static readonly XName hasVersion = dcterms.GetName("hasVersion");
            public static readonly XName isFormatOf = dcterms.GetName("isFormatOf");
            public static readonly XName isPartOf = dcterms.GetName("isPartOf");
            public static readonly XName isReferencedBy = dcterms.GetName("isReferencedBy");
            public static readonly XName isReplacedBy = dcterms.GetName("isReplacedBy");
            public static readonly XName isRequiredBy = dcterms.GetName("isRequiredBy");
            public static readonly XName isVersionOf = dcterms.GetName("isVersionOf");
            public static readonly XName references = dcterms.GetName("references");
            public static readonly XName replaces = dcterms.GetName("replaces");
            public static readonly XName requires = dcterms.GetName("requires");
            public static readonly XName rights = dcterms.GetName("rights");
            public static readonly XName accessRights = dcterms.GetName("accessRights");
            public static readonly XName license = dcterms.GetName("license");
            public static readonly XName subject = dcterms.GetName("subject");
            public static readonly XName title = dcterms.GetName("title");
            public static readonly XName alternative = dcterms.GetName("alternative");
            public static readonly XName type = dcterms.GetName("type");
            public static readonly XName audience = dcterms.GetName("audience");
            public static readonly XName educationLevel = dcterms.GetName("educationLevel");
            public static readonly XName mediator = dcterms.GetName("mediator");
            public static readonly XName accrualMethod = dcterms.GetName("accrualMethod");
            public static readonly XName accrualPeriodicity = dcterms.GetName("accrualPeriodicity");
            public static readonly XName accrualPolicy = dcterms.GetName("accrualPolicy");
            public static readonly XName instructionalMethod = dcterms.GetName("instructionalMethod");
            public static readonly XName provenance = dcterms.GetName("provenance");
            public static readonly XName rightsHolder = dcterms.GetName("rightsHolder");
        }
    }
}
