using System;

namespace Cydevex.JukeDoX.Controls
{
    /// <summary>The jd data grid view event arg.</summary>
    public class JDDataGridViewEventArg : EventArgs
    {
        /// <summary>Gets or sets the index from.</summary>
        public int IndexFrom { get; set; }

        /// <summary>Gets or sets the index to.</summary>
        public int IndexTo { get; set; }
    }
}
