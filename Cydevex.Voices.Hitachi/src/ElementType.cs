namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// 読みの要素の種類。PreEnd と WordSep は表示用の区間。
    /// </summary>
    public enum ElementType
    {
        Char,
        Space,
        Sepalater,
        PreEnd,
        WordSep,
    }

    /// <summary>
    /// モーラの高さ。Upper と Lower は High と Low の別名。
    /// </summary>
    public enum ElementPosition
    {
        None,
        Low,
        High,
        Upper = High,
        Lower = Low,
    }
}
