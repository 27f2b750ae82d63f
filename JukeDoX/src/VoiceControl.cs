using System;
using System.IO;
using Cydevex.JukeDoX.Reading;
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.MS;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Nuance.UserDictionary;
using NAudio.Wave;

namespace Cydevex.Voices
{
    /// <summary>
    /// The three voice engines side by side: Hitachi (日本語), the Windows voices (外国語) and the
    /// Nuance voices, and the one path from a piece of text to its wave data.
    /// </summary>
    public class VoiceControl
    {
        public VoiceControl(HitVoiceControl hitachi, VoiceSetting setting, NuanceSetting nuanceSetting)
        {
            Hitachi = hitachi;
            MS = new MSVoiceControl(setting);
            Nuance = new NuanceSAPIVoices(nuanceSetting);
        }

        public HitVoiceControl Hitachi { get; }

        public MSVoiceControl MS { get; }

        public NuanceSAPIVoices Nuance { get; }

        /// <summary>
        /// The piece read by its engine with the setting after its tags: a whole .wav, or null
        /// when the engine gives nothing.
        /// </summary>
        public byte[] GetWave(ReadingInfo piece)
        {
            if (piece.Engine == VoiceEngine.MS)
            {
                return MS.GetTextWave(piece.TextToRead, piece.EndSetting);
            }
            Hitachi.ApplySetting(piece.EndSetting);
            var r = piece.HitachiSymFlag ? Hitachi.GetSymWave(piece.TextToRead) : Hitachi.GetTextWave(piece.TextToRead);
            if (r.HasError)
            {
                return null;
            }
            var fast = piece.EndSetting.HitachiFast;
            return fast > 0 && fast != 1.0 ? ChangeTempo(r.Buffer, fast) : r.Buffer;
        }

        /// <summary>
        /// The Hitachi fast mode (倍速): the wave played fast times as fast at the same pitch, by
        /// overlap-adding 40 ms Hann windows taken every fast x 20 ms and laid every 20 ms.
        /// </summary>
        private static byte[] ChangeTempo(byte[] wav, double fast)
        {
            using (var reader = new WaveFileReader(new MemoryStream(wav)))
            {
                var f = reader.WaveFormat;
                var data = new byte[reader.Length];
                var length = reader.Read(data, 0, data.Length);
                int ch = f.Channels, frames = length / f.BlockAlign, win = f.SampleRate / 25, hop = win / 2;
                var outFrames = (int)(frames / fast);
                var sum = new double[(outFrames + win) * ch];
                var weight = new double[outFrames + win];
                for (var o = 0; o < outFrames; o += hop)
                {
                    var from = (int)(o * fast);
                    for (var i = 0; i < win && from + i < frames; i++)
                    {
                        var w = 0.5 - 0.5 * Math.Cos(2 * Math.PI * i / win);
                        weight[o + i] += w;
                        for (var c = 0; c < ch; c++)
                        {
                            sum[(o + i) * ch + c] += w * BitConverter.ToInt16(data, ((from + i) * ch + c) * 2);
                        }
                    }
                }
                var output = new MemoryStream();
                using (var writer = new WaveFileWriter(output, f))
                {
                    for (var k = 0; k < outFrames * ch; k++)
                    {
                        var v = sum[k] / Math.Max(weight[k / ch], 0.1);
                        writer.WriteSample((float)Math.Max(-1, Math.Min(1, v / 32768)));
                    }
                }
                return output.ToArray();
            }
        }
    }
}
