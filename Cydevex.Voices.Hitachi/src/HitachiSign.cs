/*
 * Keeps a fixed catalog of symbol characters in ten groups and a per-symbol selected flag (Read).
 * The constructor turns every catalog symbol into a SignItem tagged with its group, collects them
 * in a BindingList and marks those found in the given string. Default later overwrites the marks
 * from defaultValue, and GetString or ToString turns the marks back into a string. Passing a
 * GetString result to the constructor restores the same selection.
 */
using System;
using System.Linq;

namespace Cydevex.Voices.Hitachi
{
    public class HitachiSign
    {
        /// <summary>
        /// Default marks a symbol only if it occurs here; no box-drawing character from Sign5
        /// appears, so Default clears that whole group.
        /// </summary>
        public static readonly string defaultValue = @"■□▲△▼▽◆◇○◎●☆★◯〇①②③④⑤⑥⑦⑧⑨⑩⑪⑫⑬⑭⑮⑯⑰⑱⑲⑳ⅠⅡⅢⅣⅤⅥⅦⅧⅨⅩ㍉㌔㌢㍍㌘㌧㌃㌶㍑㍗㌍㌦㌣㌫㍊㌻Å㎜㎝㎞㎎㎏㎡㏄°′″℃￥￠＄￡％‰㍾㍽㍼㍻㏍№℡㊨㊧㊤㊥㊦㈱㈲㈹－＋＜＝＞±≪≫×÷（）＃＆＊＠↑→↓←※〒〓♪♭♯〆♂♀‐／";

        private static readonly string[] Sign0 = new[] { "■", "□", "▲", "△", "▼", "▽", "◆", "◇", "○", "◎", "●", "☆", "★", "◯", "〇", };
        private static readonly string[] Sign1 = new[] { "①", "②", "③", "④", "⑤", "⑥", "⑦", "⑧", "⑨", "⑩", "⑪", "⑫", "⑬", "⑭", "⑮", "⑯", "⑰", "⑱", "⑲", "⑳", "Ⅰ", "Ⅱ", "Ⅲ", "Ⅳ", "Ⅴ", "Ⅵ", "Ⅶ", "Ⅷ", "Ⅸ", "Ⅹ", };
        private static readonly string[] Sign2 = new[] { "㍉", "㌔", "㌢", "㍍", "㌘", "㌧", "㌃", "㌶", "㍑", "㍗", "㌍", "㌦", "㌣", "㌫", "㍊", "㌻", "Å", "㎜", "㎝", "㎞", "㎎", "㎏", "㎡", "㏄", "°", "′", "″", "℃", "￥", "￠", "＄", "￡", "％", "‰", };
        private static readonly string[] Sign3 = new[] { "㍾", "㍽", "㍼", "㍻", };
        private static readonly string[] Sign4 = new[] { "㏍", "№", "℡", "㊨", "㊧", "㊤", "㊥", "㊦", "㈱", "㈲", "㈹", };
        private static readonly string[] Sign5 = new[] { "─", "━", "│", "┃", "┌", "┏", "┐", "┓", "└", "┗", "┘", "┛", "├", "┝", "┠", "┣", "┤", "┥", "┨", "┫", "┬", "┯", "┰", "┳", "┴", "┷", "┸", "┻", "┼", "┿", "╂", "╋", };
        private static readonly string[] Sign6 = new[] { "－", "＋", "＜", "＝", "＞", "±", "≪", "≫", "×", "÷", "∀", "∂", "∃", "∇", "∈", "∋", "√", "∝", "∠", "∧", "∨", "∩", "∪", "∫", "∬", "∴", "∵", "∽", "≒", "≠", "≡", "≦", "≧", "⊂", "⊃", "⊆", "⊇", "⊥", "⌒", "⇒", "⇔", "￢", "∞", "Σ", "∟", "∮", "⊿", };
        private static readonly string[] Sign7 = new[] { "〝", "〟", "（", "）", "［", "］", "｛", "｝", "‘", "’", "“", "”", "〈", "〉", "《", "》", "「", "」", "『", "』", "【", "】", "〔", "〕", };
        private static readonly string[] Sign8 = new[] { "＃", "＆", "＊", "＠", "↑", "→", "↓", "←", "§", "¶", "†", "‡", "※", "〒", "〓", "♪", "♭", "♯", "〆", "♂", "♀", };
        private static readonly string[] Sign9 = new[] { "‐", "゛", "゜", "！", "，", "、", "．", "。", "／", "：", "；", "？", "＼", "＾", "＿", "｀", "｜", "～", "¨", "￣", "´", "〃", "∥", "・", "‥", "…", "仝", "ゞ", "ゝ", "ヾ", "ヽ", "々", "―", };

        /// <summary>
        /// Holds the same ten array instances as Sign0 to Sign9, in that order, so index i matches
        /// the group the constructor tags as SignGroupe.Gi.
        /// </summary>
        public static readonly string[][] SignA = new[]
        {
            Sign0,
            Sign1,
            Sign2,
            Sign3,
            Sign4,
            Sign5,
            Sign6,
            Sign7,
            Sign8,
            Sign9
        };

        public HitachiSign(string signs)
        {
            var g0 = Sign0.Select(s => new SignItem(SignGroupe.G0, s));
            var g1 = Sign1.Select(s => new SignItem(SignGroupe.G1, s));
            var g2 = Sign2.Select(s => new SignItem(SignGroupe.G2, s));
            var g3 = Sign3.Select(s => new SignItem(SignGroupe.G3, s));
            var g4 = Sign4.Select(s => new SignItem(SignGroupe.G4, s));

            var g5 = Sign5.Select(s => new SignItem(SignGroupe.G5, s));
            var g6 = Sign6.Select(s => new SignItem(SignGroupe.G6, s));
            var g7 = Sign7.Select(s => new SignItem(SignGroupe.G7, s));
            var g8 = Sign8.Select(s => new SignItem(SignGroupe.G8, s));
            var g9 = Sign9.Select(s => new SignItem(SignGroupe.G9, s));
            
            // This concatenation order fixes the list order, which GetString follows instead of
            // the order of the input string: the input "★■" yields "■★", because ■ comes before ★
            // in Sign0.
            var signItems = g0.Concat(g1)
                .Concat(g2).Concat(g3)
                .Concat(g4).Concat(g5)
                .Concat(g6).Concat(g7)
                .Concat(g8).Concat(g9)
                .ToList();

            Signs = new System.ComponentModel.BindingList<SignItem>(signItems);

            foreach (var signItem in Signs)
            {
                // This is a substring test, so characters in signs that belong to no group are
                // dropped, and repeated characters change nothing; a null signs throws at this
                // call.
                if (signs.Contains(signItem.Kind))
                    signItem.Read = true;
                else
                    signItem.Read = false;
            }
        }

        public System.ComponentModel.BindingList<SignItem> Signs { get; }

        /// <summary>
        /// Replaces every mark, including those set by the constructor, so the result depends only
        /// on defaultValue.
        /// </summary>
        public void Default()
        {
            foreach (var signItem in Signs)
            {
                if (defaultValue.Contains(signItem.Kind))
                    signItem.Read = true;
                else
                    signItem.Read = false;
            }
        }


        /// <summary>
        /// Joins the Kind of each marked item in list order; when nothing is marked the result is
        /// an empty string.
        /// </summary>
        public string GetString()
        {
            return string.Concat(Signs.Where(s => s.Read).Select(s => s.Kind));
        }

        /// <summary>
        /// Gives the same text as GetString, so any display that calls ToString shows the selected
        /// symbols.
        /// </summary>
        public override string ToString()
        {
            return GetString();
        }
    }
}
