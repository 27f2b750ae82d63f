namespace Cydevex.Voices
{
    /// <summary>
    /// 音声エンジンの種類。HitVoice は Hitachi の別名で、同じ値。
    /// </summary>
    public enum VoiceEngine
    {
        Hitachi,
        MS,
        HitVoice = Hitachi,
    }
}
