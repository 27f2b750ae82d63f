using System;
using System.Collections.Generic;
using Cydevex.Shared;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// 行の結合と分割。
    /// </summary>
    public class TextUtil
    {
        /// <summary>
        /// Joins the lines with a line break between them.
        /// </summary>
        public string Join(IEnumerable<string> lines)
        {
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Splits into lines, each keeping its own line break, as SplitByLineBreak does.
        /// </summary>
        public IEnumerable<string> Split(string text)
        {
            return text.SplitByLineBreak();
        }
    }
}
