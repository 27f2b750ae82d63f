/*
 * Maps BitRate and Codec values to display text, bits per second, file dialog filters, names and
 * extensions. Some of these mappings throw on an undefined value and others fall back to a
 * default.
 */
using System;

namespace Cydevex.Audio
{
    public static class BitRateExtension
    {
        public static String GetDisplayValue(this BitRate br)
            => br switch
            {
                BitRate.BR64 => "64kbps",
                BitRate.BR96 => "96kbps",
                BitRate.BR128 => "128kbps",
                BitRate.BR160 => "160kbps",
                BitRate.BR192 => "192kbps",
                BitRate.BR256 => "256kbps",
                BitRate.BR320 => "320kbps",
                _ => throw new ArgumentException()
            };
        /// <summary>
        /// Returns the same number as the member's own value. An undefined value falls back to
        /// 128000 instead of throwing as GetDisplayValue does.
        /// </summary>
        public static Int32 GetValue(this BitRate br)
            => br switch
            {
                BitRate.BR64 => 64000,
                BitRate.BR96 => 96000,
                BitRate.BR128 => 128000,
                BitRate.BR160 => 160000,
                BitRate.BR192 => 192000,
                BitRate.BR256 => 256000,
                BitRate.BR320 => 320000,
                _ => 128000,
            };
    }

    public static class CodecExtension
    {
        /// <summary>
        /// Each string is a description and a pattern joined by a vertical bar, the format of
        /// Windows file dialog filters.
        /// </summary>
        public static String GetFilter(this Codec c)
            => c switch
            {
                Codec.WAV => "WAVE ファイル(*.wav)|*.wav",
                Codec.MP3 => "MP3 ファイル(*.mp3)|*.mp3",
                Codec.WMA => "Windows Media Audio ファイル(*.wma)|*.wma",
                Codec.AAC => "AAC ファイル(*.m4a)|*.m4a",
                _ => throw new InvalidOperationException()
            };
        public static String GetName(this Codec c)
            => c switch
            {
                Codec.WAV => "WAV",
                Codec.MP3 => "MP3",
                Codec.WMA => "WMA",
                Codec.AAC => "AAC",
                _ => throw new InvalidOperationException()
            };
        /// <summary>
        /// An undefined codec gives an empty extension rather than an exception.
        /// </summary>
        public static String GetExtension(this Codec c)
            => c switch
            {
                Codec.WAV => ".wav",
                Codec.MP3 => ".mp3",
                Codec.WMA => ".wma",
                Codec.AAC => ".m4a",
                _ => String.Empty
            };
    }

    public enum Codec
    {
        WAV,
        MP3,
        WMA,
        AAC,
    }
    /// <summary>
    /// Member values are bits per second, so the encoders can cast a rate reported by Media
    /// Foundation to BitRate when it matches one exactly.
    /// </summary>
    public enum BitRate
    {
        BR64 = 64000,
        BR96 = 96000,
        BR128 = 128000,
        BR160 = 160000,
        BR192 = 192000,
        BR256 = 256000,
        BR320 = 320000,
    }
}
