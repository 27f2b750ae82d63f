namespace Cydevex.Voices
{
    /// <summary>
    /// 辞書が扱う言語。
    /// </summary>
    public class Language
    {
    }
}
