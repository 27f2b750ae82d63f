/*
 * Parses one phrase into an optional wait digit, repeatable speed ("S") and pitch ("P") settings
 * and a '/'-separated list of Word objects, and rebuilds the same form for output. Update(string)
 * runs a single regex and hands the match to ParseWait, ParseSpeed, ParsePitch and then
 * ParseWords. The prefix parsers assign the public properties, whose setters themselves call
 * Update() to refresh the cached text. Word String changes are relayed through
 * Word_PropertyChanged, so an edit deep inside a word surfaces as a String change here.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Serilog;
using Cydevex.JukeDoX;

namespace Cydevex.Voices.Hitachi.Phonetic {
    public class Phrase : ObservableCollection<Word>, INotifyPropertyChanged {
        /// <summary>
        /// The three settings are nullable; null means the marker is absent, and it is left out of
        /// the prefix.
        /// </summary>
        private int? _Pitch;
        private int? _Speed;
        private string _String;
        private int? _Wait;

        public Phrase(string s) {
            Update(s);
            // Cached after parsing, so later Update() calls compare against the rebuilt text, not
            // the raw input.
            _String = GetString();
        }

        public int? Pitch {
            get {
                return _Pitch;
            }

            set {
                if (value == _Pitch) {
                    return;
                }

                _Pitch = value;
                RaisePropertyChanged();
                // Recomputes the text with the new value and raises String if it differs; the
                // words are not touched.
                Update();
            }
        }

        public int? Speed {
            get {
                return _Speed;
            }

            set {
                if (value == _Speed) {
                    return;
                }

                _Speed = value;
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
                // The setters called during parsing refreshed the cache before the words were
                // replaced; this assignment makes it match the final tree.
                _String = ToString();
                RaisePropertyChanged();
            }
        }

        public int? Wait {
            get {
                return _Wait;
            }

            set {
                if (value == _Wait) {
                    return;
                }

                _Wait = value;
                RaisePropertyChanged();
                Update();
            }
        }

        public string GetPropString() {
            // Example: Wait 3, Speed 5 and Pitch null give "3S5"; all null gives an empty string.
            // The order is always wait, speed, pitch, whatever order the input used.
            var s = new StringBuilder();

            if (Wait.HasValue) {
                s.Append(Wait.Value);
            }

            if (Speed.HasValue) {
                s.Append("S");
                s.Append(Speed.Value);
            }

            if (Pitch.HasValue) {
                s.Append("P");
                s.Append(Pitch.Value);
            }

            return s.ToString();
        }

        public string GetWordsString() {
            var s = this.Select(w => w.ToString());

            // Word texts are joined with '/', the same separator ParseWords splits on.
            return string.Join(@"/", s);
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

            var args
                = new PropertyChangedEventArgs(name);
            PropertyChanged(this, args);
        }

        private string GetString() {
            var s = new StringBuilder();
            s.Append(GetPropString());
            s.Append(GetWordsString());

            return s.ToString();
        }

        private void ParsePitch(Match m) {
            try {
                // A repeated group keeps every capture and the last one wins, so "P1P2" sets Pitch
                // to 2; no capture means the marker was absent and the setting is cleared.
                var c = m.Groups["pitch"].Captures.OfType<Capture>()
                    .LastOrDefault();
                if (c == null) {
                    Pitch = null;
                    return;
                }

                // Pulls the digits out of the capture, e.g. "P4" gives "4".
                var p = Regex.Match(c.Value, Patterns.DPat).Value;
                var v = int.Parse(p);

                Pitch = v;
            } catch (Exception e) {
                // On any parse failure the error is logged and the setting falls back to null
                // instead of throwing.
                Log.Logger.Here().Error(e, string.Empty);

                Pitch = null;
            }
        }

        private void ParseSpeed(Match m) {
            try {
                // Same scheme as ParsePitch: the last "S" capture wins, e.g. "S3S7" gives Speed 7.
                var c = m.Groups["speed"].Captures.OfType<Capture>()
                    .LastOrDefault();
                if (c == null) {
                    Speed = null;
                    return;
                }

                var s = Regex.Match(c.Value, Patterns.DPat).Value;
                var v = int.Parse(s);

                Speed = v;
            } catch (Exception e) {
                Log.Logger.Here().Error(e, string.Empty);

                Speed = null;
            }
        }

        private void ParseWait(Match m) {
            try {
                // The wait group is not repeated, so it holds at most one capture, a single digit.
                var c = m.Groups["wait"].Captures.OfType<Capture>()
                    .LastOrDefault();
                if (c == null) {
                    Wait = null;
                    return;
                }

                var w = Regex.Match(c.Value, Patterns.DPat).Value;
                var v = int.Parse(w);

                Wait = v;
            } catch (Exception e) {
                Log.Logger.Here().Error(e, string.Empty);

                Wait = null;
            }
        }

        private void ParseWords(Match m) {
            // Every part of Pat is optional, so the match always succeeds at the start and the
            // words group always has a capture, possibly empty; an empty rest still yields one
            // Word with no morae.
            var words
                        = m.Groups["words"].Captures.OfType<Capture>()
                        .LastOrDefault().Value.Split('/');

            this.RemoveAll();

            foreach (var i in words) {
                var word = new Word(i);
                word.PropertyChanged += Word_PropertyChanged;
                Add(word);
            }
        }

        private void Update(string s) {
            // Example: "3S5P2ｱ'ﾉ/ﾈ" gives Wait 3, Speed 5, Pitch 2 and the words "ｱ'ﾉ" and "ﾈ".
            var m = Regex.Match(s, Patterns.Pat);

            // The settings are parsed before the words, so Update() calls from their setters build
            // text from the previous words; callers refresh the cache afterwards.
            ParseWait(m);
            ParseSpeed(m);
            ParsePitch(m);

            ParseWords(m);
        }

        private void Update() {
            // Shared by the setters and the word handler: String is raised only when the rebuilt
            // text differs from the cache.
            if (ToString() == _String) {
                return;
            }

            _String = ToString();
            RaisePropertyChanged(nameof(String));
        }

        private void Word_PropertyChanged(
            object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(String)) {
                Update();
            }
        }

        internal static class Patterns {
            public static readonly string DPat = @"\d+";
            /// <summary>
            /// Each marker takes exactly one digit; wait must come first, speed and pitch may
            /// repeat in any order, and everything from the first other character on is words.
            /// </summary>
            public static readonly string Pat
                = @"(?<wait>\d)?(?:(?<speed>S\d)|(?<pitch>P\d))*(?<words>.*)";
        }

    }
}
