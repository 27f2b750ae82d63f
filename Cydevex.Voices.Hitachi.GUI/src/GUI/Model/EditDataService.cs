/*
 * Supplies the edit view model with the voice control and the symbol dictionary manager: the
 * runtime service returns the two objects given to its constructor, while the design-time service
 * returns null for both.
 */
using Cydevex.Voices.Hitachi.Expert;

namespace Cydevex.Voices.Hitachi.GUI.Model
{
	public class DesignEditDataService : IEditDataService
	{
        public HitVoiceControl GetHitVoice()
        {
            return null;
        }

        public SymDictionaryManager GetSymManager()
        {
            return null;
        }
    }

	public class EditDataService : IEditDataService
	{
        private readonly HitVoiceControl hitvoice;
		private readonly SymDictionaryManager symManager;

		public EditDataService(SymDictionaryManager symManager, HitVoiceControl hvc)
		{
			this.symManager = symManager;
            this.hitvoice = hvc;
		}

		public HitVoiceControl GetHitVoice()
		{
			return hitvoice;
		}

        public SymDictionaryManager GetSymManager()
        {
            return symManager;
        }
    }
}
