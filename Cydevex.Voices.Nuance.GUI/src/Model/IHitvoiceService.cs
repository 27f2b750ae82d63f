using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Phonetic;

namespace Cydevex.Voices.Nuance.GUI.Model
{
    /// <summary>
    /// The Hitachi engine and the converter that turn Japanese text into L&amp;H+.
    /// </summary>
    public interface IHitvoiceService
    {
        HitVoiceControl GetHitVoice();
        SymToLandHplusPhoneticConverter GetSymToLhp();
    }
}
