// Stand-in for NAudio's Media Foundation classes (NAudio.Wasapi): MediaFoundationReader,
// MediaFoundationResampler, MediaFoundationEncoder, MediaType and AudioSubtypes, which need Windows
// Media Foundation. 16-bit PCM WAV and resampling are NAudio.Core's own; other files are decoded by
// Debian's `ffmpeg`, MP3 is encoded by Debian's `lame` and AAC (.m4a) and WMA by `ffmpeg`, each run
// as a process on a temporary WAV file.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using NAudio.MediaFoundation;
using NAudio.Wave.SampleProviders;

namespace NAudio.MediaFoundation
{
    public static class AudioSubtypes
    {
        // A Media Foundation audio subtype is the base GUID with the WAVE format tag in front.
        public static readonly Guid MFAudioFormat_AAC = new Guid("00001610-0000-0010-8000-00aa00389b71");
        public static readonly Guid MFAudioFormat_MP3 = new Guid("00000055-0000-0010-8000-00aa00389b71");
        public static readonly Guid MFAudioFormat_WMAudioV8 = new Guid("00000161-0000-0010-8000-00aa00389b71");
    }

    /// <summary>An encoder's output: subtype, sample rate, channels and bit rate (bits per second).</summary>
    public class MediaType
    {
        internal MediaType(Guid subType, int sampleRate, int channels, int bitRate)
        {
            SubType = subType;
            SampleRate = sampleRate;
            ChannelCount = channels;
            BitRate = bitRate;
        }

        internal Guid SubType { get; }
        internal int SampleRate { get; }
        internal int ChannelCount { get; }
        internal int BitRate { get; }
    }
}

namespace NAudio.Wave
{
    /// <summary>Reads an audio file as 16-bit PCM at the file's own sample rate and channels.</summary>
    public class MediaFoundationReader : WaveStream
    {
        readonly WaveStream reader;
        readonly Stream decoded;

