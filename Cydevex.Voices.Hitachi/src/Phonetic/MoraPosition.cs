namespace Cydevex.Voices.Hitachi.Phonetic
{
    /// <summary>
    /// モーラの高さ。Attack と Release は Upper と Lower の別名。
    /// </summary>
    public enum MoraPosition
    {
        Upper,
        Lower,
        Attack = Upper,
        Release = Lower,
    }
}
