using System.Drawing;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Cydevex.JukeDoX.Documents.Excel
{
    static class CellExtension
    {
        /// <summary>
        /// Zero-based column (X) and row (Y) from the cell reference, such as (1, 2) for "B3".
        /// </summary>
        internal static Point GetPosition(this Cell c)
        {
            return c.CellReference.Value.ToExcelPosition();
        }

        /// <summary>
        /// The text the cell shows: a shared string (with its readings in place of the words when
        /// ReplaceRuby is set), an inline string, or the stored value as written.
        /// </summary>
        internal static string GetValue(this Cell c, XlsxSharedStringTable sst, ReaderSetting setting)
        {
            if (c.DataType?.Value == CellValues.InlineString)
            {
                return c.InlineString?.InnerText ?? "";
            }

            var value = c.CellValue?.Text ?? "";
            if (c.IsRubyCell())
            {
                var ssi = sst[c.GetRubyRefers()];
                if (ssi == null)
                {
                    return "";
                }
                return setting.ReplaceRuby ? ssi.GetReplacedText() : ssi.GetText();
            }
            if (c.DataType?.Value == CellValues.Boolean)
            {
                return value == "1" ? "TRUE" : "FALSE";
            }
            return value;
        }

        /// <summary>
        /// A cell that holds a shared string, which is where phonetic (ruby) runs are kept.
        /// </summary>
        internal static bool IsRubyCell(this Cell c)
        {
            return c.DataType?.Value == CellValues.SharedString && int.TryParse(c.CellValue?.Text, out _);
        }

        /// <summary>
        /// The index of the shared string the cell refers to.
        /// </summary>
        internal static int GetRubyRefers(this Cell c)
        {
            return int.Parse(c.CellValue.Text);
        }
    }
}
