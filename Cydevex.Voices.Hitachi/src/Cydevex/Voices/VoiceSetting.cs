/*
 * Holds the voice settings with their defaults and raises PropertyChanged only when a backed
 * property actually changes value. Engine, voice, speed, pitch, intonation, volume, fast mode,
 * read signs and the Windows voice go through Set. The path properties are plain auto-properties.
 * Engine and data paths default to folders under the application base folder, while the symbol
 * dictionary, backup folder and Windows voice dictionary default to a per-user local application
 * data folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Cydevex.Voices.Hitachi;

namespace Cydevex.Voices
{
    /// <summary>
    /// 音声の設定。エンジンとデータの既定の場所は、ビルドが置く
    /// HitVoice/V3, HitVoice/V4 (実行フォルダの下) を指す。
    /// </summary>
    public class VoiceSetting : IHitachiSetting, INotifyPropertyChanged
    {
        private static readonly string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Computed once, when the type is first used. The folder is not created here;
        /// SymDictionaryWriter creates the symbol file's folder when it writes.
        /// </summary>
        private static readonly string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cydevex", "JukeDoX");

        private VoiceEngine _DefaultEngine = VoiceEngine.Hitachi;
        /// <summary>
        /// The field stores the voice's number taken from HitachiVoices, not the voice object.
        /// </summary>
        private int _HitachiKind = HitachiVoices.V4.ユウカ.Number;
        private int _HitachiSpeed = 4;
        private int _HitachiPitch = 5;
        private int _HitachiIntonation = 5;
        private int _HitachiVolume = 5;
        private double _HitachiFast = 1.0;
        private string _HitachiReadSign = HitachiSign.defaultValue;
        private string _MSVoice;
        private int _MSRate = 0;
        private int _MSVolume = 100;

        public event PropertyChangedEventHandler PropertyChanged;

        public VoiceEngine DefaultEngine { get { return _DefaultEngine; } set { Set(ref _DefaultEngine, value); } }
        public int HitachiKind { get { return _HitachiKind; } set { Set(ref _HitachiKind, value); } }
        public int HitachiSpeed { get { return _HitachiSpeed; } set { Set(ref _HitachiSpeed, value); } }
        public int HitachiPitch { get { return _HitachiPitch; } set { Set(ref _HitachiPitch, value); } }
        public int HitachiIntonation { get { return _HitachiIntonation; } set { Set(ref _HitachiIntonation, value); } }
        public int HitachiVolume { get { return _HitachiVolume; } set { Set(ref _HitachiVolume, value); } }

        /// <summary>
        /// 倍速モード (0.1～3.0)
        /// </summary>
        public double HitachiFast { get { return _HitachiFast; } set { Set(ref _HitachiFast, value); } }

        /// <summary>
        /// 読み上げる記号 (1 文字 1 記号)
        /// </summary>
        public string HitachiReadSign { get { return _HitachiReadSign; } set { Set(ref _HitachiReadSign, value); } }

        /// <summary>
        /// Windows 音声の話者名 (null は既定の話者)
        /// </summary>
        public string MSVoice { get { return _MSVoice; } set { Set(ref _MSVoice, value); } }

        /// <summary>
        /// Windows 音声の速度 (-10～10)
        /// </summary>
        public int MSRate { get { return _MSRate; } set { Set(ref _MSRate, value); } }

        /// <summary>
        /// Windows 音声の音量 (0～100)
        /// </summary>
        public int MSVolume { get { return _MSVolume; } set { Set(ref _MSVolume, value); } }

        /// <summary>
        /// These path properties bypass Set, so they raise no PropertyChanged when assigned.
        /// </summary>
        public string SaveFolderPath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public string HitachiV3DataPath { get; set; } = Path.Combine(baseDir, "HitVoice", "V3", "data");
        public string HitachiV4DataPath { get; set; } = Path.Combine(baseDir, "HitVoice", "V4", "data");
        public string HitachiV3DllPath { get; set; } = Path.Combine(baseDir, "HitVoice", "V3", "hitvoice.so");
        public string HitachiV4DllPath { get; set; } = Path.Combine(baseDir, "HitVoice", "V4", "hitvoice.so");
        public string HitachiSymPath { get; set; } = Path.Combine(userDir, "HitachiSym.txt");
        public string HitachiDictBackupFolder { get; set; } = Path.Combine(userDir, "Backup");
        public string MSDictionaryPath { get; set; } = Path.Combine(userDir, "MSDictionary.txt");

        /// <summary>
        /// Equals here is object.Equals, which boxes value types and treats two nulls as equal, so
        /// assigning the current value raises nothing. CallerMemberName supplies name: setting
        /// HitachiSpeed from 4 to 6 raises PropertyChanged with "HitachiSpeed".
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (Equals(field, value)) { return; }
            field = value;
            // The field is assigned before the event, so handlers that read the property see the
            // new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
