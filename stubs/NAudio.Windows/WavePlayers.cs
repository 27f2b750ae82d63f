// Stand-in for NAudio's Windows playback devices: WasapiOut and AudioClientShareMode (NAudio.Wasapi),
// WaveOut (NAudio.WinMM) and DirectSoundOut, which NAudio.Core holds but which calls Windows'
// dsound.dll (Cydevex.Audio names this one through an alias: Cydevex.Audio/NAudioStandin.cs). Each plays its
// provider at real time: into Debian's `aplay` where it is installed, otherwise to no speaker, a
// clock that consumes the data at the format's byte rate. PlaybackStopped is raised at the end of
// the data, on Stop, and when reading fails. NAUDIO_AUDIODEV names the output device (as AUDIODEV
// does for SoX): unset is the default, "null" no speaker; any other name needs `aplay`, and Init
// fails without it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace NAudio.CoreAudioApi
{
    public enum AudioClientShareMode
    {
        Shared,
    }
}

namespace NAudio.Wave
{
    public class WasapiOut : RealTimeWavePlayer
    {
        /// <summary>The share mode and event sync change nothing here; latency is the block length.</summary>
        public WasapiOut(CoreAudioApi.AudioClientShareMode shareMode, bool useEventSync, int latency)
            : base(latency) { }
    }

    public class DirectSoundOut : RealTimeWavePlayer
    {
        public DirectSoundOut() : base(40) { }

        /// <summary>DirectSound output has no volume of its own: only 1 is accepted.</summary>
        public override float Volume
        {
            get => 1f;
            set
            {
                if (value != 1f)
                    throw new NotSupportedException("DirectSoundOut: volume is not supported; scale the provider instead");
            }
        }
    }

    public class WaveOut : RealTimeWavePlayer
    {
        public WaveOut() : base(150) { }
    }

    /// <summary>The device the three classes share: a thread that reads blocks and plays them at real time.</summary>
    public abstract class RealTimeWavePlayer : IWavePlayer
    {
        readonly SynchronizationContext context = SynchronizationContext.Current;
        readonly object sync = new object();
        readonly int blockMilliseconds;
        IWaveProvider source;
        Thread thread;
        volatile PlaybackState state = PlaybackState.Stopped;
        float volume = 1f;

        protected RealTimeWavePlayer(int blockMilliseconds)
        {
            this.blockMilliseconds = Math.Max(10, blockMilliseconds);
        }

        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public PlaybackState PlaybackState => state;

        public WaveFormat OutputWaveFormat => source?.WaveFormat;

        /// <summary>Kept for the caller; the device does not scale the samples.</summary>
        public virtual float Volume
        {
            get => volume;
            set => volume = value;
        }

        public void Init(IWaveProvider waveProvider)
        {
            if (state != PlaybackState.Stopped)
                throw new InvalidOperationException("Can't re-initialize during playback");
            var device = Environment.GetEnvironmentVariable("NAUDIO_AUDIODEV");
            if (!String.IsNullOrEmpty(device) && device != "null" && FindAplay() is null)
                throw new InvalidOperationException($"Audio device '{device}' cannot be opened: aplay is not installed");
            source = waveProvider ?? throw new ArgumentNullException(nameof(waveProvider));
        }

        public void Play()
        {
            lock (sync)
            {
                if (source is null)
                    throw new InvalidOperationException("Must call Init first");
                if (state == PlaybackState.Playing)
                    return;
                var start = state == PlaybackState.Stopped;
                state = PlaybackState.Playing;
                Monitor.PulseAll(sync);
                if (start)
                {
                    thread = new Thread(PlayThread) { IsBackground = true, Name = GetType().Name };
                    thread.Start();
                }
            }
        }

        public void Pause()
        {
            lock (sync)
            {
                if (state == PlaybackState.Playing)
                    state = PlaybackState.Paused;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>Returns once the thread has stopped reading, so the caller may dispose the source.</summary>
        public void Stop()
        {
            Thread playing;
            lock (sync)
            {
                if (state == PlaybackState.Stopped)
                    return;
                state = PlaybackState.Stopped;
                Monitor.PulseAll(sync);
                playing = thread;
            }
            if (playing != Thread.CurrentThread)
                playing?.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        void PlayThread()
        {
            Exception error = null;
            var format = source.WaveFormat;
            var block = Math.Max(1, format.AverageBytesPerSecond * blockMilliseconds / 1000 / format.BlockAlign) * format.BlockAlign;
            var buffer = new byte[block];
            var clock = new Stopwatch();
            var speaker = StartAplay(format);
            Int64 played = 0;
            try
            {
                while (true)
                {
                    lock (sync)
                    {
                        while (state == PlaybackState.Paused)
                        {
                            clock.Stop();
                            Monitor.Wait(sync);
                        }
                        if (state == PlaybackState.Stopped)
                            break;
                    }
                    clock.Start();
                    var read = source.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        break;
                    played += read;
                    if (speaker is not null)
                    {
                        try
                        {
                            // aplay takes the data as fast as its device plays it.
                            speaker.StandardInput.BaseStream.Write(buffer, 0, read);
                            continue;
                        }
                        catch (IOException)
                        {
                            speaker = null; // aplay has gone (no sound card): the clock plays the rest.
                        }
                    }
                    var due = TimeSpan.FromSeconds((double)played / format.AverageBytesPerSecond) - clock.Elapsed;
                    lock (sync)
                    {
                        if (due > TimeSpan.Zero && state == PlaybackState.Playing)
                            Monitor.Wait(sync, due);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                CloseAplay(speaker, state == PlaybackState.Stopped);
            }
            lock (sync)
                state = PlaybackState.Stopped;
            RaisePlaybackStopped(error);
        }

        void RaisePlaybackStopped(Exception error)
        {
            var handler = PlaybackStopped;
            if (handler is null)
                return;
            var e = new StoppedEventArgs(error);
            if (context is null)
                handler(this, e);
            else
                context.Post(_ => handler(this, e), null);
        }

        static string FindAplay()
            => (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)
                .Where(d => d.Length > 0)
                .Select(d => Path.Combine(d, "aplay"))
                .FirstOrDefault(File.Exists);

        static Process StartAplay(WaveFormat f)
        {
            var device = Environment.GetEnvironmentVariable("NAUDIO_AUDIODEV");
            var aplay = device == "null" ? null : FindAplay();
            var sample = f.Encoding == WaveFormatEncoding.IeeeFloat && f.BitsPerSample == 32 ? "FLOAT_LE"
                : f.Encoding != WaveFormatEncoding.Pcm ? null
                : f.BitsPerSample == 8 ? "U8"
                : f.BitsPerSample == 16 ? "S16_LE"
                : f.BitsPerSample == 24 ? "S24_3LE"
                : f.BitsPerSample == 32 ? "S32_LE" : null;
            if (aplay is null || sample is null)
                return null;
            var dev = String.IsNullOrEmpty(device) ? "" : $" -D \"{device}\"";
            try
            {
                return Process.Start(new ProcessStartInfo(aplay, $"-q -t raw -f {sample} -r {f.SampleRate} -c {f.Channels}{dev} -")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                });
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return null;
            }
        }

        /// <summary>At the end of the data aplay plays out what it holds; on Stop it is cut off.</summary>
        static void CloseAplay(Process aplay, bool stopped)
        {
            if (aplay is null)
                return;
            try
            {
                if (stopped)
                    aplay.Kill();
                else
                    aplay.StandardInput.Close();
                aplay.WaitForExit();
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException)
            {
            }
            aplay.Dispose();
        }
    }
}
