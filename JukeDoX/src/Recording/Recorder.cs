using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.Audio;
using Cydevex.JukeDoX.Reading;
using Cydevex.Voices;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Serilog;

namespace Cydevex.JukeDoX.Recording
{
    /// <summary>
    /// One file of a recording: its parts in order (a chapter, a cell or one text), each the
    /// pieces the reading reads. A named file's name was made from its chapter or cell and is
    /// kept free of the files already there; any other is the path the user chose, and replaces
    /// what is there.
    /// </summary>
    public class RecordingFile
    {
        public RecordingFile(string path, bool named, IList<List<ReadingPiece>> parts)
        {
            Path = path;
            Named = named;
            Parts = parts;
        }

        public string Path { get; }

        public bool Named { get; }

        public IList<List<ReadingPiece>> Parts { get; }
    }

    /// <summary>
    /// Records on a thread of its own: each piece read by its engine as the reading reads it,
    /// turned to the encoder's rate and channels, RecordingSetting.ChapterSilence seconds of
    /// silence after each part, then encoded with the chosen codec beside the file under a
    /// temporary name that becomes the file's once whole. A file with no piece is left out.
    /// Stop ends it before the next piece (an encoding under way gets no more data); the file
    /// under way is removed, those finished stay. After Stop no progress is reported.
    /// </summary>
    public class Recorder : IRecorder
    {
        private readonly VoiceControl voices;
        private readonly VoiceSetting setting;
        private readonly VoiceEncoder encoder;
        private readonly RecordingSetting recordSetting;
        private readonly Func<IList<RecordingFile>> parse;
        private volatile bool stopped;
        private Task task;

        /// <param name="parse">The files and their pieces, worked out on the recording's thread.</param>
        public Recorder(VoiceControl voices, VoiceSetting setting, VoiceEncoder encoder, RecordingSetting recordSetting, Func<IList<RecordingFile>> parse)
        {
            this.voices = voices;
            this.setting = setting;
            this.encoder = encoder;
            this.recordSetting = recordSetting;
            this.parse = parse;
        }

        public event EventHandler<RecordingProgressingEventArgs> RecordingProgressing;

        public void Start()
        {
            if (task == null)
            {
                task = Task.Factory.StartNew(Run, TaskCreationOptions.LongRunning);
            }
        }

        public void Stop()
        {
            stopped = true;
        }

        /// <summary>
        /// Stops, and waits for the recording's thread to remove what it left unfinished.
        /// </summary>
        public void Dispose()
        {
            Stop();
            task?.Wait();
        }

        private void Run()
        {
            string wav = null, part = null;
            try
            {
                Raise(RecordingState.ParseStarted, 0, 0);
                var files = parse().Where(f => f.Parts.Any(p => p.Count > 0)).ToList();
                int current = 0, max = files.Sum(f => f.Parts.Sum(p => p.Count));
                Raise(RecordingState.RecordStarted, 0, max);
                var format = new WaveFormat(encoder.WaveFormat.SampleRate, 16, encoder.WaveFormat.Channels);
                var temp = Directory.CreateDirectory(Folders.GetTempJukeDoXFolder()).FullName;
                foreach (var file in files)
                {
                    wav = Path.Combine(temp, Guid.NewGuid().ToString("N") + ".wav");
                    using (var writer = new WaveFileWriter(wav, format))
                    {
                        foreach (var pieces in file.Parts)
                        {
                            foreach (var piece in pieces)
                            {
                                if (stopped)
                                {
                                    return;
                                }
                                Write(writer, piece, format);
                                Raise(RecordingState.RecordProgressing, ++current, max);
                            }
                            var silence = new byte[(int)(recordSetting.ChapterSilence * format.SampleRate) * format.BlockAlign];
                            writer.Write(silence, 0, silence.Length);
                        }
                    }
                    Raise(RecordingState.EncodeStarted, current, max);
                    part = file.Path + ".part";
                    using (var reader = new WaveFileReader(wav))
                    {
                        encoder.Save(new StoppableWaveProvider(reader, () => stopped), part);
                    }
                    if (stopped)
                    {
                        return;
                    }
                    var path = file.Named ? Folders.EnsurePath(file.Path) : file.Path;
                    File.Delete(path);
                    File.Move(part, path);
                    part = null;
                    File.Delete(wav);
                    wav = null;
                }
                Raise(RecordingState.Finished, current, max);
            }
            catch (Exception e)
            {
                Log.Logger.Here().Error(e, "Recording failed.");
                Raise(RecordingState.Error, 0, 0);
            }
            finally
            {
                Delete(wav);
                Delete(part);
                // The tags' settings stay with the recording: the engine goes back to the user's.
                voices.Hitachi.ApplySetting(setting);
            }
        }

        /// <summary>
        /// The piece's wave in the given format (as it is when it has that format already); a
        /// piece its engine gives nothing for is left out, as the reading leaves it out.
        /// </summary>
        private void Write(WaveFileWriter writer, ReadingPiece piece, WaveFormat format)
        {
            byte[] wave = null;
            try
            {
                wave = voices.GetWave(piece.Info);
            }
            catch (Exception e)
            {
                Log.Logger.Here().Error(e, "Piece {Piece} not recorded.", piece.Info);
            }
            if (wave == null || wave.Length <= 44)
            {
                return;
            }
            using (var reader = new WaveFileReader(new MemoryStream(wave)))
            {
                var output = reader.WaveFormat.Equals(format) ? reader : Convert(reader.ToSampleProvider(), format);
                var buffer = new byte[format.AverageBytesPerSecond];
                int n;
                while ((n = output.Read(buffer, 0, buffer.Length)) > 0)
                {
                    writer.Write(buffer, 0, n);
                }
            }
        }

        private static IWaveProvider Convert(ISampleProvider samples, WaveFormat format)
        {
            if (samples.WaveFormat.Channels == 1 && format.Channels == 2)
            {
                samples = samples.ToStereo();
            }
            else if (samples.WaveFormat.Channels == 2 && format.Channels == 1)
            {
                samples = samples.ToMono();
            }
            if (samples.WaveFormat.SampleRate != format.SampleRate)
            {
                samples = new WdlResamplingSampleProvider(samples, format.SampleRate);
            }
            return samples.ToWaveProvider16();
        }

        private void Raise(RecordingState state, int current, int max)
        {
            if (!stopped)
            {
                RecordingProgressing?.Invoke(this, new RecordingProgressingEventArgs(state, current, max));
            }
        }

        private static void Delete(string path)
        {
            if (path != null)
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The source until the recording is stopped, then its end.
        /// </summary>
        private class StoppableWaveProvider : IWaveProvider
        {
            private readonly IWaveProvider source;
            private readonly Func<bool> stopped;

            public StoppableWaveProvider(IWaveProvider source, Func<bool> stopped)
            {
                this.source = source;
                this.stopped = stopped;
            }

            public WaveFormat WaveFormat
            {
                get { return source.WaveFormat; }
            }

            public int Read(byte[] buffer, int offset, int count)
            {
                return stopped() ? 0 : source.Read(buffer, offset, count);
            }
        }
    }
}
