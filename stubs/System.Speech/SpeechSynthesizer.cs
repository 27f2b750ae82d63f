// Stand-in for Windows speech voices: System.Speech.Synthesis (SpeechSynthesizer, InstalledVoice,
// VoiceInfo) over the SAPI voices of a Windows machine, handing speech on to Debian's espeak-ng,
// which runs as a process. The installed voices are espeak-ng's voices (`espeak-ng --voices`, vendor
// "eSpeak NG") and the voices of System.Speech.Standin.voices beside this assembly, each spoken by
// an espeak-ng voice under the vendor and culture given there (Cydevex.Voices.Nuance.GUI looks for vendor "Nuance").
// Rate (-10..10) and Volume (0..100) become espeak-ng's words per minute and amplitude. Speech goes
// to espeak-ng's own audio output (silent where there is no sound card), to a wave file or to a
// wave stream. The Nuance voices' control sequences in the text, <ESC>\toi=lhp\ (L&H+ phonetic
// input), <ESC>\toi=pyt\ (pinyin) and <ESC>\toi=orth\ (back to text), are kept: the L&H+ part is
// spoken as espeak-ng phoneme input [[...]], pinyin as text.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : IDisposable
    {
        private static readonly Lazy<List<EspeakVoice>> voices = new Lazy<List<EspeakVoice>>(LoadVoices);

        private EspeakVoice voice;
        private string waveFile;
        private Stream waveStream;
        private int rate;
        private int volume = 100;

        public SpeechSynthesizer()
        {
            voice = voices.Value.FirstOrDefault();
        }

        /// <summary>-10 (a third of the normal speed) to 10 (three times).</summary>
        public int Rate
        {
            get { return rate; }
            set
            {
                if (value < -10 || value > 10) { throw new ArgumentOutOfRangeException(nameof(value)); }
                rate = value;
            }
        }

        /// <summary>0 to 100.</summary>
        public int Volume
        {
            get { return volume; }
            set
            {
                if (value < 0 || value > 100) { throw new ArgumentOutOfRangeException(nameof(value)); }
                volume = value;
            }
        }

        public ReadOnlyCollection<InstalledVoice> GetInstalledVoices()
        {
            return voices.Value.Select(v => new InstalledVoice(v.Info)).ToList().AsReadOnly();
        }

        public void SelectVoice(string name)
        {
            voice = voices.Value.FirstOrDefault(v => v.Info.Name == name)
                ?? throw new ArgumentException("Cannot set voice. No matching voice is installed or the voice was disabled.", nameof(name));
        }

        public void SetOutputToDefaultAudioDevice()
        {
            waveFile = null;
            waveStream = null;
        }

        public void SetOutputToWaveFile(string path)
        {
            waveFile = path;
            waveStream = null;
        }

        public void SetOutputToWaveStream(Stream audioDestination)
        {
            waveStream = audioDestination;
            waveFile = null;
        }

        public void Speak(string textToSpeak)
        {
            if (voice == null) { throw new InvalidOperationException("No voice is installed."); }
            var wpm = (int)Math.Round(175 * Math.Pow(3, rate / 10.0));
            var args = $"--stdin -v {voice.Espeak} -s {wpm} -a {volume}";
            if (waveFile != null) { args += $" -w \"{waveFile}\""; }
            else if (waveStream != null) { args += " --stdout"; }

            var psi = new ProcessStartInfo("espeak-ng", args)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var p = Process.Start(psi))
            {
                // stderr (ALSA's complaints where there is no sound card) is read off and dropped.
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                var input = Encoding.UTF8.GetBytes(ToEspeak(textToSpeak));
                p.StandardInput.BaseStream.Write(input, 0, input.Length);
                p.StandardInput.Close();
                var ms = new MemoryStream();
                p.StandardOutput.BaseStream.CopyTo(ms);
                p.WaitForExit();
                if (p.ExitCode != 0) { throw new InvalidOperationException($"espeak-ng failed ({p.ExitCode})."); }
                if (waveStream != null)
                {
                    var wav = ms.ToArray();
                    // espeak-ng streams with open-ended sizes in the header; they are set to the data here.
                    if (wav.Length >= 44)
                    {
                        BitConverter.GetBytes(wav.Length - 8).CopyTo(wav, 4);
                        BitConverter.GetBytes(wav.Length - 44).CopyTo(wav, 40);
                    }
                    waveStream.Write(wav, 0, wav.Length);
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Text outside control sequences is spoken as it is; L&amp;H+ input goes in as phoneme input,
        /// with the symbols espeak-ng writes otherwise (stress, length, syllables, gemination).
        /// </summary>
        internal static string ToEspeak(string text)
        {
            var sb = new StringBuilder();
            var mode = "orth";
            var parts = Regex.Split(text, @"\x1B\\(\w+=\w+)\\");
            for (var i = 0; i < parts.Length; i++)
            {
                if (i % 2 == 1)
                {
                    if (parts[i].StartsWith("toi=")) { mode = parts[i].Substring(4); }
                    continue;
                }
                if (mode == "lhp") { sb.Append("[[").Append(LhpToEspeak(parts[i])).Append("]]"); }
                else { sb.Append(parts[i]); }
            }
            return sb.ToString();
        }

        private static readonly (string lhp, string espeak)[] lhpSymbols =
        {
            ("'1", "'"), ("'2", ","), ("3`", "3:"), ("@`", "3"), ("{", "a"), ("M", "u"), ("4", "r"), (".", ""), ("#", " "),
        };

        private static string LhpToEspeak(string lhp)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < lhp.Length;)
            {
                var m = lhpSymbols.FirstOrDefault(s => string.CompareOrdinal(lhp, i, s.lhp, 0, s.lhp.Length) == 0);
                if (m.lhp != null) { sb.Append(m.espeak); i += m.lhp.Length; continue; }
                if (lhp[i] == 'Q')
                {
                    // The geminate takes the next consonant: Q.ta is said tta.
                    var next = lhp.Skip(i + 1).FirstOrDefault(c => c != '.' && c != '\'' && !char.IsDigit(c));
                    if (next != default(char) && "aiueoM".IndexOf(next) < 0) { sb.Append(next); }
                    i++;
                    continue;
                }
                sb.Append(lhp[i]);
                i++;
            }
            return sb.ToString();
        }

        private static List<EspeakVoice> LoadVoices()
        {
            var list = new List<EspeakVoice>();
            // CodeBase: where the assembly was loaded from, also when a test runner shadow-copies it.
            var dir = Path.GetDirectoryName(new Uri(typeof(SpeechSynthesizer).Assembly.CodeBase).LocalPath);
            var conf = Path.Combine(dir, "System.Speech.Standin.voices");
            if (File.Exists(conf))
            {
                foreach (var line in File.ReadAllLines(conf, Encoding.UTF8))
                {
                    var f = line.Split('\t');
                    if (line.StartsWith("#") || f.Length < 4) { continue; }
                    list.Add(new EspeakVoice(f[1], new VoiceInfo(f[0], GetCulture(f[2]), f[3])));
                }
            }
            // Pty Language Age/Gender VoiceName File [Other Languages]
            var psi = new ProcessStartInfo("espeak-ng", "--voices")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            using (var p = Process.Start(psi))
            {
                var lines = p.StandardOutput.ReadToEnd().Split('\n').Skip(1);
                p.WaitForExit();
                foreach (var f in lines.Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where(f => f.Length >= 5))
                {
                    list.Add(new EspeakVoice(f[4], new VoiceInfo("eSpeak " + f[3].Replace('_', ' '), GetCulture(f[1]), "eSpeak NG")));
                }
            }
            return list;
        }

        private static CultureInfo GetCulture(string name)
        {
            try
            {
                return CultureInfo.GetCultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        private class EspeakVoice
        {
            public EspeakVoice(string espeak, VoiceInfo info)
            {
                Espeak = espeak;
                Info = info;
            }

            public string Espeak { get; }
            public VoiceInfo Info { get; }
        }
    }

    public class InstalledVoice
    {
        internal InstalledVoice(VoiceInfo info)
        {
            VoiceInfo = info;
        }

        public VoiceInfo VoiceInfo { get; }
    }

    public class VoiceInfo
    {
        internal VoiceInfo(string name, CultureInfo culture, string vendor)
        {
            Name = name;
            Culture = culture;
            AdditionalInfo = new Dictionary<string, string> { { "Vendor", vendor } };
        }

        public string Name { get; }
        public CultureInfo Culture { get; }

        /// <summary>The voice's attributes; here "Vendor".</summary>
        public IDictionary<string, string> AdditionalInfo { get; }
    }
}
