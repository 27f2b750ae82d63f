/*
 * Defines a fixed catalog of voices as static HitachiVoice fields in the nested V4 and V3 classes,
 * and GetVoices lists them with V4 first. Each entry records its number, the number of the full
 * voice it belongs to, display and full names, a compact flag, an engine version and a data file
 * name. Compact variants point back to their full voice through StandardTypeNumber, and every
 * entry reports Japanese as its culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Cydevex.Voices.Hitachi
{
    public static class HitachiVoices
    {
        /// <summary>
        /// Yields the two V4 voices and then the 22 V3 entries, 24 in all; each enumeration reads
        /// the static fields again and returns the same instances.
        /// </summary>
        public static IEnumerable<HitachiVoice> GetVoices()
        {
            var v4 = V4.GetV4Voices();
            var v3 = V3.GetV3Voices();

            return v4.Concat(v3);
        }

        public static class V4
        {
            /// <summary>
            /// These fields are not readonly, so GetV4Voices yields whatever they hold at the
            /// moment it is enumerated.
            /// </summary>
            public static HitachiVoice ユウカ = new HitachiVoice(1000, 1000, "ユウカ", "ユウカ", false, HitVoiceVersion.V4, "hvdata0.pcx");
            public static HitachiVoice ケイスケ = new HitachiVoice(2000, 2000, "ケイスケ", "ケイスケ", false, HitVoiceVersion.V4, "hvdata1.pcx");

            public static IEnumerable<HitachiVoice> GetV4Voices()
            {
                yield return ユウカ;
                yield return ケイスケ;
            }
        }

        public static class V3
        {
            /// <summary>
            /// Number identifies the entry, and StandardTypeNumber holds the Number of the full
            /// voice: ツバキ is 0/0, and its compact form is 2/0.
            /// </summary>
            public static HitachiVoice ツバキ = new HitachiVoice(0, 0, "ツバキ", "ツバキ", false, HitVoiceVersion.V3, "hvf22k.dat");
            /// <summary>
            /// Compact variants reuse DisplayName, so only FullName, Number and FileName tell them
            /// apart from the full voice.
            /// </summary>
            public static HitachiVoice ツバキ_コンパクト = new HitachiVoice(2, 0, "ツバキ", "ツバキコンパクト版", true, HitVoiceVersion.V3, "hv2swd.dat");
            public static HitachiVoice ツバキ_コンパクト5MB = new HitachiVoice(8, 0, "ツバキ", "ツバキコンパクト版5MB", true, HitVoiceVersion.V3, "hv8swd.dat");

            public static HitachiVoice ダイスケ = new HitachiVoice(1, 1, "ダイスケ", "ダイスケ", false, HitVoiceVersion.V3, "hvm22k.dat");
            public static HitachiVoice ダイスケ_コンパクト = new HitachiVoice(3, 1, "ダイスケ", "ダイスケコンパクト版", true, HitVoiceVersion.V3, "hv3swd.dat");
            public static HitachiVoice ダイスケ_コンパクト5MB = new HitachiVoice(36, 1, "ダイスケ", "ダイスケコンパクト版5MB", true, HitVoiceVersion.V3, "hv36swd.dat");

            public static HitachiVoice ユウ = new HitachiVoice(10, 10, "ユウ", "ユウ", false, HitVoiceVersion.V3, "hv10swd.dat");
            public static HitachiVoice ユウ_コンパクト = new HitachiVoice(11, 10, "ユウ", "ユウコンパクト版", true, HitVoiceVersion.V3, "hv11swd.dat");

            public static HitachiVoice アキラ = new HitachiVoice(15, 15, "アキラ", "アキラ", false, HitVoiceVersion.V3, "hv15swd.dat");
            public static HitachiVoice アキラ_コンパクト = new HitachiVoice(16, 15, "アキラ", "アキラコンパクト版", true, HitVoiceVersion.V3, "hv16swd.dat");

            public static HitachiVoice リエ = new HitachiVoice(20, 20, "リエ", "リエ", false, HitVoiceVersion.V3, "hv20swd.dat");
            public static HitachiVoice リエ_コンパクト = new HitachiVoice(21, 20, "リエ", "リエコンパクト版", true, HitVoiceVersion.V3, "hv21swd.dat");

            public static HitachiVoice キョウコ = new HitachiVoice(25, 25, "キョウコ", "キョウコ", false, HitVoiceVersion.V3, "hv25swd.dat");
            public static HitachiVoice キョウコ_コンパクト = new HitachiVoice(26, 25, "キョウコ", "キョウココンパクト版", true, HitVoiceVersion.V3, "hv26swd.dat");

            public static HitachiVoice ノゾミ = new HitachiVoice(30, 30, "ノゾミ", "ノゾミ", false, HitVoiceVersion.V3, "hv30swd.dat");
            public static HitachiVoice ノゾミ_コンパクト = new HitachiVoice(31, 30, "ノゾミ", "ノゾミコンパクト版", true, HitVoiceVersion.V3, "hv31swd.dat");

            public static HitachiVoice ショウゾウ = new HitachiVoice(35, 35, "ショウゾウ", "ショウゾウ", false, HitVoiceVersion.V3, "hv35swd.dat");
            /// <summary>
            /// The Number here does not follow the nearby pattern: this compact form is 9 while its
            /// full voice is 35, and StandardTypeNumber 35 is what links the two.
            /// </summary>
            public static HitachiVoice ショウゾウ_コンパクト = new HitachiVoice(9, 35, "ショウゾウ", "ショウゾウコンパクト版", true, HitVoiceVersion.V3, "hv9swd.dat");

            public static HitachiVoice シンジ = new HitachiVoice(40, 40, "シンジ", "シンジ", false, HitVoiceVersion.V3, "hv40swd.dat");
            public static HitachiVoice シンジ_コンパクト = new HitachiVoice(41, 40, "シンジ", "シンジコンパクト版", true, HitVoiceVersion.V3, "hv41swd.dat");

            public static HitachiVoice ケンタ = new HitachiVoice(45, 45, "ケンタ", "ケンタ", false, HitVoiceVersion.V3, "hv45swd.dat");
            public static HitachiVoice ケンタ_コンパクト = new HitachiVoice(46, 45, "ケンタ", "ケンタコンパクト版", true, HitVoiceVersion.V3, "hv46swd.dat");

            /// <summary>
            /// Yields each full voice directly before its compact forms, which keeps entries that
            /// share a StandardTypeNumber together.
            /// </summary>
            public static IEnumerable<HitachiVoice> GetV3Voices()
            {
                yield return ツバキ;
                yield return ツバキ_コンパクト;
                yield return ツバキ_コンパクト5MB;

                yield return ダイスケ;
                yield return ダイスケ_コンパクト;
                yield return ダイスケ_コンパクト5MB;

                yield return ユウ;
                yield return ユウ_コンパクト;

                yield return アキラ;
                yield return アキラ_コンパクト;

                yield return リエ;
                yield return リエ_コンパクト;

                yield return キョウコ;
                yield return キョウコ_コンパクト;

                yield return ノゾミ;
                yield return ノゾミ_コンパクト;

                yield return ショウゾウ;
                yield return ショウゾウ_コンパクト;

                yield return シンジ;
                yield return シンジ_コンパクト;

                yield return ケンタ;
                yield return ケンタ_コンパクト;
            }
        }
    }

    public class HitachiVoice : IVoice
    {
        /// <summary>
        /// 0x411 is the Windows locale identifier for ja-JP, so Culture resolves to Japanese.
        /// </summary>
        private static readonly int ja_JP_LCID = 0x411;

        /// <summary>
        /// Being internal, this constructor lets only this assembly create instances, so callers
        /// outside it get voices only from the static catalog.
        /// </summary>
        internal HitachiVoice(int num, int stdnum, string dispName, string fullname, bool isCompact, HitVoiceVersion version, string file)
        {
            Number = num;
            StandardTypeNumber = stdnum;
            DisplayName = dispName;
            FullName = fullname;
            IsCompact = isCompact;
            Version = version;
            FileName = file;
        }

        public string FileName { get; }
        /// <summary>
        /// FullName and DisplayName have setters, and changing them on a catalog instance changes
        /// what every holder of that shared instance sees.
        /// </summary>
        public string FullName { get; set; }
        public bool IsCompact { get; }
        public int Number { get; }
        public int StandardTypeNumber { get; }
        public HitVoiceVersion Version { get; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Gives the decimal text of Number, for example "36" for ダイスケ_コンパクト5MB; the Numbers in the
        /// catalog are all distinct, so every IDName is distinct too.
        /// </summary>
        public string IDName { get { return Number.ToString(); } }

        /// <summary>
        /// Each instance creates its own CultureInfo once, during construction.
        /// </summary>
        public CultureInfo Culture { get; } = new CultureInfo(ja_JP_LCID);
    }
}
