/*
 * Extension that takes a menu item's event sender and returns the control its owning
 * ContextMenuStrip was opened on, cast to T, or null when that control is not a T.
 */
using System.Windows.Forms;

namespace Cydevex.JukeDoX
{
  // ToolStripMenuItemへContextMenuStripのソースコントロールを取り出すヘルパーです。
  public static class ToolStripMenuItemHelper
  {
    public static T GetSourceControl<T>(this object sender) where T : Control
    {
      ToolStripItem targetMI = sender as ToolStripItem;
      ContextMenuStrip targetCMS = targetMI.Owner as ContextMenuStrip;
      return targetCMS.SourceControl as T;
    }
  }
}
