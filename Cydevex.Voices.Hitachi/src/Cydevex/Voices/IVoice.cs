namespace Cydevex.Voices
{
    /// <summary>
    /// 音声エンジンの話者。
    /// </summary>
    public interface IVoice
    {
    }
}
