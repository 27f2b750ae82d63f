/*
 * Maps indexes 0 to 7 to the HitachiDelimiters members in the fixed order 句点, 読点, 感嘆符, 疑問符, カンマ,
 * ピリオド, 改行, 連続改行. Any other index, negatives included, throws ArgumentException.
 */
using System;

namespace Cydevex.Voices.Hitachi
{
    public static class HitachiDelimitersHelper
    {
        public static HitachiDelimiters IndexToHitachiDelimiters(int index)
        {
            switch (index)
            {
                case 0: return HitachiDelimiters.句点;
                case 1: return HitachiDelimiters.読点;
                case 2: return HitachiDelimiters.感嘆符;
                case 3: return HitachiDelimiters.疑問符;
                case 4: return HitachiDelimiters.カンマ;
                case 5: return HitachiDelimiters.ピリオド;
                case 6: return HitachiDelimiters.改行;
                case 7: return HitachiDelimiters.連続改行;
            }
            throw new ArgumentException();
        }
    }
}
