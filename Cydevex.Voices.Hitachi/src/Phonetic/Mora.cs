/*
 * Holds one mora as kana text plus an accent flag, with String as the combined form in which a
 * trailing apostrophe marks the accent. Setting String splits it into Kana and HasAccent. Setting
 * either of those rebuilds String through OnValuesModified. Each change raises PropertyChanged
 * with the property name, so an owning Word can react to String, while Position is stored on its
 * own and never affects String.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Cydevex.Voices.Hitachi.Phonetic {
    [DebuggerDisplay("{ToString(),nq}")]
    public class Mora : INotifyPropertyChanged {
        private bool _HasAccent;
        private string _Kana;
        private MoraPosition _Position;
        /// <summary>
        /// Combined text, kept equal to ToString() by OnValuesModified.
        /// </summary>
        private string _String;

        /// <summary>
        /// All fields start unset, so this first parse raises Kana and String changes before any
        /// handler can be attached.
        /// </summary>
        public Mora(string mora) {
            OnStringModified(mora);
        }

        public bool HasAccent {
            get {
                return _HasAccent;
            }

            set {
                if (value == _HasAccent) {
                    return;
                }

                _HasAccent = value;
                RaisePropertyChanged();

                OnValuesModified();
            }
        }

        public string Kana {
            get {
                return _Kana;
            }

            set {
                if (value == _Kana) {
                    return;
                }

                _Kana = value;
                RaisePropertyChanged();

                OnValuesModified();
            }
        }

        public MoraPosition Position {
            get {
                return _Position;
            }

            set {
                if (value == _Position) {
                    return;
                }

                _Position = value;
                // Only the notification is raised; position is not part of the text form, so
                // String is left alone.
                RaisePropertyChanged();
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

                // The text is reparsed rather than stored, so the kept String can differ from
                // value, e.g. surrounding spaces are dropped.
                OnStringModified(value);
            }
        }

        public override string ToString() {
            // Example: Kana "ｶ" with HasAccent true gives "ｶ'"; without the accent, only "ｶ".
            var s = Kana;

            if (HasAccent) {
                s += "'";
            }

            return s;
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

        private void OnStringModified(string s) {
            // Every apostrophe is stripped, wherever it stands, before trimming; e.g. " ｱ' " gives
            // Kana "ｱ".
            var k = s.Replace("'", "");
            k = k.Trim();

            // Normalize with no argument uses Unicode normalization form C.
            if (!k.IsNormalized()) {
                k = k.Normalize();
            }

            if (_Kana != k) {
                _Kana = k;
                RaisePropertyChanged(nameof(Kana));
            }

            // The flag is read from the raw input, so any number of apostrophes yields a single
            // accent mark in the rebuilt String.
            var hasAccent = s.Contains('\'');
            if (_HasAccent != hasAccent) {
                _HasAccent = hasAccent;
                RaisePropertyChanged(nameof(HasAccent));
            }

            // String is compared and raised last, so listeners reacting to it see Kana and
            // HasAccent already updated.
            OnValuesModified();
        }

        private void OnValuesModified() {
            var s = ToString();
            if (_String != s) {
                _String = s;
                RaisePropertyChanged(nameof(String));
            }
        }

    }
}
