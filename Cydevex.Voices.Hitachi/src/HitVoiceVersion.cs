namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// 日立音声エンジンの世代
    /// </summary>
    public enum HitVoiceVersion
    {
        V3,
        V4,
    }
}
