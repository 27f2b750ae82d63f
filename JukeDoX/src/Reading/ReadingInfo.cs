using System.Globalization;
using Cydevex.Voices;
using Cydevex.Voices.Reading;

namespace Cydevex.JukeDoX.Reading
{
    /// <summary>
    /// One piece of a text as it is read: a sentence, or the part of one after a voice tag, with
    /// the tags in front of it. Offset is where OriginalText starts in the text it was cut from.
    /// </summary>
    public class ReadingInfo : IReadingInfo
    {
        public ReadingInfo(string originalText, int offset, string textToRead, VoiceEngine engine, CultureInfo culture,
            VoiceSetting startSetting, VoiceSetting endSetting, bool hitachiSymFlag, bool dictionaryMatched)
        {
            OriginalText = originalText;
            Offset = offset;
            TextToRead = textToRead;
            Engine = engine;
            Culture = culture;
            StartSetting = startSetting;
            EndSetting = endSetting;
            HitachiSymFlag = hitachiSymFlag;
            DictionaryMatched = dictionaryMatched;
        }

        public string OriginalText { get; }

        public int Offset { get; }

        public string TextToRead { get; }

        /// <summary>
        /// The engine that reads it, as the settings and the tags before it chose.
        /// </summary>
        public VoiceEngine Engine { get; }

        public CultureInfo Culture { get; }

        public VoiceSetting StartSetting { get; }

        /// <summary>
        /// The setting that it is read with.
        /// </summary>
        public VoiceSetting EndSetting { get; }

        public bool HitachiSymFlag { get; }

        public bool DictionaryMatched { get; }

        public override string ToString()
        {
            return $"{Engine} {Offset}: {OriginalText}";
        }
    }
}
