/*
 * Parses a whole phonetic text into lines and keeps the text and the parsed tree in step. The text
 * is cut right after each '.' or '?' with a lookbehind, so every line keeps its own terminator,
 * and each non-blank piece becomes a SymLine. Setting String reparses everything. Edits made
 * inside a line flow back up through Line_PropertyChanged, which rebuilds the text, compares it
 * with the cache and raises String only if it differs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Cydevex.Voices.Hitachi.Phonetic {
    /// <summary>
    /// Listing INotifyPropertyChanged again maps the interface to the public PropertyChanged
    /// declared here, so interface subscribers get only the notifications this class raises, not
    /// the base collection's own ones.
    /// </summary>
    public class HitachiSym : ObservableCollection<SymLine>, INotifyPropertyChanged {
        /// <summary>
        /// Cached text; Update() compares it with the rebuilt text so a change is reported only
        /// when the output really differs.
        /// </summary>
        private string _String;

        public HitachiSym()
            : this(string.Empty) {
        }

        public HitachiSym(string s) {
            Update(s);
            _String = GetString();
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
                // The cache is taken from the rebuilt tree, not from value, so blank pieces
                // dropped by the parse do not survive in String.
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

        private string GetString() {
            // Lines are joined with no separator because each one already ends with its own '.' or
            // '?'.
            return string.Concat(
                this.Select(l => l.ToString()));
        }

        private void Line_PropertyChanged(
            object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(String)) {
                Update();
            }
        }

        private void Update(string s) {
            this.RemoveAll();

            // Example: "ｱ.ｲ?" splits into "ｱ.", "ｲ?" and a trailing "", which the filter drops
            // along with any whitespace-only piece.
            var lines
                = Regex.Split(s, Patterns.linePat)
                .Where(l => !string.IsNullOrWhiteSpace(l));

            foreach (var i in lines) {
                var l = new SymLine(i);
                // Subscribing before Add lets later edits of any line bubble up to this object.
                l.PropertyChanged += Line_PropertyChanged;
                Add(l);
            }
        }

        private void Update() {
            if (ToString() == _String) {
                return;
            }

            _String = ToString();
            RaisePropertyChanged(nameof(String));
        }

        internal static class Patterns {
            public static readonly string linePat
                = GetEndOfLineLookbehindPattern();

            private static string GetEndOfLineLookbehindPattern() {
                // Builds "(?<=(?:\.)|(?:\?))", a zero-width split point right after each
                // terminator, which is why the terminator stays with the preceding line.
                var eols = new List<string>() { ".", "?" }
                    .Select(d => Regex.Escape(d))
                    .Select(d => $@"(?:{d})")
                    .ToArray();
                var eol = string.Join(@"|", eols);
                return $@"(?<={eol})";
            }

        }
    }
}
