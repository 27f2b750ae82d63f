/*
 * Reads a whole text file into memory and finds Aozora-style ruby readings in it, using the
 * opening and closing marker pairs from the setting. It can return the text with every reading
 * removed, and it lists each word together with its reading. Both regexes are built in the
 * constructor from the same reading pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Cydevex.JukeDoX.Documents.Text
{
    // https://www.aozora.gr.jp/aozora-manual/index-input.html#ruby-scope
    public class TextReader
    {
        private readonly string data;
        private readonly string name;
        private readonly string path;
        private readonly ReaderSetting setting;

        //青空ルビ対応
        private Regex rubyInfoReg;

        private Regex rubyReg;


        public TextReader(string _path, ReaderSetting setting)
        {
            this.path = _path;
            this.name = Path.GetFileNameWithoutExtension(this.path);
            this.setting = setting;

            this.data = this.InitData(path);

            this.InitRubyRegex();
        }

        public IChapters GetChapters() {
            return new TextChapters(GetString(), this.name);
        }

        public IEnumerable<RubyInfo> GetRubies () {

            // Searches the original data, so rubies are found even when DeleteAozoraRuby strips
            // them from the text. With the markers 《 and 》, 漢字《かんじ》 gives the word 漢字 and the
            // reading かんじ.
            var matches = this.rubyInfoReg.Matches(this.data);

            foreach (var m in matches.OfType<Match>())
            {
                var word = m.Groups["w"];
                var reading = m.Groups["r"];

                var ri = new RubyInfo();
                ri.Word = word.Value;
                ri.Reading = this.DeleteClosure(reading.Value);

                yield return ri;
            }
        }

        /// <summary>
        /// 本文の文字列を返す
        /// </summary>
        public string GetString()
        {
            if (this.setting.DeleteAozoraRuby)
            {
                return this.StlipRuby(this.data);
            } else
            {
                return this.data;
            }


        }

        string DeleteClosure(string value)
        {
            var ret = value;
            // Removes every marker of every pair, not only the pair that matched.
            foreach (var t in this.setting.AozoraRubyStyle)
            {
                ret = ret.Replace(t.Item1, "");
                ret = ret.Replace(t.Item2, "");
            }

            return ret;
        }

        string InitData(string path)
        {
            // FileShare.Read lets other readers open the file while it is being read.
            using (var f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return TextEncoding.GetString(f); ;
            }
        }

        void InitRubyRegex()
        {
            // Markers go into the pattern unescaped, so they are read as regex syntax. The lazy
            // .+? stops at the first closing marker and does not cross a line break.
            var rubyPattern = this.setting.AozoraRubyStyle.Select(s => $"({s.Item1}.+?{s.Item2})");
            var rubyReadingPattern =
                string.Join("|", rubyPattern);

            var ptn = $"(?<r>{rubyReadingPattern})";

            this.rubyReg = new Regex(ptn);

            //漢字しか受け入れないとかいろいろあるけど
            var infoPattern = $"(?<w>[\\u3100-\\uFF00\\uFFFF-\\uFFFFFFFF]+){ptn}";
            this.rubyInfoReg = new Regex(infoPattern);
        }


        string StlipRuby(string str)
        {
            // Removes each reading together with its markers and keeps the base word: 漢字《かんじ》
            // becomes 漢字.
            return this.rubyReg.Replace(str, "");
        }
    }
}
