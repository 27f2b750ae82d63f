/*
 * Puts three Media Foundation encoders, for AAC, MP3 and WMA, and a plain WAV writer behind
 * IEncoder. Each Media Foundation encoder asks for the bit rates offered at the format's sample
 * rate and channel count. It keeps that raw list for Save and exposes only the rates equal to a
 * BitRate member. Save chooses the raw rate nearest the setting's bit rate, resamples the input to
 * the stored format and encodes it to the path.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Cydevex.Audio.Encoding
{
    class AACEncoder : IEncoder
    {
        public AACEncoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;

            // If no reported rate matches a BitRate, SupportedBitRates ends up empty, and
            // VoiceEncoder then discards this encoder.
            supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(aac, waveFormat.SampleRate, waveFormat.Channels);
            SupportedBitRates = supportedBitRates
                .Where(b => bitrates.Contains(b))
                .Cast<BitRate>()
                .ToArray();
        }

        public BitRate[] SupportedBitRates { get; }

        readonly WaveFormat waveFormat;
        readonly Int32[] supportedBitRates;
        readonly Guid aac = AudioSubtypes.MFAudioFormat_AAC;
        readonly Int32[] bitrates = Enum.GetValues(typeof(BitRate))
            .OfType<BitRate>()
            .Select(b => b.GetValue())
            .ToArray();

        public void Save(IWaveProvider wave, String path, EncodeSetting setting)
        {
            var bps = setting.Bitrate.GetValue();

            // The nearest rate wins and ties go to the earlier entry. Asking for 128000 among
            // 96000, 160000 and 192000 gives distances 32000, 32000 and 64000, so 96000 is used.
            // VoiceEncoder keeps only encoders with a non-empty filtered list, so this raw list is
            // non-empty there; Min would throw on an empty one.
            var d = supportedBitRates.Min(c => Math.Abs(c - bps));
            bps = supportedBitRates.First(c => Math.Abs(c - bps) == d);

            using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(aac, waveFormat, bps)))
            {
                // The resampler converts the input's format to the format the encoder was built
                // for, and both are disposed when encoding ends.
                using (var resampler = new MediaFoundationResampler(wave, waveFormat)
                {
                    ResamplerQuality = 60,
                })
                {
                    encoder.Encode(path, resampler);
                }
            }
        }
    }
    class MP3Encoder : IEncoder
    {
        public MP3Encoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;
            supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(mp3, waveFormat.SampleRate, waveFormat.Channels);
            SupportedBitRates = supportedBitRates
                .Where(b => bitrates.Contains(b))
                .Cast<BitRate>()
                .ToArray();
        }

        public BitRate[] SupportedBitRates { get; }

        readonly WaveFormat waveFormat;
        readonly Int32[] supportedBitRates;
        readonly Guid mp3 = AudioSubtypes.MFAudioFormat_MP3;
        readonly Int32[] bitrates = Enum.GetValues(typeof(BitRate))
            .OfType<BitRate>()
            .Select(b => b.GetValue())
            .ToArray();

        public void Save(IWaveProvider wave, String path, EncodeSetting setting)
        {
            var bps = setting.Bitrate.GetValue();

            // This uses the same nearest-rate choice as the AAC encoder.
            var d = supportedBitRates.Min(c => Math.Abs(c - bps));
            bps = supportedBitRates.First(c => Math.Abs(c - bps) == d);

            using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(mp3, waveFormat, bps)))
            {
                using (var resampler = new MediaFoundationResampler(wave, waveFormat)
                {
                    ResamplerQuality = 60,
                })
                {
                    encoder.Encode(path, resampler);
                }
            }
        }
    }
    class WaveEncoder : IEncoder
    {
        public WaveEncoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;

            // Every BitRate is listed because WAV output has no bit rate to choose.
            SupportedBitRates = Enum.GetValues(typeof(BitRate))
                .OfType<BitRate>()
                .ToArray();
        }

        public BitRate[] SupportedBitRates { get; }

        readonly WaveFormat waveFormat;

        /// <summary>
        /// The file takes the provider's own format, and neither the stored waveFormat nor the
        /// setting is applied.
        /// </summary>
        public void Save(IWaveProvider wave, String path, EncodeSetting setting)
            => WaveFileWriter.CreateWaveFile(path, wave);
    }
    class WMAEncoder : IEncoder
    {
        public WMAEncoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;

            supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(wma, waveFormat.SampleRate, waveFormat.Channels);
            // Reported rates are cut to whole hundreds before matching, so 128040 becomes 128000,
            // and duplicates are merged.
            var bps = supportedBitRates
                .Select(i => (i / 100) * 100)
                .Distinct()
                .ToArray();

            SupportedBitRates = bps
                .Where(b => bitrates.Contains(b))
                .Cast<BitRate>()
                .ToArray();
        }

        public BitRate[] SupportedBitRates { get; }
        readonly WaveFormat waveFormat;
        readonly Int32[] supportedBitRates;
        readonly Guid wma = AudioSubtypes.MFAudioFormat_WMAudioV8;

        readonly Int32[] bitrates = Enum.GetValues(typeof(BitRate))
            .OfType<BitRate>()
            .Select(b => b.GetValue())
            .ToArray();

        public void Save(IWaveProvider wave, String path, EncodeSetting setting)
        {
            var bps = setting.Bitrate.GetValue();

            // The raw rates are used here, so the chosen rate can differ slightly from the BitRate
            // value, such as 128040 for BR128.
            var d = supportedBitRates.Min(c => Math.Abs(c - bps));
            bps = supportedBitRates.First(c => Math.Abs(c - bps) == d);

            using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(wma, waveFormat, bps)))
            {
                using (var resampler = new MediaFoundationResampler(wave, waveFormat)
                {
                    ResamplerQuality = 60,
                })
                {
                    encoder.Encode(path, resampler);
                }
            }
        }
    }
}
