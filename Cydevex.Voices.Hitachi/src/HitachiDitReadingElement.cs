/*
 * Holds one token of a reading, either a kana chunk or a ｜ or ／ separator. It keeps the token's
 * text, whether the token ends in the accent mark ’, its type, and a high or low position that
 * HitachiDictReading assigns later.
 */
namespace Cydevex.Voices.Hitachi
{
    public class HitachiDitReadingElement
    {
        public HitachiDitReadingElement()
        {
            // The empty element is typed Space and prints as an empty string.
            HasAccent = false;
            value = string.Empty;
            noacc = string.Empty;
            ElementType = ElementType.Space;
            Position = ElementPosition.None;
        }

        public HitachiDitReadingElement(string str)
        {
            // Null or blank text throws, so every element built from a string has content.
            if (string.IsNullOrWhiteSpace(str))
            {
                throw new System.ArgumentException();
            }
            value = str;
            HasAccent = str.EndsWith(accent, System.StringComparison.Ordinal);
            // The text without its trailing mark is kept so ToString can follow the current
            // HasAccent: カ’ with HasAccent cleared prints カ, and ナ with HasAccent set prints ナ’.
            noacc = str.TrimEnd('’');
            ElementType = GetElementType(str);
        }

        public bool HasAccent { get; set; }
        public ElementType ElementType { get; set; }
        public ElementPosition Position { get; set; }

        public bool IsPhraseSepalater
        {
            // The whole text must equal the separator, so ｜ marks a phrase break; IsWordSepalater
            // makes the same check with ／.
            get { return ElementType == ElementType.Sepalater && value == phrase; }
        }

        public bool IsWordSepalater
        {
            get { return ElementType == ElementType.Sepalater && value == word; }
        }

        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(value)) { return string.Empty; }
            string str = noacc;
            if (HasAccent) { str += @"’"; }
            return str;
        }

        private static readonly string accent = "’";
        private static readonly string phrase = "｜";
        private static readonly string word = "／";

        private static ElementType GetElementType(string str)
        {
            if (str == phrase) { return ElementType.Sepalater; }
            if (str == word) { return ElementType.Sepalater; }
            return ElementType.Char;
        }

        private readonly string value;
        private readonly string noacc;
    }
}
