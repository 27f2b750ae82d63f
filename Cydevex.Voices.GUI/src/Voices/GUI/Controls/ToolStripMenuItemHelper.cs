using System.Windows.Forms;

namespace Cydevex.Voices.GUI.Controls
{
    /// <summary>
    /// ToolStripMenuItemのヘルパークラス
    /// </summary>
    public static class ToolStripMenuItemHelper
    {
        /// <summary>
        /// グラフィックコントロールの対応するオブジェクトを返します
        /// 対応する型でなければ、nullを返します
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sender"></param>
        /// <returns></returns>
        public static T GetSourceControl<T>(object sender)
            where T : Control
        {
            // sender must be a ToolStripMenuItem whose Owner is a ContextMenuStrip; otherwise this
            // throws. Only the final type check yields null.
            return ((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as T;
        }

    }
}
