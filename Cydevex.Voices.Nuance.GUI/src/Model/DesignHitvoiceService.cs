/*
 * Design-time IHitvoiceService whose two getters return null, so consumers get no voice control or
 * converter.
 */
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Phonetic;

namespace Cydevex.Voices.Nuance.GUI.Model
{
    public class DesignHitvoiceService : IHitvoiceService
    {
        public HitVoiceControl GetHitVoice() => null;

        public SymToLandHplusPhoneticConverter GetSymToLhp() => null;
    }
}
