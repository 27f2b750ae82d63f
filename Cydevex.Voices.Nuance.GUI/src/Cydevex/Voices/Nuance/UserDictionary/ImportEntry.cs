/*
 * Wraps one incoming dictionary entry and the existing entry it would replace as a bindable row
 * for an import review. The constructor records whether an old entry exists and whether the two
 * differ, and it presets the choice flags from that. The text setters edit the wrapped entries in
 * place. GetProcess then returns whichever entry the OverWriteByNew flag selects.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    public class ImportEntry : INotifyPropertyChanged
    {
        /// <summary>
        /// One comparer shared by all instances and used only in the constructor to set HasDiff.
        /// </summary>
        private static readonly DictionaryEntryEqualityComparer compare;

        static ImportEntry()
        {
            compare = new DictionaryEntryEqualityComparer();
        }

        private readonly VoiceDictionaryEntry _OverWriting;
        private readonly VoiceDictionaryEntry _Current;

        /// <summary>
        /// The default of true only matters for instances built with the parameterless constructor.
        /// </summary>
        private bool _OverWriteByNew = true;
        private bool _KeepOld;

        public ImportEntry()
        { }
        public ImportEntry(VoiceDictionaryEntry overWriting, VoiceDictionaryEntry current)
        {
            _OverWriting = overWriting;
            _Current = current;
            HasOldEntry = current != null;
            HasDiff = !compare.Equals(overWriting, current);
            // Differing entries default to taking the new one, and identical entries default to
            // keeping the old one. No handler can be attached yet, so these property sets raise no
            // events in practice.
            if (HasDiff)
            {
                OverWriteByNew = true;
                KeepOld = false;
            }
            else
            {
                OverWriteByNew = false;
                KeepOld = true;
            }
        }

        /// <summary>
        /// Setters write straight into the wrapped entry, so an edit here changes the object that
        /// GetProcess hands back.
        /// </summary>
        public string WordNew { get { return _OverWriting?.Word; } set { if (value == _OverWriting?.Word) { return; } _OverWriting.Word = value; RaisePropertyChanged(); } }
        public string ReadingNew { get { return _OverWriting?.Reading; } set { if (value == _OverWriting?.Reading) { return; } _OverWriting.Reading = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Derived from the entry's notation, with no setter and no change notification of its own.
        /// </summary>
        public string KindStringNew { get { return _OverWriting?.GetEntryNotation().GetDisplayString(); } }

        public string WordOld { get { return _Current?.Word; } set { if (value == _Current?.Word) { return; } _Current.Word = value; RaisePropertyChanged(); } }
        public string ReadingOld { get { return _Current?.Reading; } set { if (value == _Current?.Reading) { return; } _Current.Reading = value; RaisePropertyChanged(); } }
        public string KindStringOld { get { return _Current?.GetEntryNotation().GetDisplayString(); } }

        public bool OverWriteByNew
        {
            get { return _OverWriteByNew; }
            set { if (value == _OverWriteByNew) { return; } _OverWriteByNew = value; RaisePropertyChanged(); }
        }

        public bool KeepOld
        {
            get { return _KeepOld; }
            set { if (value == _KeepOld) { return; } _KeepOld = value; RaisePropertyChanged(); }
        }

        public bool HasOldEntry { get; }
        public bool HasDiff { get; }

        /// <summary>
        /// Only OverWriteByNew is checked: true yields the incoming entry, and false yields the
        /// current one, which is null when there was no old entry.
        /// </summary>
        public VoiceDictionaryEntry GetProcess()
        {
            if (OverWriteByNew) { return _OverWriting; }
            return _Current;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters call this with no
        /// argument.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            var handler = PropertyChanged;
            if (handler == null) { return; }
            var e = new PropertyChangedEventArgs(name);
            handler(this, e);
        }
    }
}
