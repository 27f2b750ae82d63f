using System;
using System.IO;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Where the user dictionaries (one file per language, e.g. JPJ.txt) and their backups are kept.
    /// Without a setting (design time) there are no files.
    /// </summary>
    public class NuanceFolder
    {
        private readonly INuanceSetting set;

        public NuanceFolder(INuanceSetting set)
        {
            this.set = set;
        }

        public string GetDictionaryPath(LanguageCode lang)
        {
            if (set == null) { return null; }
            return Path.Combine(set.NuanceDictionaryFolder, lang.Code + ".txt");
        }

        /// <summary>
        /// A new name per second in the backup folder, e.g. JPJ_20240101123000.txt; the folder is
        /// created here.
        /// </summary>
        public string GetBackupPath(LanguageCode lang)
        {
            Directory.CreateDirectory(set.NuanceDictBackupFolder);
            var name = lang.Code + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
            return Path.Combine(set.NuanceDictBackupFolder, name);
        }
    }
}
