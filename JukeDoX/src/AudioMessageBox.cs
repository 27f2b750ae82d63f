/*
 * Implements IAudioMessageBox by showing an error box, passing the message first and the caption
 * second.
 */
using Cydevex.Audio;

namespace Cydevex.JukeDoX
{
    class AudioMessageBox : IAudioMessageBox
    {
        public void Show(string caption, string message)
        {
            MessageBoxWrapper.ShowError(message, caption);
        }
    }
}
