/*
 * Declares one managed delegate type per native engine export, so a function pointer taken from
 * the loaded library can be called like a method. Each attribute fixes the standard-call
 * convention, in which the export itself removes the arguments from the stack. A delegate whose
 * arguments differ in count or size from the export's can therefore corrupt the stack. Inputs go
 * in as strings or ints by value. Outputs come back through ref parameters, StringBuilder buffers
 * or a raw wave buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cydevex.Voices.Hitachi
{
    // Delegate types for the engine exports that HitVoiceDll binds by name. Every export returns
    // an int result code (0 = OK). Strings go as wide (UTF-16) characters, so a StringBuilder
    // buffer holds as many characters as its capacity (HitVoiceWrapper sizes them in characters),
    // and Shift_JIS codes only appear where a caller passes one as an int (HVGetReadSign /
    // HVSetReadSign).

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVWorkBufSize(string dataPath, int mode, int dicSize, ref int workSize);

    /// <summary>
    /// The IntPtr is passed as a bare address with no copying or pinning, so the memory behind it
    /// must stay allocated for as long as the library may use it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVInitLib(IntPtr workBuffer);

    /// <summary>
    /// Takes no arguments; the result code is its only output.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVTermLib();

    /// <summary>
    /// String parameters are marshaled in only. The export receives a null-terminated UTF-16 copy,
    /// and any change it makes is not seen by the caller.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVTalk(int mode, string text);

    /// <summary>
    /// HitVoiceControl.TestPlaySym calls this shape with mode 0 and a symbol string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVTalkSym(int mode, string sym);

    /// <summary>
    /// The buffer size is passed as a separate argument. After the call the marshaler copies text
    /// back into the StringBuilder only up to the first null character.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVMakeSym(int mode, string text, StringBuilder sym, int symSize);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVCheckSym(int mode, string sym);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVTextPreset(int mode, string text);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSymPreset(int mode, string sym);

    /// <summary>
    /// The wave buffer is a raw address owned by the caller, with its size given in waveBufSize.
    /// waveSize and endFlag are written back through their ref parameters.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVWaveOut(int mode, IntPtr wave, int waveBufSize, ref int waveSize, ref int endFlag);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicOpen(string dicPath);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicClose(int update);

    /// <summary>
    /// A ref int passes the address of a managed int, so a value the export stores there is visible
    /// after the call returns. The same holds for every ref parameter in this file.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicGetCount(ref int count);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicDelWord(string word);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicRegWord(string word, string reading, int accMae, int accAto);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicListWord(int recNo, StringBuilder word, StringBuilder reading, ref int accMae, ref int accAto);

    /// <summary>
    /// ref WordOption passes the struct's address, so its field layout must match what the export
    /// reads and writes, here and in HVDicRegWordEx.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicListWordEx(int recNo, StringBuilder word, StringBuilder reading, ref int hinshi, ref WordOption option);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVDicRegWordEx(string word, string reading, int hinshi, ref WordOption option);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVUpdateUserDic();

    /// <summary>
    /// From here to HVSetReadAlpha, each getter writes its value through one ref int and each
    /// setter takes the new value by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetFormat(ref int format);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetFormat(int format);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetKind(ref int kind);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetKind(int kind);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetSpeed(ref int speed);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetSpeed(int speed);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetVolume(ref int volume);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetVolume(int volume);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetIntonation(ref int intonation);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetIntonation(int intonation);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetPitch(ref int pitch);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetPitch(int pitch);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetFilter(ref int filter);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetFilter(int filter);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetEffect(ref int effect);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetEffect(int effect);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetEmotion(ref int emotion);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetEmotion(int emotion);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetEndPause(ref int endPause);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetEndPause(int endPause);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetUnvoice(ref int unvoice);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetUnvoice(int unvoice);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetNasal(ref int nasal);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetNasal(int nasal);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetReadAlpha(ref int readAlpha);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetReadAlpha(int readAlpha);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetReadSign(int sjisCode, ref int type);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetReadSign(int sjisCode, int type);

    /// <summary>
    /// The same get/set shape, with an index as an extra first argument.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVGetDelimiter(int index, ref int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVSetDelimiter(int index, int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate int HVVersion(ref int version);
}
