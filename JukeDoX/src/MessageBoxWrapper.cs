using System.Windows.Forms;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The program's message boxes: text first, caption second, with the icon of their kind.
    /// </summary>
    internal static class MessageBoxWrapper
    {
        public static void ShowError(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowInfomation(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
