namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// Every path here is checked by HitVoiceStartChecker before the engine starts. Both the V3 and
    /// V4 entries are required, not either one.
    /// </summary>
    public interface IHitachiSetting
    {
        /// <summary>
        /// 保存先フォルダのパス
        /// </summary>
        string SaveFolderPath { get; set; }

        /// <summary>
        /// HitachiDataフォルダのパス
        /// </summary>
        string HitachiV3DataPath { get; set; }

        /// <summary>
        /// HitachiDataフォルダのパス
        /// </summary>
        string HitachiV4DataPath { get; set; }

        /// <summary>
        /// HitachiV3.dllの格納位置
        /// </summary>
        string HitachiV3DllPath { get; set; }

        /// <summary>
        /// HitachiV4.dllの格納位置
        /// </summary>
        string HitachiV4DllPath { get; set; }

        /// <summary>
        /// 発音記号辞書ファイルのパス
        /// </summary>
        string HitachiSymPath { get; set; }

        /// <summary>
        /// 辞書のバックアップフォルダのパス
        /// </summary>
        string HitachiDictBackupFolder { get; set; }
    }
}
