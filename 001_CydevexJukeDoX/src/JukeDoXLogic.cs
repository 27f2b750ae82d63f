using System;
using Cydevex.Audio;
using Cydevex.JukeDoX.Activation;
using Cydevex.Voices.Hitachi;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The one owner of what the main window's jobs use: the settings, the licence state, the
    /// documents, the Hitachi voice engines and the encoder.
    /// </summary>
    public class JukeDoXLogic : IDisposable
    {
        public JukeDoXLogic(SettingManager setting, JukeDoXActivator activator)
        {
            Setting = setting;
            Activator = activator;
            Document = new DocumentManager(setting.ReaderSetting);
            Hitachi = new HitVoiceControl(setting.VoiceSetting);
            Encoder = new VoiceEncoder(setting.EncoderSetting);
        }

        public SettingManager Setting { get; }

        public JukeDoXActivator Activator { get; }

        public DocumentManager Document { get; }

        public HitVoiceControl Hitachi { get; }

        public VoiceEncoder Encoder { get; }

        public void Dispose()
        {
            Hitachi.Dispose();
        }
    }
}
