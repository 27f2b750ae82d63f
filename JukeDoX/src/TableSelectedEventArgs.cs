/*
 * Event data carrying the TableSelection an event reports, fixed at construction.
 */
using Cydevex.JukeDoX.Playback;

namespace Cydevex.JukeDoX
{
  public class TableSelectedEventArgs: System.EventArgs
  {
    public TableSelectedEventArgs(TableSelection s)
    {
      Selection = s;
    }

    public TableSelection Selection { get; }
  }
}
