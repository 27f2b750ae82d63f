using System.Collections.Generic;
using System.Linq;

namespace Cydevex.Voices.Phonetic
{
    /// <summary>
    /// One key of the Japanese phonetic keyboards: a mora in katakana and its L&amp;H+ symbols
    /// (SAMPA-based: M is the Japanese u, 4 the r, J the palatal n, N the moraic n, Q the first half
    /// of a geminate, : the long vowel). The planes are the keyboards' pages, rows of five keys in
    /// the order a i u e o; null where the row has no such mora.
    /// S: plain kana, A: voiced and p-, B: contracted (ya yu yo), C: loan-word morae.
    /// </summary>
    public class JapanesePhoneticNotation
    {
        public JapanesePhoneticNotation(string kana, string landHplus)
        {
            Kana = kana;
            LandHplus = landHplus;
        }

        public string Kana { get; }
        public string LandHplus { get; }

        public override string ToString()
        {
            return Kana;
        }

        public static JapanesePhoneticNotation[][] PlaneS1 { get; } = Plane(
            "ア a,イ i,ウ M,エ e,オ o",
            "カ ka,キ ki,ク kM,ケ ke,コ ko",
            "サ sa,シ Si,ス sM,セ se,ソ so",
            "タ ta,チ tSi,ツ tsM,テ te,ト to",
            "ナ na,ニ Ji,ヌ nM,ネ ne,ノ no");

        public static JapanesePhoneticNotation[][] PlaneS2 { get; } = Plane(
            "ハ ha,ヒ Ci,フ p\\M,ヘ he,ホ ho",
            "マ ma,ミ mi,ム mM,メ me,モ mo",
            "ヤ ja,-,ユ jM,-,ヨ jo",
            "ラ 4a,リ 4i,ル 4M,レ 4e,ロ 4o",
            "ワ wa,-,-,-,ヲ o",
            "ン N,ッ Q,ー :,-,-");

        public static JapanesePhoneticNotation[][] PlaneA1 { get; } = Plane(
            "ガ ga,ギ gi,グ gM,ゲ ge,ゴ go",
            "ザ za,ジ dZi,ズ dzM,ゼ ze,ゾ zo",
            "ダ da,ヂ dZi,ヅ dzM,デ de,ド do");

        public static JapanesePhoneticNotation[][] PlaneA2 { get; } = Plane(
            "バ ba,ビ bi,ブ bM,ベ be,ボ bo",
            "パ pa,ピ pi,プ pM,ペ pe,ポ po");

        public static JapanesePhoneticNotation[][] PlaneB1 { get; } = Plane(
            "キャ kja,-,キュ kjM,-,キョ kjo",
            "シャ Sa,-,シュ SM,シェ Se,ショ So",
            "チャ tSa,-,チュ tSM,チェ tSe,チョ tSo",
            "ニャ Ja,-,ニュ JM,-,ニョ Jo",
            "ヒャ Ca,-,ヒュ CM,-,ヒョ Co");

        public static JapanesePhoneticNotation[][] PlaneB2 { get; } = Plane(
            "ミャ mja,-,ミュ mjM,-,ミョ mjo",
            "リャ 4ja,-,リュ 4jM,-,リョ 4jo",
            "ギャ gja,-,ギュ gjM,-,ギョ gjo",
            "ジャ dZa,-,ジュ dZM,ジェ dZe,ジョ dZo",
            "ビャ bja,-,ビュ bjM,-,ビョ bjo",
            "ピャ pja,-,ピュ pjM,-,ピョ pjo");

        public static JapanesePhoneticNotation[][] PlaneC1 { get; } = Plane(
            "ファ p\\a,フィ p\\i,-,フェ p\\e,フォ p\\o",
            "-,ティ ti,トゥ tM,-,-",
            "-,ディ di,ドゥ dM,-,-",
            "-,ウィ wi,-,ウェ we,ウォ wo");

        public static JapanesePhoneticNotation[][] PlaneC2 { get; } = Plane(
            "ヴァ va,ヴィ vi,ヴ vM,ヴェ ve,ヴォ vo",
            "ツァ tsa,ツィ tsi,-,ツェ tse,ツォ tso",
            "-,-,-,イェ je,-");

        /// <summary>Every key of every plane by its kana.</summary>
        internal static Dictionary<string, JapanesePhoneticNotation> ByKana { get; } =
            new[] { PlaneS1, PlaneS2, PlaneA1, PlaneA2, PlaneB1, PlaneB2, PlaneC1, PlaneC2 }
            .SelectMany(p => p).SelectMany(r => r).Where(k => k != null)
            .GroupBy(k => k.Kana).ToDictionary(g => g.Key, g => g.First());

        private static JapanesePhoneticNotation[][] Plane(params string[] rows)
        {
            return rows.Select(r => r.Split(',')
                .Select(k => k == "-" ? null : new JapanesePhoneticNotation(k.Split(' ')[0], k.Split(' ')[1]))
                .ToArray()).ToArray();
        }
    }
}
