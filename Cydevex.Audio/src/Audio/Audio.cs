/*
 * Loops one audio file without end and encodes wave data to files by codec. LoopPlayer decodes a
 * file and wraps it in LoopStream, which rewinds the source whenever it runs out. It feeds the
 * samples through a volume stage to DirectSoundOut. Open initialises the device, so it comes
 * before Play, and each Play, Pause or Stop copies the device's state into PlaybackState.
 * VoiceEncoder builds the encoders that an EncodeSetting enables, and Save passes the data to the
 * one for the current codec.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using NAudio.Wave;
using Cydevex.Audio.Encoding;

namespace Cydevex.Audio
{
    public class LoopPlayer : INotifyPropertyChanged, IDisposable
        {
        PlaybackState _PlaybackState;
        public PlaybackState PlaybackState
        {
            get
            {
                return _PlaybackState;
            }
            set
            {
                if (value == _PlaybackState)
                    return;

                _PlaybackState = value;
                RaisePropertyChanged();
            }
        }

        public Single Volume
        {
            get { return volume; }
            set
            {
                // Single.Epsilon is the smallest positive Single, so this is close to an exact
                // equality test: setting 0.5 while 0.5 is stored raises nothing.
                if (Math.Abs(value - volume) < Single.Epsilon)
                {
                    return;
                }
                volume = value;
                // Before the first Open there is no volume stage, so the value is only stored and
                // is applied when Open builds one.
                if (output is not null) output.Volume = value;
                RaisePropertyChanged();
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        readonly DirectSoundOut dout = new DirectSoundOut();
        WaveStream stream;
        // DirectSoundOut takes no volume but 1, so the samples are scaled on their way to it.
        VolumeWaveProvider16 output;
        Single volume = 1f;

        public void Open(String file)
        {
            this.Stop();
            var mf = new MediaFoundationReader(file);
            // The stopped device no longer reads the previous file, so its stream is let go.
            stream?.Dispose();
            stream = new LoopStream(mf);
            // Copying the stored volume keeps a level that was set earlier, even before any file
            // was opened, across file changes.
            output = new VolumeWaveProvider16(stream) { Volume = volume };
            dout.Init(output); //初期化
        }
        public void Pause()
        {
            dout.Pause();
            this.PlaybackState = dout.PlaybackState;
        }
        public void Play()
        {
            dout.Play();
            this.PlaybackState = dout.PlaybackState;
        }
        public void Stop()
        {
            dout.Stop();
            this.PlaybackState = dout.PlaybackState;
        }
        #region IDisposable Support

        Boolean disposedValue = false;
        Object thislock = new Object();

        protected virtual void Dispose(Boolean disposing)
        {
            // disposedValue makes every Dispose call after the first do nothing. The finalizer
            // path, with disposing false, only sets the flag, so the device and stream are
            // released only through Dispose().
            if (!disposedValue)
            {
                if (disposing)
                {
                    dout.Stop();
                    dout.Dispose();
                    stream?.Dispose();
                }

                disposedValue = true;
            }
        }

        protected virtual void RaisePropertyChanged(
            [CallerMemberName] String name = "")
        {
            if (PropertyChanged is null)
                return;

            var e = new PropertyChangedEventArgs(name);
            PropertyChanged(this, e);

        }

        ~LoopPlayer()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(false);
        }

        // このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        }
    class LoopStream : WaveStream
    {
        readonly WaveStream sourceStream;

        public LoopStream(WaveStream source)
        {
            this.sourceStream = source;
        }

        public override Int64 Length
        {
            get
            {
                // Reports a fixed, very large length instead of the source's, so the stream looks
                // endless to anything that compares Position with Length. Position still passes
                // through to the source.
                return Int64.MaxValue / 32;
            }
        }

        public override Int64 Position
        {
            get
            {
                return sourceStream.Position;
            }
            set
            {
                sourceStream.Position = value;
            }
        }

        public override WaveFormat WaveFormat
        {
            get
            {
                return sourceStream.WaveFormat;
            }
        }

        public override Boolean HasData(Int32 count)
        {
            return true; //無限のデータがあると嘘を吐く
        }

        /// <summary>
        /// Fills all count bytes, rewinding the source on each short read and going on at the next
        /// free offset. With count 4096 and 1000 bytes left, the first read returns 1000, the
        /// source goes back to 0 and the next pass asks for 3096. No read exceeds what remains, so
        /// the loop ends with pos equal to count.
        /// </summary>
        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
        {
            Int32 pos = 0;
            while (pos < count)
            {
                Int32 remaining = count - pos;
                var read = sourceStream.Read(buffer, offset + pos, remaining);
                if (read < remaining)//データがない場合
                {
                    sourceStream.Position = 0; //巻き戻す
                }

                // A read that ended exactly at the end also rewinds here, so the next call starts
                // at the beginning rather than with an empty read.
                if (sourceStream.Position >= sourceStream.Length)
                    sourceStream.Position = 0;//終端に到達したら戻す

                pos += read;
            }

            return pos;
        }

        protected override void Dispose(Boolean disposing)
        {
            sourceStream.Dispose();
            base.Dispose(disposing);
        }
    }
    public class VoiceEncoder
    {
        AACEncoder? AAC;
        MP3Encoder? MP3;
        WaveEncoder? Wave;
        WMAEncoder? WMA;

        /// <summary>
        /// Filled in InitEncoders for every enabled codec, even one whose encoder is then dropped
        /// for lacking bit rates. A codec can therefore appear here with an empty array while
        /// SupportedEndcoders omits it.
        /// </summary>
        public IDictionary<Codec, BitRate[]> BitRates { get; } = new Dictionary<Codec, BitRate[]>();

        public VoiceEncoder(EncodeSetting set)
        {
            Setting = set;
            WaveFormat = new WaveFormat(set.SamplingRate, set.BitDepth, set.ChannelCount);

            InitEncoders(set);
        }

        /// <summary>
        /// Kept by reference. Save reads its Codec and Bitrate at call time, while the enable flags
        /// and the format matter only in the constructor.
        /// </summary>
        public EncodeSetting Setting { get; }
        public WaveFormat WaveFormat { get; }

        /// <summary>
        /// Setting.Codec must be one that SupportedEndcoders lists, otherwise no engine exists and
        /// this throws NotSupportedException. The path needs a directory part, because a bare file
        /// name yields an empty directory that CreateDirectory rejects.
        /// </summary>
        public void Save(IWaveProvider wave, String path)
        {
            var engine = SelectEngine()
                ?? throw new NotSupportedException($"{Setting.Codec.GetName()} のエンコードは有効になっていません");
            var dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            engine.Save(wave, path, Setting);
        }
        public IEnumerable<Codec> SupportedEndcoders()
        {
            if (Wave is not null) yield return Codec.WAV;
            if (MP3 is not null) yield return Codec.MP3;
            if (WMA is not null) yield return Codec.WMA;
            if (AAC is not null) yield return Codec.AAC;
        }

        void InitEncoders(EncodeSetting init)
        {
            if (init.WaveEncodingEnabled)
            {
                Wave = new WaveEncoder(WaveFormat);
                BitRates[Codec.WAV] = Wave.SupportedBitRates;
            }

            if (init.AACEncodingEnabled)
            {
                AAC = new AACEncoder(WaveFormat);
                BitRates[Codec.AAC] = AAC.SupportedBitRates;

                // An encoder with no usable bit rate is dropped, so SelectEngine yields null for
                // AAC and Save refuses it.
                if (!AAC.SupportedBitRates.Any())
                    AAC = null;
            }

            if (init.WMAEncodingEnabled)
            {
                WMA = new WMAEncoder(WaveFormat);
                BitRates[Codec.WMA] = WMA.SupportedBitRates;

                if (!WMA.SupportedBitRates.Any())
                    WMA = null;
            }

            if (init.MP3EncodingEnabled)
            {
                MP3 = new MP3Encoder(WaveFormat);
                BitRates[Codec.MP3] = MP3.SupportedBitRates;

                if (!MP3.SupportedBitRates.Any())
                    MP3 = null;
            }
        }
        /// <summary>
        /// Disabled or dropped codecs map to null, which Save turns into its exception. A value
        /// outside the enum throws InvalidOperationException here instead.
        /// </summary>
        IEncoder SelectEngine()
            => Setting.Codec switch
            {
                Codec.WAV => Wave,
                Codec.MP3 => MP3,
                Codec.WMA => WMA,
                Codec.AAC => AAC,
                _ => throw new InvalidOperationException(),
            };
    }
}
