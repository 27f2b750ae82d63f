/*
 * Describes tagged text prepared for reading aloud: the original text and the text to read, its
 * culture, the voice settings at start and end, and two flags.
 */
using Cydevex.Voices.Hitachi;

namespace Cydevex.Voices.Reading
{
    /// <summary>
    /// 読み上げのタグ付き文章を表します。
    /// </summary>
    public interface IReadingInfo : IHitachiReadingSource, MS.IMSReadingSource
    {
        string OriginalText { get; }

        string TextToRead { get; }
        System.Globalization.CultureInfo Culture { get; }
        VoiceSetting StartSetting { get; }
        VoiceSetting EndSetting { get; }

        bool HitachiSymFlag { get; }
        bool DictionaryMatched { get; }
    }
}
