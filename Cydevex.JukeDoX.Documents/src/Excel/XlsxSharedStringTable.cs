/*
 * Reads a workbook's shared strings and the phonetic runs (rubies) attached to them. An item's
 * text joins its plain text and rich-text runs, leaving phonetic runs out. Each phonetic run marks
 * a span of that text by start and end index and carries the reading, and the span and reading
 * become a word/reading pair. The table class keeps the items in an array for indexed lookup,
 * logging and returning null for bad indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Cydevex.JukeDoX.Documents.Excel
{
    static class PhoneticRunExtension
    {
        internal static RubyInfo CreateRubyInfo(this PhoneticRun pr, string orig)
        {
            // The range is computed before the try, so only the Substring below is guarded.
            var range = pr.GetRubyRange();
            try
            {
                // With start 0 and end 2 on "東京都", the word is "東京" and the run's text is its
                // reading; a span past the text's end is logged and gives null.
                var word = orig.Substring(range.Item1, range.Item2);
                var reading = pr.InnerText;

                return new RubyInfo() { Word = word, Reading = reading };
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "");
                return null;
            }
        }

        internal static Tuple<int, int> GetRubyRange(this PhoneticRun pr)
        {
            int start = (int)pr.BaseTextStartIndex.Value;
            // The end index is exclusive, so the length is end minus start.
            int len = (int)pr.EndingBaseIndex.Value - (int)pr.BaseTextStartIndex.Value;

            return System.Tuple.Create(start, len);
        }
    }

    static class SharedStringItemExtension
    {
        internal static string GetReplacedText(this SharedStringItem ssi)
        {
            var orig = ssi.GetText();
            // 使用されている漢字をその「ルビ」で置換
            var rubies = ssi.Elements<PhoneticRun>()
                .Select(p => p.CreateRubyInfo(orig))
                .Where(r => r != null)
                .ToArray();
            // string.Replace swaps every occurrence, in the order of the runs, so each later word
            // is searched in text already partly replaced.
            foreach (var r in rubies) { orig = orig.Replace(r.Word, r.Reading); }
            return orig;
        }

        internal static IEnumerable<RubyInfo> GetRuby(this SharedStringItem ssi)
        {
            var rubies = ssi.Elements<PhoneticRun>();
            // The result is lazy, so CreateRubyInfo runs again on each enumeration.
            if (!rubies.Any()) { return Enumerable.Empty<RubyInfo>(); }
            var orig = ssi.GetText();
            var result = rubies.Select(p => p.CreateRubyInfo(orig)).Where(r => r != null);

            return result;
        }

        internal static string GetText(this SharedStringItem ssi)
        {
            // Only direct Text and Run children count, which keeps phonetic readings out of the
            // base text the ruby spans index into.
            var result = ssi.Elements()
                .Where(e => e is global::DocumentFormat.OpenXml.Spreadsheet.Text || e is Run)
                .Select(e => e.InnerText);
            return string.Concat(result);
        }
    }

    internal class XlsxSharedStringTable
    {
        /// <summary>
        /// Snapshot of the items; an empty array when the workbook has no table, so Count is 0.
        /// </summary>
        readonly SharedStringItem[] items;
        readonly SharedStringTable sst;
        public XlsxSharedStringTable(SpreadsheetDocument doc) : this(doc.WorkbookPart?.SharedStringTablePart?.SharedStringTable) { }
        public XlsxSharedStringTable(SharedStringTable sst)
        {
            this.sst = sst;
            if (sst != null) { items = sst.Elements<SharedStringItem>().ToArray(); }
            else { items = new SharedStringItem[0]; }
        }

        /// <summary>
        /// An out-of-range index is logged and gives null instead of throwing.
        /// </summary>
        public SharedStringItem this[int index] { get {
                try { return items[index]; }
                catch (Exception ex) { Log.Logger.Here().Error( ex, ""); return null; }
            }
        }
        public int Count => items.Length;

        public IEnumerable<RubyInfo> GetRubies()
        {
            if (sst == null) return Enumerable.Empty<RubyInfo>();
            // Covers every item in the table, not just those referred to by ruby cells.
            return sst.Elements<SharedStringItem>().SelectMany(ssi => ssi.GetRuby());
        }
    }
}
