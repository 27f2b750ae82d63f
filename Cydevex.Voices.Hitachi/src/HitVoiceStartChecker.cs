/*
 * Checks that both engine DLL files and both data folders named in an IHitachiSetting exist on
 * disk, giving one pass/fail answer.
 */
namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// 日立音声データベースの稼働に必要なデータが揃っているかチェックする。
    /// </summary>
    public class HitVoiceStartChecker
    {
        private readonly IHitachiSetting setting;

        public HitVoiceStartChecker(IHitachiSetting setting)
        {
            this.setting = setting;
        }

        /// <summary>
        /// Returns false at the first missing path, tested in the order V3 DLL, V4 DLL, V3 data, V4
        /// data.
        /// </summary>
        public bool IsOK()
        {
            if (!System.IO.File.Exists(setting.HitachiV3DllPath))
                return false;

            if (!System.IO.File.Exists(setting.HitachiV4DllPath))
                return false;

            if (!System.IO.Directory.Exists(setting.HitachiV3DataPath))
                return false;

            if (!System.IO.Directory.Exists(setting.HitachiV4DataPath))
                return false;

            return true;
        }
    }
}
