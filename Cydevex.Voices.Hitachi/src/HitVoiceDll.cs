/*
 * Holds one loaded native voice library. The constructor hands the path to InitWin32 and then to
 * InitHitVoiceFunctions. The library's entry points are exposed as delegate-typed properties that
 * callers such as HitVoiceWrapper invoke directly. Disposal passes the stored module handle to
 * NativeMethods.FreeLibrary once and zeroes it. The finalizer does the same if Dispose was never
 * called.
 */
using System;

namespace Cydevex.Voices.Hitachi
{
    public partial class HitVoiceDll : IDisposable
    {
        /// <summary>
        /// InitWin32 runs before InitHitVoiceFunctions. Anything either throws escapes the
        /// constructor, and no return value is looked at here.
        /// </summary>
        public HitVoiceDll(string dllPath)
        {
            this.InitWin32(dllPath);
            this.InitHitVoiceFunctions();
        }

        /// <summary>
        /// Module handle that Dispose(bool) hands to NativeMethods.FreeLibrary and then resets to
        /// IntPtr.Zero.
        /// </summary>
        private IntPtr hModule;

        #region Function Proeprties
        /// <summary>
        /// Each property's type is a delegate type of the same name. The private setter means only
        /// members of this partial class can assign them, and callers receive the delegate itself
        /// and invoke it with the native arguments.
        /// </summary>
        public HVCheckSym HVCheckSym { get; private set; }
        public HVDicClose HVDicClose { get; private set; }
        public HVDicDelWord HVDicDelWord { get; private set; }
        public HVDicGetCount HVDicGetCount { get; private set; }
        public HVDicListWord HVDicListWord { get; private set; }

        public HVDicListWordEx HVDicListWordEx { get; private set; }
        public HVDicOpen HVDicOpen { get; private set; }
        public HVDicRegWord HVDicRegWord { get; private set; }
        public HVDicRegWordEx HVDicRegWordEx { get; private set; }
        public HVGetEffect HVGetEffect { get; private set; }
        public HVGetEmotion HVGetEmotion { get; private set; }
        public HVGetEndPause HVGetEndPause { get; private set; }
        public HVGetFilter HVGetFilter { get; private set; }
        public HVGetFormat HVGetFormat { get; private set; }
        public HVGetIntonation HVGetIntonation { get; private set; }
        public HVGetKind HVGetKind { get; private set; }
        public HVGetNasal HVGetNasal { get; private set; }
        public HVGetPitch HVGetPitch { get; private set; }
        public HVGetReadAlpha HVGetReadAlpha { get; private set; }
        public HVGetReadSign HVGetReadSign { get; private set; }

        public HVGetSpeed HVGetSpeed { get; private set; }
        public HVGetUnvoice HVGetUnvoice { get; private set; }
        public HVGetVolume HVGetVolume { get; private set; }
        public HVInitLib HVInitLib { get; private set; }
        public HVMakeSym HVMakeSym { get; private set; }
        public HVSetEffect HVSetEffect { get; private set; }
        public HVSetEmotion HVSetEmotion { get; private set; }
        public HVSetEndPause HVSetEndPause { get; private set; }
        public HVSetFilter HVSetFilter { get; private set; }
        public HVSetFormat HVSetFormat { get; private set; }
        public HVSetIntonation HVSetIntonation { get; private set; }
        public HVSetKind HVSetKind { get; private set; }

        public HVSetNasal HVSetNasal { get; private set; }
        public HVSetPitch HVSetPitch { get; private set; }
        public HVSetReadAlpha HVSetReadAlpha { get; private set; }
        public HVSetReadSign HVSetReadSign { get; private set; }
        public HVSetSpeed HVSetSpeed { get; private set; }
        public HVSetUnvoice HVSetUnvoice { get; private set; }
        public HVSetVolume HVSetVolume { get; private set; }
        public HVGetDelimiter HVGetDelimiter { get; private set; }
        public HVSetDelimiter HVSetDelimiter { get; private set; }
        public HVSymPreset HVSymPreset { get; private set; }
        public HVTalk HVTalk { get; private set; }
        public HVTalkSym HVTalkSym { get; private set; }
        public HVTermLib HVTermLib { get; private set; }
        public HVTextPreset HVTextPreset { get; private set; }
        public HVUpdateUserDic HVUpdateUserDic { get; private set; }
        public HVVersion HVVersion { get; private set; }

        public HVWaveOut HVWaveOut { get; private set; }
        public HVWorkBufSize HVWorkBufSize { get; private set; }
        #endregion

        #region IDisposable Support
        // 重複する呼び出しを検出するには

        private bool disposedValue = false;

        #region IDisposable メンバ

        /// <summary>
        /// Runs the shared cleanup with disposing true, then stops the finalizer from running, so
        /// ~HitVoiceDll never repeats the release.
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // このコードは、破棄可能パターンを正しく実装できるように追加されました。
        protected virtual void Dispose(bool disposing)
        {
            // disposing is not consulted: the module handle is unmanaged, so it is released the
            // same way from Dispose and from the finalizer. The flag turns a second call into a
            // no-op, so FreeLibrary sees the handle at most once.
            if (!disposedValue)
            {
                NativeMethods.FreeLibrary(this.hModule);
                this.hModule = IntPtr.Zero;

                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization. It
        /// releases the module through the same path.
        /// </summary>
        ~HitVoiceDll()
        {
            // このコードを変更しないでください。クリーンアップ コードを Dispose(bool disposing) に記述します。
            Dispose(false);
        }

        #endregion
        #endregion
    }
}
