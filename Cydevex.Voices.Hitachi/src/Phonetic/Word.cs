/*
 * Splits a word into Mora objects with a half-width katakana pattern and manages its accent: which
 * mora carries the apostrophe and, derived from that, each mora's Upper or Lower Position.
 * SetAccent and ResetAccent rewrite the accent flags and positions of all morae together, while
 * ResetPosition derives positions from the first accented mora as parsed. A change to a mora's
 * String is relayed through Mora_PropertyChanged into Word.String, and each accent operation ends
 * by raising a collection Reset notification.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Cydevex.Voices.Hitachi.Phonetic {
    [DebuggerDisplay("{ToString(),nq}")]
    public class Word : ObservableCollection<Mora>, INotifyPropertyChanged {
        private string _String;

        public Word(string word) {
            // The raw input is cached as is, so until an edit rebuilds it, String can still hold
            // characters the mora pattern skipped.
            _String = word;
            Update(_String);
            ResetPosition();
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
                ResetPosition();
                // Positions are recomputed from the new text's accent before the cache and
                // notification are updated.
                _String = ToString();
                RaisePropertyChanged();
            }
        }

        public void Reset() {
            var e
                = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(e);
        }

        public void ResetAccent() {
            // Index -1 matches no mora, so every accent is cleared and positions take the
            // unaccented layout.
            var ms = this.Select((Mora t, int i) => new { t, i });

            foreach (var i in ms) {
                UpdateMora(i.t, i.i, -1);
            }

            Reset();
        }

        public void ResetPosition() {
            // Only the first accented mora counts when several are marked.
            var target = this.FirstOrDefault(s => s.HasAccent);

            var targetIndex = -1;
            if (target != null) {
                targetIndex = IndexOf(target);
            }

            var ms = this.Select((t, i) => new { t, i });

            foreach (var i in ms) {
                UpdateMoraPopsition(i.t, i.i, targetIndex);
            }

            Reset();
        }

        public void SetAccent(Mora target) {
            // Null clears the accent instead of setting one.
            if (target == null) {
                ResetAccent();
                return;
            }

            var targetIndex = IndexOf(target);

            // A mora that is not in this word leaves everything unchanged and raises nothing.
            if (targetIndex < 0) {
                return;
            }

            var ms = this.Select((t, i) => new { t, i });

            // Each mora whose HasAccent changes rewrites its String, which reaches Update() here
            // and raises String for the word.
            foreach (var i in ms) {
                UpdateMora(i.t, i.i, targetIndex);
            }

            Reset();
        }

        public override string ToString() {
            return string.Concat(this.Select(m => m.ToString()));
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

        private void Mora_PropertyChanged(
            object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(String)) {
                Update();
            }
        }

        private void Update(string s) {
            var ms = Regex.Matches(s, Patterns.MoraPat)
                .OfType<Match>()
                .Select(v => v.Value);

            this.RemoveAll();

            foreach (var i in ms) {
                var m = new Mora(i);
                m.PropertyChanged += Mora_PropertyChanged;
                Add(m);
            }
        }

        private void Update() {
            // String is raised only when the morae rebuild to text different from the cache.
            if (ToString() == _String) {
                return;
            }

            _String = ToString();
            RaisePropertyChanged(nameof(String));
        }

        private void UpdateMora(Mora mora, int index, int accIndex) {
            UpdateMoraAccent(mora, index, accIndex);
            UpdateMoraPopsition(mora, index, accIndex);
        }

        private void UpdateMoraAccent(Mora mora, int index, int accIndex) {
            if (index == accIndex) {
                mora.HasAccent = true;
                return;
            }

            mora.HasAccent = false;
        }

        /// <summary>
        /// Example with four morae: accIndex -1 gives Lower, Upper, Upper, Upper; 0 gives Upper,
        /// Lower, Lower, Lower; 2 gives Lower, Upper, Upper, Lower.
        /// </summary>
        private void UpdateMoraPopsition(
            Mora mora, int index, int accIndex) {
            if (accIndex < 0) {
                if (index == 0) {
                    mora.Position = MoraPosition.Lower;
                    return;
                }

                mora.Position = MoraPosition.Upper;
                return;
            }

            if (accIndex == 0) {
                if (index == 0) {
                    mora.Position = MoraPosition.Upper;
                    return;
                }

                mora.Position = MoraPosition.Lower;
                return;
            }

            // Morae from the second up to and including the accented one are Upper; the first one
            // and all after the accent are Lower.
            if (index >= 1 && index <= accIndex) {
                mora.Position = MoraPosition.Upper;
                return;
            }

            mora.Position = MoraPosition.Lower;
        }

        internal static class Patterns {
            /// <summary>
            /// One mora is a base kana (ｦ or ｰ through ﾝ), an optional voiced or semi-voiced mark,
            /// any small kana, an optional '&gt;' and an optional accent apostrophe; characters
            /// outside this pattern are skipped.
            /// </summary>
            public static readonly string MoraPat
                = @"[ｦｰ-ﾝ][ﾞﾟ]?[ｧ-ｯ]*>?'?";
        }
    }
}
