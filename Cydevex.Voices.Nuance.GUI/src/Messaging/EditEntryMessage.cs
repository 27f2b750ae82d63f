/*
 * Message that asks for an edit dialog; its notation decides which entry dialog opens.
 */
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.GUI.Messaging
{
    public class EditEntryMessage : MessageBase
    {
        public EditEntryMessage(EntryNotation en)
        {
            this.EntryNotation = en;
        }
        public EntryNotation EntryNotation { get; }
    }
}
