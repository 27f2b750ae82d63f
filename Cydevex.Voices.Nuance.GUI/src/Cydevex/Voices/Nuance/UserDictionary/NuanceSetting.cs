using System;
using System.IO;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// The Nuance settings with their defaults: the first Nuance voice at normal rate and full
    /// volume, dictionaries and backups in the user's JukeDoX folder.
    /// </summary>
    public class NuanceSetting : INuanceSetting
    {
        private static readonly string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cydevex", "JukeDoX");

        public string NuanceVoice { get; set; }
        public int NuanceRate { get; set; }
        public int NuanceVolume { get; set; } = 100;
        public string NuanceDictionaryFolder { get; set; } = Path.Combine(userDir, "Nuance");
        public string NuanceDictBackupFolder { get; set; } = Path.Combine(userDir, "Backup", "Nuance");
    }
}
