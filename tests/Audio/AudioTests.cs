/*
 * Tests the audio layer: VoicePlayer's playback and its error report through an IAudioMessageBox,
 * LoopPlayer repeating a file, and VoiceEncoder writing each supported codec. Clips are made in
 * memory from NAudio signal generators and wrapped in WAV readers, so no sample files are needed.
 * Files that must be on disk go into a temp folder that the constructor creates and Dispose
 * deletes. Encoded files are checked two ways: they are read back to measure their length, and
 * ffprobe reports their bit rate. The tests run in a collection without parallel runs because one
 * of them sets a process-wide environment variable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Cydevex.Audio;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Xunit;

namespace Cydevex.Tests.Audio
{
    /// <summary>The audio tests run alone: one of them names an output device for the whole process.</summary>
    [CollectionDefinition("Audio", DisableParallelization = true)]
    public class AudioCollection
    {
    }

    /// <summary>
    /// Keeps only the caption of each message instead of showing a dialog, so a test can assert
    /// which errors the player reported, and how many.
    /// </summary>
    class RecordingMessageBox : IAudioMessageBox
    {
        public List<string> Captions { get; } = new List<string>();

        public void Show(string caption, string message) => Captions.Add(caption);
    }

    [Collection("Audio")]
    public class AudioTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a folder of its own under a
        /// fresh GUID.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "jdx-audio-" + Guid.NewGuid().ToString("N"));

        public AudioTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>A 16-bit 44.1 kHz stereo signal of the given length.</summary>
        static IWaveProvider Signal(double seconds, SignalGeneratorType type = SignalGeneratorType.Sin)
            => new SignalGenerator(44100, 2) { Type = type, Frequency = 440, Gain = 0.3 }
                .Take(TimeSpan.FromSeconds(seconds)).ToWaveProvider16();

        static WaveStream Clip(double seconds, SignalGeneratorType type = SignalGeneratorType.Sin)
        {
            // The signal is written as a complete WAV with its header, then rewound, so the reader
            // parses the header from byte 0. Without the rewind the reader would start at the end
            // of the stream.
            var wav = new MemoryStream();
            WaveFileWriter.WriteWavFileToStream(wav, Signal(seconds, type));
            wav.Position = 0;
            return new WaveFileReader(wav);
        }

        /// <summary>The audio stream's bit rate as ffprobe reads it from the file's headers.</summary>
        static int ProbeBitRate(string path)
        {
            // Selects only the first audio stream and only its bit_rate, printed as CSV with no
            // section prefix, so the output is a bare number such as 192000.
            var info = new ProcessStartInfo("ffprobe", $"-v error -select_streams a:0 -show_entries stream=bit_rate -of csv=p=0 \"{path}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var p = Process.Start(info))
            {
                var text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Takes the first non-empty piece after splitting on commas and newlines. If
                // ffprobe printed nothing, First throws; if the piece is not a number, int.Parse
                // throws. Either way the test fails.
                return int.Parse(text.Split(',', '\n').First(s => s.Trim().Length > 0));
            }
        }

        [Fact]
        public void VoicePlayerPlaysAClipAtRealTimeToItsEndPausesAndStops()
        {
            var box = new RecordingMessageBox();
            using (var player = new VoicePlayer(box))
            using (var ended = new ManualResetEventSlim())
            {
                player.AudioEnded += (s, e) => ended.Set();
                // The clock starts before Play, so the elapsed time covers both the clip and the
                // pause.
                var clock = Stopwatch.StartNew();
                player.Play(Clip(0.5));
                Assert.Equal(PlaybackState.Playing, player.State);
                player.Pause();
                Assert.Equal(PlaybackState.Paused, player.State);
                // Pausing for 400 ms pushes the end back: 0.5 s of clip plus 0.4 s paused is about
                // 0.9 s. The range of 0.8 to 3 s allows for timer slack and a slow device start.
                Thread.Sleep(400);
                player.Unpause();
                Assert.Equal(PlaybackState.Playing, player.State);

                Assert.True(ended.Wait(5000));
                // The clip's 0.5 s and the 0.4 s paused.
                Assert.InRange(clock.Elapsed.TotalSeconds, 0.8, 3);
                Assert.Equal(PlaybackState.Stopped, player.State);

                // Cleared so that the wait below sees only an end event from the second clip.
                ended.Reset();
                player.Play(Clip(0.5));
                player.Stop();
                Assert.Equal(PlaybackState.Stopped, player.State);
                // Waiting 800 ms, longer than the 0.5 s clip, shows that Stop ends playback
                // without raising AudioEnded.
                Assert.False(ended.Wait(800));
                Assert.Empty(box.Captions);
            }
        }

        [Fact]
        public void VoicePlayerThatCannotOpenAnyDeviceTellsTheUser()
        {
            // A named device needs aplay, which this machine lacks, so no output method opens.
            Environment.SetEnvironmentVariable("NAUDIO_AUDIODEV", "hw:9");
            try
            {
                var box = new RecordingMessageBox();
                using (var player = new VoicePlayer(box))
                {
                    player.Play(Clip(0.2));
                    Assert.Equal(new[] { "音声デバイス初期化エラー" }, box.Captions);
                    Assert.Equal(PlaybackState.Stopped, player.State);
                }
            }
            finally
            {
                // Cleared in finally so that later tests in this process open the default device,
                // even if an assertion above failed.
                Environment.SetEnvironmentVariable("NAUDIO_AUDIODEV", null);
            }
        }

        [Fact]
        public void LoopPlayerRepeatsAFileUntilStopAndLetsGoOfItOnOpeningAnother()
        {
            var file = Path.Combine(dir, "loop.wav");
            var other = Path.Combine(dir, "other.wav");
            // Two distinct files, so that opening the second one can be checked for letting go of
            // the first.
            WaveFileWriter.CreateWaveFile(file, Signal(0.25));
            WaveFileWriter.CreateWaveFile(other, Signal(0.25));
            using (var loop = new LoopPlayer())
            {
                loop.Open(file);
                loop.Volume = 0.5f;
                Assert.Equal(0.5f, loop.Volume);
                loop.Play();
                Assert.Equal(PlaybackState.Playing, loop.PlaybackState);
                // 1000 ms is four times the 0.25 s file, so the player must have looped to still
                // be playing.
                Thread.Sleep(1000);
                // Four times the file's length on, the device still plays, so it can pause.
                loop.Pause();
                Assert.Equal(PlaybackState.Paused, loop.PlaybackState);
                loop.Play();
                loop.Stop();
                Assert.Equal(PlaybackState.Stopped, loop.PlaybackState);

                // Once another file is open, the first one can be written again.
                loop.Open(other);
                // There is no assertion: any exception from this write fails the test.
                WaveFileWriter.CreateWaveFile(file, Signal(0.25));
            }
        }

        [Fact]
        public void VoiceEncoderSavesEachCodecAtTheChosenBitRateAndLength()
        {
            // AAC is turned on here so that it shows up among the supported codecs; the refusal
            // test below leaves it off.
            var setting = new EncodeSetting { AACEncodingEnabled = true };
            var encoder = new VoiceEncoder(setting);
            // Every value of BitRate; each codec is expected to offer this full list in its
            // declared order.
            var all = Enum.GetValues(typeof(BitRate)).Cast<BitRate>().ToArray();
            Assert.Equal(new[] { Codec.WAV, Codec.MP3, Codec.WMA, Codec.AAC }, encoder.SupportedEndcoders().ToArray());
            foreach (var codec in encoder.SupportedEndcoders())
            {
                Assert.Equal(all, encoder.BitRates[codec]);
                setting.Codec = codec;
                setting.Bitrate = BitRate.BR192;
                // The "sub" folder does not exist yet, so Save is expected to create missing
                // folders.
                var path = Path.Combine(dir, "sub", "voice" + codec.GetExtension());
                encoder.Save(Clip(1, SignalGeneratorType.Pink), path);

                using (var back = new MediaFoundationReader(path))
                    Assert.InRange(back.TotalTime.TotalSeconds, 1.0, 1.05);
                // WAV is skipped because PCM's rate follows from its format: 44100 × 2 channels ×
                // 16 bits = 1,411,200 bit/s, whatever the setting says.
                if (codec != Codec.WAV)
                    Assert.InRange(ProbeBitRate(path), 192000 * 0.9, 192000 * 1.1);
            }
        }

        [Fact]
        public void SavingWithACodecThatIsNotEnabledIsRefused()
        {
            // AAC is off by default.
            var encoder = new VoiceEncoder(new EncodeSetting { Codec = Codec.AAC });
            Assert.DoesNotContain(Codec.AAC, encoder.SupportedEndcoders());
            // Save must throw before writing anything for a codec that SupportedEndcoders leaves
            // out.
            Assert.Throws<NotSupportedException>(() => encoder.Save(Clip(0.1), Path.Combine(dir, "voice.m4a")));
        }
    }
}
