using System;
using Cydevex.Audio;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Reading;
using Cydevex.JukeDoX.Recording;
using Cydevex.Voices;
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
            Voices = new VoiceControl(Hitachi, setting.VoiceSetting, setting.NuanceSetting);
            Reader = new ReadingController(Voices, setting.VoiceSetting, setting.ReadingSetting, new TagList(), new VoicePlayer(new AudioMessageBox()));
            Recorders = new RecorderFactory(Reader, Voices, setting, Encoder);
        }

        public SettingManager Setting { get; }

        public JukeDoXActivator Activator { get; }

        public DocumentManager Document { get; }

        public HitVoiceControl Hitachi { get; }

        public VoiceEncoder Encoder { get; }

        /// <summary>
        /// The Hitachi, Windows and Nuance voices.
        /// </summary>
        public VoiceControl Voices { get; }

        /// <summary>
        /// Reads aloud, through the one player of the program.
        /// </summary>
        public ReadingController Reader { get; }

        /// <summary>
        /// Makes the recorder for each record request.
        /// </summary>
        public RecorderFactory Recorders { get; }

        public void Dispose()
        {
            Reader.Dispose();
            Hitachi.Dispose();
        }
    }
}
