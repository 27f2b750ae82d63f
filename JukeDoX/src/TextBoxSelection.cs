/*
 * Records a selection as a control, start index and length, and wraps that record in event
 * arguments for reporting a text selection. Values are stored as given, with no range check
 * against the control's text.
 */
using System;
using System.Windows.Forms;

namespace Cydevex.JukeDoX
{
    internal class TextBoxSelection
    {
        public TextBoxSelection(Control c, int si, int len)
        {
            Control = c;
            SelectingStart = si;
            SelectingLength = len;
        }

        public Control Control { get; }

        public int SelectingLength { get; }

        public int SelectingStart { get; }
    }

    internal class TextSelectedEventArgs : EventArgs
    {
        public TextSelectedEventArgs(TextBoxSelection ts)
        {
            TextBoxSelection = ts;
        }

        public TextBoxSelection TextBoxSelection { get; }
    }
}