        public MediaFoundationReader(string file)
        {
            reader = OpenPcm16Wave(file);
            if (reader is not null)
                return;
            var wav = Tools.TempWav();
            try
            {
                Tools.Run("ffmpeg", $"-nostdin -loglevel error -y -i \"{file}\" -vn -c:a pcm_s16le -f wav \"{wav}\"");
                decoded = new FileStream(wav, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
            }
            catch
            {
                File.Delete(wav);
                throw;
            }
            reader = new WaveFileReader(decoded);
        }

        static WaveStream OpenPcm16Wave(string file)
        {
            WaveFileReader wave;
            try
            {
                wave = new WaveFileReader(file);
            }
            catch (FormatException)
            {
                return null;
            }
            if (wave.WaveFormat.Encoding == WaveFormatEncoding.Pcm && wave.WaveFormat.BitsPerSample == 16)
                return wave;
            wave.Dispose();
            return null;
        }

        public override WaveFormat WaveFormat => reader.WaveFormat;

        public override long Length => reader.Length;

        public override long Position
        {
            get => reader.Position;
            set => reader.Position = value;
        }

        public override int Read(byte[] buffer, int offset, int count) => reader.Read(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                reader.Dispose();
                decoded?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Converts a PCM or float provider to the given sample rate, channel count (1 and 2 convert
    /// either way) and 16-bit, 24-bit or float samples through NAudio.Core's WDL resampler.
    /// </summary>
    public class MediaFoundationResampler : IWaveProvider, IDisposable
    {
        readonly IWaveProvider output;

        public MediaFoundationResampler(IWaveProvider sourceProvider, WaveFormat outputFormat)
        {
            var samples = sourceProvider.ToSampleProvider();
            var channels = samples.WaveFormat.Channels;
            if (channels == 1 && outputFormat.Channels == 2)
                samples = samples.ToStereo();
            else if (channels == 2 && outputFormat.Channels == 1)
                samples = samples.ToMono();
            else if (channels != outputFormat.Channels)
                throw new ArgumentException($"Cannot convert {channels} channels to {outputFormat.Channels}", nameof(outputFormat));
            if (samples.WaveFormat.SampleRate != outputFormat.SampleRate)
                samples = new WdlResamplingSampleProvider(samples, outputFormat.SampleRate);
            output = outputFormat.Encoding == WaveFormatEncoding.IeeeFloat ? samples.ToWaveProvider()
                : outputFormat.BitsPerSample == 16 ? samples.ToWaveProvider16()
                : outputFormat.BitsPerSample == 24 ? new SampleToWaveProvider24(samples)
                : throw new ArgumentException($"Cannot write {outputFormat}", nameof(outputFormat));
        }

        /// <summary>Kept for the caller (1 to 60); the WDL resampler has one quality.</summary>
        public int ResamplerQuality { get; set; } = 60;

        public WaveFormat WaveFormat => output.WaveFormat;

        public int Read(byte[] buffer, int offset, int count) => output.Read(buffer, offset, count);

        /// <summary>NAudio's releases its Media Foundation transform here; the WDL resampler holds nothing to release.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>Encodes to MP3 with lame, and to AAC (MPEG-4 audio, .m4a) and WMA (ASF) with ffmpeg.</summary>
    public class MediaFoundationEncoder : IDisposable
    {
        // lame's bit rates (kbps) for MPEG-1 (32-48 kHz), MPEG-2 (16-24 kHz) and MPEG-2.5 (8-12 kHz).
        static readonly int[] Mpeg1 = { 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
        static readonly int[] Mpeg2 = { 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
        static readonly int[] Mpeg25 = { 8, 16, 24, 32, 40, 48, 56, 64 };
        static readonly int[] AacSampleRates = { 7350, 8000, 11025, 12000, 16000, 22050, 24000, 32000, 44100, 48000, 64000, 88200, 96000 };

        readonly MediaType outputType;

        public MediaFoundationEncoder(MediaType outputMediaType)
        {
            outputType = outputMediaType ?? throw new ArgumentNullException(nameof(outputMediaType));
        }

        /// <summary>The bit rates (bits per second, lowest first) at which this format can be encoded.</summary>
        public static int[] GetEncodeBitrates(Guid audioSubtype, int sampleRate, int channels)
        {
            if (channels != 1 && channels != 2)
                return new int[0];
            var kbps = Enumerable.Empty<int>();
            if (audioSubtype == AudioSubtypes.MFAudioFormat_MP3)
                kbps = sampleRate >= 32000 && sampleRate <= 48000 ? Mpeg1
                    : sampleRate >= 16000 && sampleRate <= 24000 ? Mpeg2
                    : sampleRate >= 8000 && sampleRate <= 12000 ? Mpeg25 : kbps;
            else if (audioSubtype == AudioSubtypes.MFAudioFormat_AAC && AacSampleRates.Contains(sampleRate))
                // An AAC frame of 1024 samples holds at most 6144 bits per channel.
                kbps = Mpeg1.Where(k => k * 1000 <= 6 * sampleRate * channels);
            else if (audioSubtype == AudioSubtypes.MFAudioFormat_WMAudioV8 && sampleRate <= 48000)
                // ffmpeg's wmav2 takes up to 48 kHz; rates above 16-bit PCM's own are left out.
                kbps = Mpeg1.Where(k => k * 1000 <= 16 * sampleRate * channels);
            return kbps.Select(k => k * 1000).ToArray();
        }

        /// <summary>The output type for this input format with the offered rate nearest the wish, or null.</summary>
        public static MediaType SelectMediaType(Guid audioSubtype, WaveFormat inputFormat, int desiredBitRate)
        {
            var rates = GetEncodeBitrates(audioSubtype, inputFormat.SampleRate, inputFormat.Channels);
            if (rates.Length == 0)
                return null;
            var rate = rates.OrderBy(r => Math.Abs(r - desiredBitRate)).First();
            return new MediaType(audioSubtype, inputFormat.SampleRate, inputFormat.Channels, rate);
        }

        /// <summary>Writes the whole provider to outputFile; an existing file is replaced.</summary>
        public void Encode(string outputFile, IWaveProvider inputProvider)
        {
            var wav = Tools.TempWav();
            var t = outputType;
            try
            {
                WaveFileWriter.CreateWaveFile(wav, inputProvider);
                if (t.SubType == AudioSubtypes.MFAudioFormat_MP3)
                {
                    var khz = (t.SampleRate / 1000.0).ToString(CultureInfo.InvariantCulture);
                    Tools.Run("lame", $"--quiet --cbr -b {t.BitRate / 1000} --resample {khz} \"{wav}\" \"{outputFile}\"");
                    return;
                }
                // wmav2 drops a last part-filled frame, so one frame of silence follows the data.
                var frame = t.SampleRate <= 16000 ? 512 : t.SampleRate <= 22050 ? 1024 : 2048;
                var codec = t.SubType == AudioSubtypes.MFAudioFormat_AAC ? "aac -f ipod"
                    : t.SubType == AudioSubtypes.MFAudioFormat_WMAudioV8 ? $"wmav2 -af apad=pad_len={frame} -f asf"
                    : throw new NotSupportedException($"Audio subtype {t.SubType}");
                Tools.Run("ffmpeg", $"-nostdin -loglevel error -y -i \"{wav}\" -ar {t.SampleRate} -ac {t.ChannelCount} -b:a {t.BitRate} -c:a {codec} \"{outputFile}\"");
            }
            finally
            {
                File.Delete(wav);
            }
        }

        public void Dispose()
        {
        }
    }

    static class Tools
    {
        internal static string TempWav() => Path.Combine(Path.GetTempPath(), "naudio-" + Guid.NewGuid().ToString("N") + ".wav");

        /// <summary>Runs a tool to its end; a non-zero exit throws with what the tool wrote to stderr.</summary>
        internal static void Run(string tool, string arguments)
        {
            var info = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (var p = Process.Start(info))
            {
                var error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new IOException($"{tool} exited with {p.ExitCode}: {error.Trim()}");
            }
        }
    }
}
