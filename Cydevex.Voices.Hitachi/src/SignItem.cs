/*
 * Holds one sign with its fixed group and kind, and whether it is read aloud; only Read can change
 * after construction, and each change notifies any bound view.
 */
using System.ComponentModel;

namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// 記号 1 つと、それを読み上げるかどうか
    /// </summary>
    public class SignItem : INotifyPropertyChanged
    {
        private bool _Read;

        public SignItem(SignGroupe groupe, string kind)
        {
            Groupe = groupe;
            Kind = kind;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SignGroupe Groupe { get; }
        public string GroupeName { get { return Groupe.GetName(); } }
        public string Kind { get; }

        public bool Read
        {
            get { return _Read; }
            set
            {
                // Setting the value it already has returns early, so no PropertyChanged event is
                // raised and bound views are not refreshed needlessly.
                if (value == _Read) { return; }
                _Read = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Read)));
            }
        }
    }
}
