/*
 * Implements IManagerDataService with both getters returning null, so consumers must handle a
 * missing dialog factory and voice control.
 */
using Cydevex.Voices.Hitachi.Expert;

namespace Cydevex.Voices.Hitachi.GUI.Model
{
    public class DesignManagerDataService : IManagerDataService
    {
        private readonly SymDictionaryManager dic;

        public DesignManagerDataService()
        {
            dic = new SymDictionaryManager();

        }

        public SymbolDialogFactory GetDialogFactory()
        {
            return null;
        }

        public HitVoiceControl GetHitVoice()
        {
            return null;
        }

    }
}
