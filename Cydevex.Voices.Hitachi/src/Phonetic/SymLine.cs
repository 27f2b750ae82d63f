/*
 * Parses one line into '|'-separated Phrase objects plus an optional terminator, '.' or '?', and
 * rebuilds that form for output. Update(string) first records the terminator, then trims it off
 * and splits the rest. Each phrase's String changes are relayed through Phrase_PropertyChanged, so
 * the line's cached text and its String notification stay current.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Cydevex.Voices.Hitachi.Phonetic {
    public class SymLine : ObservableCollection<Phrase>, INotifyPropertyChanged {
        /// <summary>
        /// Terminator: ".", "?" or empty; appended after the joined phrases.
        /// </summary>
        private string _EndOfLine;
        private string _String;

        public SymLine()
            : this(string.Empty) {
        }

        public SymLine(string s) {
            Update(s);
            _String = GetString();
        }

        public string EndOfLine {
            get {
                return _EndOfLine;
            }

            // Set only while parsing; a change also refreshes the cache and may raise String.
            private set {
                if (value == _EndOfLine) {
                    return;
                }

                _EndOfLine = value;
                RaisePropertyChanged();
                Update();
            }
        }

        public string String {
            get {
                return _String;
            }

            set {
                if (value == _String) {
                    return;
                }

                Update(value);
                _String = ToString();
                RaisePropertyChanged();
            }
        }

        public override string ToString() {
            return GetString();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(
            [CallerMemberName] string name = "") {
            if (PropertyChanged == null) {
                return;
            }

            PropertyChangedEventArgs args
                = new PropertyChangedEventArgs(name);
            PropertyChanged(this, args);
        }

        private string GetEndOfLine(string str) {
            // Only the final character decides, e.g. "ｱ?." yields ".".
            if (str.EndsWith(".", StringComparison.CurrentCulture)) {
                return ".";
            }

            if (str.EndsWith("?", StringComparison.CurrentCulture)) {
                return "?";
            }

            return string.Empty;
        }

        private string GetString() {
            var s = this.Select(p => p.ToString());

            // Example: phrases "ｱ" and "ｲ" with terminator "?" give "ｱ|ｲ?".
            return string.Join(@"|", s) + EndOfLine;
        }

        private void Phrase_PropertyChanged(
            object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(String)) {
                Update();
            }
        }

        private string TrimEndOfLine(string s) {
            if (EndOfLine == ".") {
                // TrimEnd drops every trailing '.', so "ｱ.." loses both and is rebuilt as "ｱ.".
                return s.TrimEnd('.');
            }

            if (EndOfLine == "?") {
                return s.TrimEnd('?');
            }

            return s;
        }

        private void Update(string s) {
            this.RemoveAll();
            // The terminator must be set before TrimEndOfLine runs, because that method reads
            // EndOfLine to decide what to cut.
            EndOfLine = GetEndOfLine(s);

            // An empty or terminator-only line still splits into one empty piece, so it gets one
            // Phrase.
            var phrases = TrimEndOfLine(s).Split('|');
            foreach (var i in phrases) {
                var p = new Phrase(i);
                p.PropertyChanged += Phrase_PropertyChanged;
                Add(p);
            }
        }

        private void Update() {
            // Reached from the EndOfLine setter and from phrase changes; String is raised only
            // when the rebuilt text differs from the cache.
            if (ToString() == _String) {
                return;
            }

            _String = ToString();
            RaisePropertyChanged(nameof(String));
        }
    }
}
