/*
 * Keeps eight on/off delimiter flags in one shared bool array, where each named property reads or
 * writes the slot whose index is its DelimiterKind value. The properties and Values are two views
 * of the same storage, so a change through either shows in the other. Every flag starts false.
 */
namespace Cydevex.Voices.Hitachi
{
    public class DelimiterSetting
    {
        /// <summary>
        /// Sized to match the eight DelimiterKind members. The reference can't be replaced, but
        /// callers can write its elements directly with the same effect as the properties.
        /// </summary>
        public bool[] Values { get; } = new bool[8];

        public bool Kuten
        {
            get
            {
                // The enum is cast to its position, so Kuten reads Values[0] and RenzokuKaigyou
                // reads Values[7].
                return this.Values[(int)DelimiterKind.Kuten];
            }
            set
            {
                this.Values[(int)DelimiterKind.Kuten] = value;
            }
        }
        public bool Touten
        {
            get
            {
                return this.Values[(int)DelimiterKind.Touten];
            }
            set
            {
                this.Values[(int)DelimiterKind.Touten] = value;
            }
        }
        public bool Gimon
        {
            get
            {
                return this.Values[(int)DelimiterKind.Gimon];
            }
            set
            {
                this.Values[(int)DelimiterKind.Gimon] = value;
            }
        }
        public bool Kantan
        {
            get
            {
                return this.Values[(int)DelimiterKind.Kantan];
            }
            set
            {
                this.Values[(int)DelimiterKind.Kantan] = value;
            }
        }
        public bool Comma
        {
            get
            {
                return this.Values[(int)DelimiterKind.Comma];
            }
            set
            {
                this.Values[(int)DelimiterKind.Comma] = value;
            }
        }
        public bool Period
        {
            get
            {
                return this.Values[(int)DelimiterKind.Period];
            }
            set
            {
                this.Values[(int)DelimiterKind.Period] = value;
            }
        }
        public bool Kaigyou
        {
            get
            {
                return this.Values[(int)DelimiterKind.Kaigyou];
            }
            set
            {
                this.Values[(int)DelimiterKind.Kaigyou] = value;
            }
        }
        public bool RenzokuKaigyou
        {
            get
            {
                return this.Values[(int)DelimiterKind.RenzokuKaigyou];
            }
            set
            {
                this.Values[(int)DelimiterKind.RenzokuKaigyou] = value;
            }
        }

        /// <summary>
        /// Member order fixes each property's slot in Values. Reordering members remaps the flags,
        /// and a ninth member would index past the array.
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
