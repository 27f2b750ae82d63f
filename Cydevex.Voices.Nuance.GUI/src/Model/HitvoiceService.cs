/*
 * Runtime IHitvoiceService that keeps the voice control it was given and creates one phonetic
 * converter; each getter returns the same instance on every call.
 */
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Phonetic;

namespace Cydevex.Voices.Nuance.GUI.Model
{
    public class HitvoiceService : IHitvoiceService
    {
        private readonly HitVoiceControl hvc;
        private readonly SymToLandHplusPhoneticConverter stl;

        public HitvoiceService(HitVoiceControl hvc)
        {
            this.hvc = hvc;
            this.stl = new SymToLandHplusPhoneticConverter();
        }
        public HitVoiceControl GetHitVoice() => this.hvc;

        public SymToLandHplusPhoneticConverter GetSymToLhp() => this.stl;
    }
}
