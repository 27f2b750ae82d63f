using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.Voices;
using Serilog;

namespace Cydevex.JukeDoX.Reading
{
    /// <summary>
    /// Cuts a text into the pieces that are read: sentences, cut again at each voice tag of the
    /// TagList. A tag choosing the engine (日本語, 外国語, 標準) or changing a voice setting
    /// (速度 ...) acts from where it stands to the end of the text; it is shown with the piece
    /// after it and not read. The Windows voices' dictionary replaces its words before reading;
    /// a word of the Hitachi symbol dictionary becomes a piece of its own, read as its symbols.
    /// </summary>
    public class ReadingSplitter
    {
        private static readonly Regex sentenceEnd = new Regex(@"(?<=[。．！？!?\r\n])|(?<=\.)(?=\s)");
        private static readonly CultureInfo japanese = CultureInfo.GetCultureInfo("ja-JP");

        private readonly TagList tags;
        private readonly VoiceControl voices;

        public ReadingSplitter(TagList tags, VoiceControl voices)
        {
            this.tags = tags;
            this.voices = voices;
        }

        public IList<ReadingInfo> Split(string text, VoiceSetting setting)
        {
            return Split(text, 0, text?.Length ?? 0, setting);
        }

        /// <summary>
        /// The pieces of text[start, start + length), read as the tags before start left the
        /// setting; their offsets count from the start of text.
        /// </summary>
        public IList<ReadingInfo> Split(string text, int start, int length, VoiceSetting setting)
        {
            var run = new Run(this, text, setting);
            if (string.IsNullOrEmpty(text))
            {
                return run.Pieces;
            }
            var end = Math.Min(text.Length, start + length);
            var found = tags.List
                .SelectMany(t => Regex.Matches(text, t.Regex).Cast<Match>().Select(m => new { Tag = t, Match = m }))
                .OrderBy(x => x.Match.Index).ToList();
            foreach (var x in found.Where(x => x.Match.Index + x.Match.Length <= start))
            {
                run.Apply(x.Tag, x.Match);
            }
            var pos = start;
            foreach (var x in found.Where(x => x.Match.Index >= start && x.Match.Index + x.Match.Length <= end))
            {
                if (x.Match.Index < pos)
                {
                    continue; // overlaps a tag taken already
                }
                run.AddText(pos, x.Match.Index);
                run.Lead(x.Match.Index);
                run.Apply(x.Tag, x.Match);
                pos = x.Match.Index + x.Match.Length;
            }
            run.AddText(pos, end);
            return run.Pieces;
        }

        /// <summary>
        /// A new setting holding the values of s.
        /// </summary>
        private static VoiceSetting Copy(VoiceSetting s)
        {
            var c = new VoiceSetting();
            foreach (var p in typeof(VoiceSetting).GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                p.SetValue(c, p.GetValue(s));
            }
            return c;
        }

        /// <summary>
        /// The state of one split: the engine and setting that the tags so far chose, and the
        /// tags waiting for the text after them.
        /// </summary>
        private class Run
        {
            private readonly ReadingSplitter owner;
            private readonly string text;
            private readonly VoiceSetting initial;
            private VoiceEngine engine;
            private VoiceSetting setting;
            private int lead = -1;
            private VoiceSetting before;

            public Run(ReadingSplitter owner, string text, VoiceSetting initial)
            {
                this.owner = owner;
                this.text = text;
                this.initial = initial;
                engine = initial.DefaultEngine;
                setting = Copy(initial);
            }

            public List<ReadingInfo> Pieces { get; } = new List<ReadingInfo>();

            public void Lead(int at)
            {
                if (lead < 0)
                {
                    lead = at;
                    before = setting;
                }
            }

            public void Apply(VoiceTag tag, Match m)
            {
                if (tag.Setting == null)
                {
                    engine = tag.Engine == TagType.SAPI ? VoiceEngine.MS
                        : tag.Engine == TagType.Hitachi ? VoiceEngine.Hitachi
                        : initial.DefaultEngine;
                    return;
                }
                var p = typeof(VoiceSetting).GetProperty(tag.Setting);
                var c = Copy(setting);
                try
                {
                    p.SetValue(c, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(m.Groups["value"].Value));
                    setting = c;
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    Log.Logger.Here().Warning(e, "Tag {Tag} not applied.", m.Value);
                }
            }

            /// <summary>
            /// The sentences of text[from, to), the waiting tags in front of the first.
            /// </summary>
            public void AddText(int from, int to)
            {
                var at = from;
                foreach (var s in sentenceEnd.Split(text.Substring(from, to - from)))
                {
                    var bs = at + (s.Length - s.TrimStart().Length);
                    var be = at + s.TrimEnd().Length;
                    at += s.Length;
                    if (be <= bs)
                    {
                        continue; // blank: the waiting tags go with the next sentence
                    }
                    if (engine == VoiceEngine.MS)
                    {
                        Add(bs, be, false);
                    }
                    else
                    {
                        AddHitachi(bs, be);
                    }
                }
            }

            /// <summary>
            /// Cuts out the words of the symbol dictionary, the longest first where two start at
            /// the same place.
            /// </summary>
            private void AddHitachi(int bs, int be)
            {
                var sym = owner.voices.Hitachi.SymDict;
                var words = sym.Keys().Where(k => !string.IsNullOrEmpty(k)).OrderByDescending(k => k.Length).ToList();
                while (bs < be)
                {
                    var body = text.Substring(bs, be - bs);
                    var hit = words.Select(w => new { Word = w, At = body.IndexOf(w, StringComparison.Ordinal) })
                        .Where(h => h.At >= 0).OrderBy(h => h.At).FirstOrDefault();
                    if (hit == null)
                    {
                        Add(bs, be, false);
                        return;
                    }
                    if (body.Substring(0, hit.At).Trim().Length > 0)
                    {
                        Add(bs, bs + hit.At, false);
                    }
                    Add(bs + hit.At, bs + hit.At + hit.Word.Length, true);
                    bs += hit.At + hit.Word.Length;
                    while (bs < be && char.IsWhiteSpace(text[bs]))
                    {
                        bs++;
                    }
                }
            }

            private void Add(int bs, int be, bool symbols)
            {
                var start = lead >= 0 ? lead : bs;
                var startSetting = lead >= 0 ? before : setting;
                lead = -1;
                var body = text.Substring(bs, be - bs).Trim();
                var original = text.Substring(start, be - start);
                var voices = owner.voices;
                if (engine == VoiceEngine.MS)
                {
                    var read = voices.MS.ApplyDictionary(body);
                    Pieces.Add(new ReadingInfo(original, start, read, engine, voices.MS.GetCulture(setting), startSetting, setting, false, read != body));
                }
                else if (symbols)
                {
                    Pieces.Add(new ReadingInfo(original, start, voices.Hitachi.SymDict.GetSym(body), engine, japanese, startSetting, setting, true, true));
                }
                else
                {
                    var matched = voices.Hitachi.Dictionary.GetWords().Any(w => body.Contains(w));
                    Pieces.Add(new ReadingInfo(original, start, body, engine, japanese, startSetting, setting, false, matched));
                }
            }
        }
    }
}
