namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Writes a dictionary to wherever the user picks.
    /// </summary>
    public interface INuanceExporter
    {
        void Export(NuanceDictionary d);
    }
}
