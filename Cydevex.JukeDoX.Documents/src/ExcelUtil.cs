/*
 * Converts between numeric indexes and spreadsheet-style column letters and cell references such
 * as "B3", using zero-based numbers in both directions.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// All methods are static; ToExcelPosition is an extension method on string.
    /// </summary>
    public static class ExcelUtil
    {
        /// <summary>
        /// 数値からExcelの列名に変換する。
        /// </summary>
        public static string ToExcelColumn(int index)
        {
            // Negative indexes are rejected; zero maps to "A".
            if (index < 0)
                throw new ArgumentException();
            string column = "";
            do
            {
                // Builds the name from the right with a bijective base 26: for 27, 27%26=1 gives
                // 'B', then index becomes 27/26-1=0, which gives 'A', so the result is "AB".
                column = Convert.ToChar(index%26 + 65) + column;
                // The minus one is what makes "Z" (25) roll over to "AA" (26) instead of "BA".
                index = index/26 - 1;
            } while (index > -1);
            return column;
        }

        /// <summary>
        /// Excelの座標から二次元座標に変換する。
        /// </summary>
        public static Point ToExcelPosition(this string excelpos)
        {
            // Splits a reference such as "C5" into letters and digits and returns Point(2, 4),
            // both zero-based.
            if (string.IsNullOrWhiteSpace(excelpos))
                throw new ArgumentException();
            var colname = GetColumnName(excelpos);
            var rowname = GetRowName(excelpos);
            int x = ToIntIndex(colname);
            // Row digits are one-based in the reference, so "A1" gives y = 0; a reference without
            // trailing digits makes int.Parse throw.
            int y = int.Parse(rowname) - 1;
            return new Point(x, y);
        }

        /// <summary>
        /// アルファベットを数値に変換する。
        /// </summary>
        public static int ToIntIndex(string excelIndex)
        {
            if (string.IsNullOrWhiteSpace(excelIndex))
                throw new ArgumentException();
            var strArry = excelIndex.ToCharArray();
            // Only uppercase letters pass, so a lowercase reference accepted by GetColumnName
            // still throws here.
            if (strArry.All(c => c >= 'A' && c <= 'Z') == false)
                throw new ArgumentException();

            var result = 0;
            var power = 0;
            foreach (var item in strArry.Reverse())
            {
                // Each letter counts 1 to 26 times a power of 26 from the right: "AB" is 2 + 1*26
                // = 28.
                var intValue = (item - 'A' + 1) * (int)Math.Pow(26, power);
                result += intValue;
                power++;
            }

            // Shifts to zero-based, so "AB" returns 27, the inverse of ToExcelColumn(27).
            return result - 1;
        }
        /// <summary>
        /// 文字部分の抽出。
        /// </summary>
        private static string GetColumnName(string cellName)
        {
            Regex r = new Regex(@"^[A-Za-z]+");
            return r.Match(cellName).Value;
        }

        /// <summary>
        /// 数字部分の抽出。
        /// </summary>
        private static string GetRowName(string cellName)
        {
            Regex r = new Regex(@"\d+$");
            return r.Match(cellName).Value;
        }
    }
}
