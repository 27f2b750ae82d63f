/*
 * Opens the entry dialogs when other code asks for them over the messenger. Once constructed, it
 * listens on the default messenger for add and edit messages. It picks the orthographic, phonetic
 * or pinyin dialog from the message's notation, sets that dialog's VM.Edit flag (false for add,
 * true for edit) and shows it.
 */
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Nuance.GUI.Messaging;
using Cydevex.Voices.Nuance.GUI.View;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    public class DialogManager
    {
        private readonly IMessenger msgr;

        public DialogManager()
        {
            msgr = Messenger.Default;
            // Registration happens in the constructor, so a message sent before any instance
            // exists opens no dialog.
            msgr.Register<AddEntryMessage>(this, OnAddMessage);
            msgr.Register<EditEntryMessage>(this, OnEditMessage);
        }

        private void OnAddMessage(AddEntryMessage message)
        {
            // A notation outside these three cases opens nothing.
            switch (message.EntryNotation)
            {
                case EntryNotation.Orthographic: this.OpenOrthographic(); break;
                case EntryNotation.LHp:  this.OpenLHp(); break;
                case EntryNotation.Pinyin: this.OpenPinyin(); break;
            }
        }
        private void OnEditMessage(EditEntryMessage message)
        {
            switch (message.EntryNotation)
            {
                case EntryNotation.Orthographic: this.OpenOrthographic(true); break;
                case EntryNotation.LHp: this.OpenLHp(true); break;
                case EntryNotation.Pinyin: this.OpenPinyin(true); break;
            }
        }

        private void OpenLHp(bool edit = false)
        {
            var d = new PhoneticDialog();
            d.VM.Edit = edit;
            d.ShowDialog();
        }

        private void OpenPinyin(bool edit = false)
        {
            var d = new PinyinDialog();
            d.VM.Edit = edit;
            d.ShowDialog();
        }

        private void OpenOrthographic(bool edit = false)
        {
            var d = new OrthographicDialog();
            d.VM.Edit = edit;
            d.ShowDialog();
        }
    }
}
