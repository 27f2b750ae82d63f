using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Cydevex.Activation;
using Cydevex.Audio;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Recording;
using Cydevex.Voices;
using Cydevex.Voices.Nuance.UserDictionary;
using Serilog;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// Every setting of the program, one object per area, each the one instance that the pages
    /// bind to. Built with the defaults, then with what SaveAll wrote at the last run laid over
    /// them (Settings.xml in the user folder). Each area is saved as its public read-write
    /// properties whose type converts to and from a string; the others keep their defaults.
    /// </summary>
    public class SettingManager
    {
        /// <summary>
        /// Where the engine stand-ins and their data lie: the program's own folder, not a choice
        /// of the user, so they are not saved.
        /// </summary>
        private static readonly string[] notSaved =
        {
            nameof(VoiceSetting.HitachiV3DataPath), nameof(VoiceSetting.HitachiV4DataPath),
            nameof(VoiceSetting.HitachiV3DllPath), nameof(VoiceSetting.HitachiV4DllPath),
        };

        public SettingManager()
        {
            ActivateConfig = new ActivateConfig();
            VoiceSetting = new VoiceSetting();
            EncoderSetting = new EncodeSetting();
            RecordSetting = new RecordingSetting();
            ReaderSetting = new ReaderSetting();
            ReadingSetting = new ReadingSetting();
            ViewSetting = NewViewSetting();
            NuanceSetting = new NuanceSetting();
            Load();
        }

        public static string SettingPath { get; } = Path.Combine(Folders.GetUserLocalJukeDoXFolder(), "Settings.xml");

        public IActivationConfig ActivateConfig { get; }

        public VoiceSetting VoiceSetting { get; }

        public EncodeSetting EncoderSetting { get; }

        public RecordingSetting RecordSetting { get; }

        public ReaderSetting ReaderSetting { get; }

        public ReadingSetting ReadingSetting { get; }

        public ViewSetting ViewSetting { get; }

        /// <summary>
        /// The Nuance voices' dictionary folders, voice, rate and volume (Cydevex.Voices.Nuance.GUI).
        /// </summary>
        public NuanceSetting NuanceSetting { get; }

        private IEnumerable<object> Areas
        {
            get { return new object[] { VoiceSetting, EncoderSetting, RecordSetting, ReaderSetting, ReadingSetting, ViewSetting, NuanceSetting }; }
        }

        #region Page resets: each page's values back to the defaults, in the objects the pages are bound to

        public void ResetHitachSetting()
        {
            Reset(VoiceSetting, new VoiceSetting(), nameof(VoiceSetting.HitachiKind), nameof(VoiceSetting.HitachiSpeed),
                nameof(VoiceSetting.HitachiPitch), nameof(VoiceSetting.HitachiIntonation), nameof(VoiceSetting.HitachiVolume), nameof(VoiceSetting.HitachiFast));
        }

        /// <summary>
        /// The Windows voice goes back to the default voice, the first installed one.
        /// </summary>
        public void ResetSAPISetting(VoiceControl vc)
        {
            Reset(VoiceSetting, new VoiceSetting(), nameof(VoiceSetting.MSRate), nameof(VoiceSetting.MSVolume));
            VoiceSetting.MSVoice = vc.MS.GetVoices().FirstOrDefault()?.Name;
        }

        public void ResetLoadSetting()
        {
            Reset(ReaderSetting, new ReaderSetting());
        }

        public void ResetSaveSetting()
        {
            Reset(EncoderSetting, new EncodeSetting(), nameof(EncodeSetting.Codec), nameof(EncodeSetting.Bitrate));
            Reset(RecordSetting, new RecordingSetting());
        }

        public void ResetReadingSetting()
        {
            Reset(ReadingSetting, new ReadingSetting());
        }

        public void ResetViewSetting()
        {
            Reset(ViewSetting, NewViewSetting());
        }

        private static ViewSetting NewViewSetting()
        {
            return new ViewSetting { ZoomRatio = 1 };
        }

        /// <summary>
        /// The named properties of area (all that can be set, when none is named) take their
        /// values in defaults.
        /// </summary>
        private static void Reset(object area, object defaults, params string[] names)
        {
            foreach (var p in area.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                .Where(p => names.Length == 0 || names.Contains(p.Name)))
            {
                p.SetValue(area, p.GetValue(defaults));
            }
        }

        #endregion

        public void SaveAll()
        {
            var root = new XElement("Settings",
                Areas.Select(a => new XElement(a.GetType().Name,
                    Saved(a).Select(p => new { p.Name, Value = p.GetValue(a) })
                        .Where(x => x.Value != null)
                        .Select(x => new XElement(x.Name, Converter(a, x.Name).ConvertToInvariantString(x.Value))))));
            Directory.CreateDirectory(Path.GetDirectoryName(SettingPath));
            root.Save(SettingPath);
            Log.Logger.Here().Information("Settings saved to {Path}.", SettingPath);
        }

        private void Load()
        {
            if (!File.Exists(SettingPath))
                return;
            XElement root;
            try
            {
                root = XElement.Load(SettingPath);
            }
            catch (Exception e)
            {
                Log.Logger.Here().Warning(e, "Settings {Path} unreadable; the defaults stay.", SettingPath);
                return;
            }
            foreach (var a in Areas)
            {
                var section = root.Element(a.GetType().Name);
                if (section == null)
                    continue;
                foreach (var p in Saved(a))
                {
                    var e = section.Element(p.Name);
                    if (e == null)
                        continue;
                    try
                    {
                        p.SetValue(a, Converter(a, p.Name).ConvertFromInvariantString(e.Value));
                    }
                    catch (Exception x)
                    {
                        // One bad value keeps its default; the rest still load.
                        Log.Logger.Here().Warning(x, "Setting {Area}.{Name} = {Value} not loaded.", a.GetType().Name, p.Name, e.Value);
                    }
                }
            }
        }

        private static IEnumerable<PropertyInfo> Saved(object area)
        {
            return area.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                .Where(p => !notSaved.Contains(p.Name))
                .Where(p =>
                {
                    var c = Converter(area, p.Name);
                    return c.CanConvertFrom(typeof(string)) && c.CanConvertTo(typeof(string));
                });
        }

        private static TypeConverter Converter(object area, string name)
        {
            return TypeDescriptor.GetProperties(area)[name].Converter;
        }
    }
}
