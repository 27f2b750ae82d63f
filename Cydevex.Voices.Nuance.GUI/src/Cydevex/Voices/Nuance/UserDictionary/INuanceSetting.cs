namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Settings of the Nuance voices: the voice, rate and volume that test-play uses, and where the
    /// user dictionaries and their backups are kept.
    /// </summary>
    public interface INuanceSetting
    {
        string NuanceVoice { get; }
        /// <summary>-10 to 10</summary>
        int NuanceRate { get; }
        /// <summary>0 to 100</summary>
        int NuanceVolume { get; }
        string NuanceDictionaryFolder { get; }
        string NuanceDictBackupFolder { get; }
    }
}
