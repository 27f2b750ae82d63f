namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// 区切りとして扱う記号 (HitachiDelimitersHelper の番号順)
    /// </summary>
    public enum HitachiDelimiters
    {
        句点,
        読点,
        感嘆符,
        疑問符,
        カンマ,
        ピリオド,
        改行,
        連続改行,
    }
}
