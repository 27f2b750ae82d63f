/*
 * Event data wrapping a DocumentText, set once in the constructor.
 */
using Cydevex.JukeDoX.Documents;

namespace Cydevex.JukeDoX
{
  class TextEventArgs: System.EventArgs
  {
    public TextEventArgs(DocumentText t)
    {
      Text = t;
    }

    public DocumentText Text { get; }
  }
}
