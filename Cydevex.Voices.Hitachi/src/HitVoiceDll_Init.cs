/*
 * Loads a native speech library from a file path and binds each of its exports to a typed delegate
 * property that the rest of the wrapper calls. InitWin32 stores the module handle in hModule.
 * InitHitVoiceFunctions then resolves every export name against that handle through
 * GetHitVoiceFuncton. The handle must be set before any name is resolved. Every delegate points
 * into that loaded module, so it is only callable while the module stays loaded.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.Voices.Hitachi
{
    public partial class HitVoiceDll
    {
        /// <summary>
        /// T must be a delegate type whose signature matches the native export. If the export is
        /// not found, ArgumentException is thrown with no message.
        /// </summary>
        private T GetHitVoiceFuncton<T>(string functionName)
        {
            // The lookup is by exact name in the module that InitWin32 loaded, so InitWin32 must
            // have succeeded before this runs.
            IntPtr lpProcAddress = NativeMethods.GetProcAddress(this.hModule, functionName);
            // A zero address means the loaded module has no export with this name.
            if (lpProcAddress == IntPtr.Zero)
            {
                throw new ArgumentException();
            }

            // The delegate wraps a raw address inside hModule. It stays valid only while the
            // module is loaded.
            return Marshal.GetDelegateForFunctionPointer<T>(lpProcAddress);
        }

        /// <summary>
        /// Every export is required. The first name that cannot be resolved aborts construction,
        /// and any properties not yet assigned stay null.
        /// </summary>
        private void InitHitVoiceFunctions()
        {
            // Names must match the library's export names exactly, because GetProcAddress looks
            // them up by string.
            this.HVWorkBufSize = this.GetHitVoiceFuncton<HVWorkBufSize>("HVWorkBufSize");
            // HitVoiceWrapper calls HVWorkBufSize first to learn the work size, then passes a
            // CoTaskMem buffer of that size to HVInitLib.
            this.HVInitLib = this.GetHitVoiceFuncton<HVInitLib>("HVInitLib");
            // HitVoiceWrapper.Dispose calls HVTermLib before it frees the work buffer that
            // HVInitLib received.
            this.HVTermLib = this.GetHitVoiceFuncton<HVTermLib>("HVTermLib");
            // The preset calls feed the text or symbol string, and HVWaveOut is then called
            // repeatedly for one audio chunk at a time.
            this.HVTalk = this.GetHitVoiceFuncton<HVTalk>("HVTalk");
            this.HVTalkSym = this.GetHitVoiceFuncton<HVTalkSym>("HVTalkSym");
            this.HVMakeSym = this.GetHitVoiceFuncton<HVMakeSym>("HVMakeSym");
            this.HVCheckSym = this.GetHitVoiceFuncton<HVCheckSym>("HVCheckSym");
            this.HVTextPreset = this.GetHitVoiceFuncton<HVTextPreset>("HVTextPreset");
            this.HVSymPreset = this.GetHitVoiceFuncton<HVSymPreset>("HVSymPreset");
            // HitVoiceWrapper passes a pinned 8388608-byte array with that same length, and reads
            // back the valid byte count and an end flag of 1 on the last chunk.
            this.HVWaveOut = this.GetHitVoiceFuncton<HVWaveOut>("HVWaveOut");
            // HitVoiceWrapper opens the user dictionary from the same folder it gave HVWorkBufSize
            // as engine data.
            this.HVDicOpen = this.GetHitVoiceFuncton<HVDicOpen>("HVDicOpen");
            this.HVDicClose = this.GetHitVoiceFuncton<HVDicClose>("HVDicClose");
            this.HVDicGetCount = this.GetHitVoiceFuncton<HVDicGetCount>("HVDicGetCount");
            this.HVDicDelWord = this.GetHitVoiceFuncton<HVDicDelWord>("HVDicDelWord");
            this.HVDicRegWord = this.GetHitVoiceFuncton<HVDicRegWord>("HVDicRegWord");
            this.HVDicListWord = this.GetHitVoiceFuncton<HVDicListWord>("HVDicListWord");
            this.HVDicListWordEx = this.GetHitVoiceFuncton<HVDicListWordEx>("HVDicListWordEx");
            this.HVDicRegWordEx = this.GetHitVoiceFuncton<HVDicRegWordEx>("HVDicRegWordEx");
            this.HVUpdateUserDic = this.GetHitVoiceFuncton<HVUpdateUserDic>("HVUpdateUserDic");
            this.HVGetFormat = this.GetHitVoiceFuncton<HVGetFormat>("HVGetFormat");
            // HitVoiceWrapper.SetFormat always passes 9.
            this.HVSetFormat = this.GetHitVoiceFuncton<HVSetFormat>("HVSetFormat");
            this.HVGetKind = this.GetHitVoiceFuncton<HVGetKind>("HVGetKind");
            // HitVoiceSwitcher sends public kinds 1000 and 2000 to the V4 engine as 0 and 1, and
            // every other kind to V3 unchanged.
            this.HVSetKind = this.GetHitVoiceFuncton<HVSetKind>("HVSetKind");
            this.HVGetSpeed = this.GetHitVoiceFuncton<HVGetSpeed>("HVGetSpeed");
            this.HVSetSpeed = this.GetHitVoiceFuncton<HVSetSpeed>("HVSetSpeed");
            this.HVGetVolume = this.GetHitVoiceFuncton<HVGetVolume>("HVGetVolume");
            this.HVSetVolume = this.GetHitVoiceFuncton<HVSetVolume>("HVSetVolume");
            this.HVGetIntonation = this.GetHitVoiceFuncton<HVGetIntonation>("HVGetIntonation");
            this.HVSetIntonation = this.GetHitVoiceFuncton<HVSetIntonation>("HVSetIntonation");
            this.HVGetPitch = this.GetHitVoiceFuncton<HVGetPitch>("HVGetPitch");
            this.HVSetPitch = this.GetHitVoiceFuncton<HVSetPitch>("HVSetPitch");
            this.HVGetFilter = this.GetHitVoiceFuncton<HVGetFilter>("HVGetFilter");
            this.HVSetFilter = this.GetHitVoiceFuncton<HVSetFilter>("HVSetFilter");
            this.HVGetEffect = this.GetHitVoiceFuncton<HVGetEffect>("HVGetEffect");
            this.HVSetEffect = this.GetHitVoiceFuncton<HVSetEffect>("HVSetEffect");
            this.HVGetEmotion = this.GetHitVoiceFuncton<HVGetEmotion>("HVGetEmotion");
            this.HVSetEmotion = this.GetHitVoiceFuncton<HVSetEmotion>("HVSetEmotion");
            this.HVGetEndPause = this.GetHitVoiceFuncton<HVGetEndPause>("HVGetEndPause");
            this.HVSetEndPause = this.GetHitVoiceFuncton<HVSetEndPause>("HVSetEndPause");
            this.HVGetUnvoice = this.GetHitVoiceFuncton<HVGetUnvoice>("HVGetUnvoice");
            this.HVSetUnvoice = this.GetHitVoiceFuncton<HVSetUnvoice>("HVSetUnvoice");
            this.HVGetNasal = this.GetHitVoiceFuncton<HVGetNasal>("HVGetNasal");
            this.HVSetNasal = this.GetHitVoiceFuncton<HVSetNasal>("HVSetNasal");
            // For single-character signs, the sign argument is the character's two Shift-JIS
            // bytes, written as hex and parsed back to an int; for example bytes 0x81 0x40 give
            // "8140", which is 33088.
            this.HVGetReadSign = this.GetHitVoiceFuncton<HVGetReadSign>("HVGetReadSign");
            this.HVSetReadSign = this.GetHitVoiceFuncton<HVSetReadSign>("HVSetReadSign");
            this.HVGetReadAlpha = this.GetHitVoiceFuncton<HVGetReadAlpha>("HVGetReadAlpha");
            this.HVSetReadAlpha = this.GetHitVoiceFuncton<HVSetReadAlpha>("HVSetReadAlpha");
            // The wrapper reads and writes delimiter slots 0 through 7, one call per slot.
            this.HVGetDelimiter = this.GetHitVoiceFuncton<HVGetDelimiter>("HVGetDelimiter");
            this.HVSetDelimiter = this.GetHitVoiceFuncton<HVSetDelimiter>("HVSetDelimiter");
            this.HVVersion = this.GetHitVoiceFuncton<HVVersion>("HVVersion");

        }

        /// <summary>
        /// The handle from here is used by every later export lookup in this class.
        /// </summary>
        private void InitWin32(string dllPath)
        {
            // A zero handle means the library could not be loaded, and construction fails with
            // ArgumentException.
            this.hModule = NativeMethods.LoadLibrary(dllPath);

            // A zero handle leaves no module to resolve exports from.
            if (this.hModule == IntPtr.Zero)
            {
                throw new ArgumentException();
            }
        }
    }
}
