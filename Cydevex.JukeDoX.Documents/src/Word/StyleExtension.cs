/*
 * Reads a style's outline level to decide its heading rank. Both methods use the same rule, so
 * GetLevel is above zero exactly when IsHeading is true. A value of 0 to 9 gives level 1 to 10,
 * while a null style, a missing or unparsable value, or one outside that range gives 0 and false.
 * For example, "2" gives 3 and "10" gives 0.
 */
using DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.JukeDoX.Documents.Word
{
    static class StyleExtension
    {
        public static int GetLevel(this Style s)
        {
            if (s == null)
            {
                return 0;
            }

            var outlineLevel = s.StyleParagraphProperties?.OutlineLevel?.Val;
            if (string.IsNullOrWhiteSpace(outlineLevel))
            {
                return 0;
            }

            var level = 0;
            if (!int.TryParse(outlineLevel, out level))
            {
                return 0;
            }

            if (level >= 0 && level <= 9)
            {
                return level + 1;
            }

            return 0;
        }

        public static bool IsHeading(this Style s)
        {
            if (s == null)
            {
                return false;
            }

            var outlineLevel = s.StyleParagraphProperties?.OutlineLevel?.Val;
            if (string.IsNullOrWhiteSpace(outlineLevel))
            {
                return false;
            }

            var level = 0;
            if (!int.TryParse(outlineLevel, out level))
            {
                return false;
            }

            if (level >= 0 && level <= 9)
            {
                return true;
            }

            return false;
        }
    }
}
