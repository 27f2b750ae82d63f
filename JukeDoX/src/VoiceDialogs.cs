using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Cydevex.JukeDoX.Controls;
using Cydevex.Voices;
using Cydevex.Voices.GUI;
using Cydevex.Voices.Hitachi.GUI;
using Cydevex.Voices.Hitachi.GUI.Model;
using Cydevex.Voices.Nuance.GUI.View;
using Cydevex.Voices.Nuance.UserDictionary;
using Serilog;
using SymbolLocator = Cydevex.Voices.Hitachi.GUI.ViewModel.ViewModelLocator;
using NuanceLocator = Cydevex.Voices.Nuance.GUI.ViewModel.ViewModelLocator;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The voice dialogs that the settings tab and the document view ask for: the dictionary
    /// editor (Cydevex.Voices.GUI) on the Hitachi or the Windows-voice dictionary, the sign-reading dialog (Cydevex.Voices.GUI),
    /// the phonetic-symbol dictionary (Cydevex.Voices.Hitachi.GUI) and the Nuance dictionaries (Cydevex.Voices.Nuance.GUI). The last two are WPF
    /// windows; where WPF is missing (Mono) they cannot open, and a message says so.
    /// </summary>
    internal class VoiceDialogs
    {
        private const string nuanceFilter = "辞書ファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
        private readonly IDictionaryEditDialogFactory dictionaryDialogs = new DictionaryEditDialogFactory();
        private readonly JukeDoXLogic logic;
        private readonly IWin32Window owner;

        public VoiceDialogs(JukeDoXLogic logic, IWin32Window owner)
        {
            this.logic = logic;
            this.owner = owner;
        }

        public void Join(SettingPanel settings, DocumentViewPanel view)
        {
            var voices = logic.Voices;
            settings.HitachiDictDialogOpen += (s, e) => dictionaryDialogs.OpenEdit(voices.Hitachi.Dictionary);
            settings.SAPIDictDialogOpen += (s, e) => dictionaryDialogs.OpenEdit(voices.MS.Dictionary);
            settings.HitachiSignDialogOpen += (s, e) =>
            {
                using (var d = new HitachiSignDialog(voices.Hitachi))
                    d.ShowDialog(owner);
            };
            settings.HitachiSymDialogOpen += (s, e) => OpenWpf(OpenSymbolManager);
            settings.OpenNuanceDic += (s, e) => OpenWpf(OpenNuanceManager);
            view.RegisterDictionary += View_RegisterDictionary;
        }

        /// <summary>
        /// The selected word, in the dictionary of the engine that reads it (by the tags before it,
        /// else the default engine).
        /// </summary>
        private void View_RegisterDictionary(object sender, TextSelectionEventArgs e)
        {
            var s = e.TextSelection;
            var word = s.Text.Text.Substring(s.Start, s.Length).Trim();
            if (word.Length == 0)
                return;
            var engine = logic.Reader.GetPieces(s).FirstOrDefault()?.Info.Engine ?? logic.Setting.VoiceSetting.DefaultEngine;
            if (engine == VoiceEngine.MS)
                dictionaryDialogs.OpenEdit(logic.Voices.MS.Dictionary, word);
            else
                dictionaryDialogs.OpenEdit(logic.Voices.Hitachi.Dictionary, word);
        }

        /// <summary>
        /// Where WPF is missing, the window's method fails as it is compiled, before it runs.
        /// </summary>
        private static void OpenWpf(Action open)
        {
            try
            {
                open();
            }
            catch (Exception x)
            {
                Log.Logger.Here().Error(x, "WPF window not opened.");
                MessageBoxWrapper.ShowError("この画面は WPF の画面のため、WPF のないこの環境では開けません。\n" + x.Message, MessageResource.Error);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenSymbolManager()
        {
            var hitachi = logic.Voices.Hitachi;
            SymbolLocator.Init(hitachi.SymDict, hitachi, new SymbolDialogFactory());
            new PhoneticSymbolManager { DataContext = new SymbolLocator().Manager }.ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenNuanceManager()
        {
            var imp = new DictionaryFileImporter(() =>
            {
                using (var d = new OpenFileDialog { Filter = nuanceFilter })
                    return d.ShowDialog(owner) == DialogResult.OK ? d.FileName : null;
            });
            var exp = new DictionaryFileExporter(dic =>
            {
                using (var d = new SaveFileDialog { Filter = nuanceFilter, FileName = dic.LanguageCode.Code + ".txt" })
                    return d.ShowDialog(owner) == DialogResult.OK ? d.FileName : null;
            });
            NuanceLocator.Init(logic.Voices.Hitachi, logic.Setting.NuanceSetting, imp, exp);
            new NuanceDictionaryView().ShowDialog();
        }
    }
}
