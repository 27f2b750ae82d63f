using System;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Kind numbers of the Nuance dictionary entries (see EntryNotation).
    /// </summary>
    public static class NuanceDictionaryEntryUtil
    {
        /// <summary>Throws for a number that names no notation.</summary>
        public static EntryNotation GetEntryNotation(int kind)
        {
            if (!Enum.IsDefined(typeof(EntryNotation), kind))
            {
                throw new ArgumentOutOfRangeException(nameof(kind), kind, "Unknown entry kind.");
            }
            return (EntryNotation)kind;
        }

        public static int GetOrthographicKind()
        {
            return (int)EntryNotation.Orthographic;
        }
    }
}
