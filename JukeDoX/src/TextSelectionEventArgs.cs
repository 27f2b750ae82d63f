/*
 * Event data wrapping a TextSelection, read-only and set in the constructor.
 */
using Cydevex.JukeDoX.Playback;

namespace Cydevex.JukeDoX
{
  class TextSelectionEventArgs: System.EventArgs
  {
    public TextSelectionEventArgs(TextSelection ts)
    {
      TextSelection = ts;
    }

    public TextSelection TextSelection { get; }
  }
}
