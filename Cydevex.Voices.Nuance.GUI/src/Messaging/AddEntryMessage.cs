/*
 * Message that asks for a new-entry dialog; its notation decides which dialog opens.
 */
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.GUI.Messaging
{
    public class AddEntryMessage : MessageBase
    {
        public AddEntryMessage(EntryNotation en)
        {
            this.EntryNotation = en;
        }
        public EntryNotation EntryNotation { get; }
    }
}
