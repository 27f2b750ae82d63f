namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// Records which marks and line breaks end a phrase; every flag starts false, so nothing splits
    /// until a property or Values entry is set.
    /// </summary>
    public class DelimiterSetting
    {
        /// <summary>
        /// Each slot is indexed by DelimiterKind; the length of 8 must match the number of enum
        /// members, or a property or cast index will throw IndexOutOfRangeException.
        /// </summary>
        public bool[] Values { get; } = new bool[8];

        public bool Kuten
        {
            get
            {
                return this.Values[0];
            }
            set
            {
                this.Values[0] = value;
            }
        }
        public bool Touten
        {
            get
            {
                return this.Values[1];
            }
            set
            {
                this.Values[1] = value;
            }
        }
        public bool Gimon
        {
            get
            {
                return this.Values[2];
            }
            set
            {
                this.Values[2] = value;
            }
        }
        public bool Kantan
        {
            get
            {
                return this.Values[3];
            }
            set
            {
                this.Values[3] = value;
            }
        }
        public bool Comma
        {
            get
            {
                return this.Values[4];
            }
            set
            {
                this.Values[4] = value;
            }
        }
        public bool Period
        {
            get
            {
                return this.Values[5];
            }
            set
            {
                this.Values[5] = value;
            }
        }
        public bool Kaigyou
        {
            get
            {
                return this.Values[6];
            }
            set
            {
                this.Values[6] = value;
            }
        }
        /// <summary>
        /// Index 7, kept apart from Kaigyou at index 6, so consecutive line breaks can be toggled
        /// on their own.
        /// </summary>
        public bool RenzokuKaigyou
        {
            get
            {
                return this.Values[7];
            }
            set
            {
                this.Values[7] = value;
            }
        }

        /// <summary>
        /// Member order mirrors the Values slots, so (int)DelimiterKind.Comma is 4; reordering or
        /// inserting members silently remaps the flags.
        /// </summary>
        public enum DelimiterKind
        {
            Kuten,
            Touten,
            Gimon,
            Kantan,
            Comma,
            Period,
            Kaigyou,
            RenzokuKaigyou,
        }
    }
}
