/*
 * Holds a dialog factory and voice control given at construction and returns those same references
 * from its getters.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using Cydevex.Voices.Hitachi.Expert;

namespace Cydevex.Voices.Hitachi.GUI.Model
{
    public class ManagerDataService : IManagerDataService
    {
        private readonly SymbolDialogFactory  dialog;
        private readonly HitVoiceControl hitvoice;
        /// <summary>
        /// Arguments are stored as given with no null check, so a null passed here comes back from
        /// the matching getter.
        /// </summary>
        public ManagerDataService(SymbolDialogFactory dialog, HitVoiceControl hvc)
        {
            this.dialog = dialog;
            this.hitvoice = hvc;
        }

        public SymbolDialogFactory GetDialogFactory()
        {
            return dialog;
        }

        public HitVoiceControl GetHitVoice()
        {
            return hitvoice;
        }
    }
}
