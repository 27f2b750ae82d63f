namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// A text that the Hitachi engine can read.
    /// </summary>
    public interface IHitachiReadingSource
    {
    }
}

namespace Cydevex.Voices.MS
{
    /// <summary>
    /// A text that the Windows voices can read.
    /// </summary>
    public interface IMSReadingSource
    {
    }
}
