/*
 * Declares two service contracts: one supplies a symbol dialog factory and voice control, the
 * other a symbol dictionary manager and voice control.
 */
using System.Windows;
using System.Windows.Threading;

using GalaSoft.MvvmLight;
using Cydevex.Voices.Hitachi.Expert;
using Microsoft.Win32;

namespace Cydevex.Voices.Hitachi.GUI.Model
{
    public interface IManagerDataService
    {
        SymbolDialogFactory GetDialogFactory();
        HitVoiceControl GetHitVoice();
    }

    public interface IEditDataService
    {
        SymDictionaryManager GetSymManager();
        HitVoiceControl GetHitVoice();
    }
}
