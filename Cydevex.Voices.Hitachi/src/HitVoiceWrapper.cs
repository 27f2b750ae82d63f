/*
 * Drives one copy of the native speech engine through a HitVoiceDll created for the given path.
 * The constructor asks for a work-buffer size for the data folder, allocates that much unmanaged
 * memory and initialises the library with it. Any nonzero code throws, so a constructed instance
 * has passed both steps. Most methods pass arguments straight to one delegate and return its code,
 * converting single characters to Shift_JIS codes, bools to 1/0 and ref outputs to result objects.
 * Synthesis presets text or symbols, then collects audio chunk by chunk through WaveOut. Dispose
 * terminates the library and frees the work buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Serilog;
using Cydevex.JukeDoX;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Cydevex.Voices.Hitachi
{
    public class HitVoiceWrapper : IDisposable
    {

        private readonly string dataFolderPath;
        private readonly string dllPath;
        private readonly string userDictFolderPath;
        /// <summary>
        /// Unmanaged work memory sized by HVWorkBufSize and handed to HVInitLib. It stays allocated
        /// while the library runs and is released in Dispose after HVTermLib.
        /// </summary>
        private IntPtr buffer;

        public HitVoiceWrapper(string dllPath, string dataFolderPath)
        {
            this.dllPath = dllPath;
            this.dataFolderPath = dataFolderPath;
            // The user dictionary lives in the data folder itself; DicOpen reads this field.
            this.userDictFolderPath = dataFolderPath;

            this.DLL = new HitVoiceDll(dllPath);

            int workSize = 0;

            // Workバッファサイズ取得
            int ret = this.DLL.HVWorkBufSize(dataFolderPath, 1, 16384, ref workSize);
            // A nonzero code from the size query throws before any memory is allocated, so
            // workSize is used only after a 0 return.
            if (ret != 0)
            {
                throw new ArgumentException();
            }

            // Unlike a managed array, this memory is never moved by the GC, so the address given
            // to HVInitLib stays valid until FreeCoTaskMem.
            this.buffer = Marshal.AllocCoTaskMem(workSize);

            ret = this.DLL.HVInitLib(this.buffer);

            if (ret != 0)
            {
                throw new ArgumentException();
            }

        }


        public HitVoiceDll DLL { get; }

        /// <summary>
        /// update true maps to 1 and false to 0 for the native call.
        /// </summary>
        public int DicClose(bool update)
        {
            if (update)
            {
                return this.DLL.HVDicClose(1);
            }
            else
            {
                return this.DLL.HVDicClose(0);
            }
        }
        public int DicDelWord(string word)
        {
            return this.DLL.HVDicDelWord(word);
        }

        public HitVoiceDicGetCountResult DicGetCount()
        {
            int count = 0;

            int ret = this.DLL.HVDicGetCount(ref count);

            return new HitVoiceDicGetCountResult()
            {
                ErrorCode = ret,
                Count = count
            };
        }

        /// <summary>
        /// Word and reading come back in the two builders, capacity 20 each, and the two ints
        /// through ref. All are returned with the code without checking it, so after a failure they
        /// hold whatever the call left, starting from empty strings and 0.
        /// </summary>
        public HitVoiceDicListWordResult DicListWord(int recno)
        {
            var w = new System.Text.StringBuilder(20);
            var r = new System.Text.StringBuilder(20);

            int mae = 0;
            int ato = 0;

            int ret = this.DLL.HVDicListWord(recno, w, r, ref mae, ref ato);

            return new HitVoiceDicListWordResult()
            {
                ErrorCode = ret,
                Word = w.ToString(),
                Reading = r.ToString(),
                AccMae = mae,
                AccAto = ato
            };
        }


        /// <summary>
        /// Same flow as DicListWord, but hinshi and a WordOption are filled by ref instead of the
        /// two ints.
        /// </summary>
        public HitVoiceDicListWordExResult DicListWordEx(int recno)
        {
            var w = new System.Text.StringBuilder(20);
            var r = new System.Text.StringBuilder(20);

            int hinshi = 0;
            WordOption wo = new WordOption();

            int ret = this.DLL.HVDicListWordEx(recno, w, r, ref hinshi, ref wo);

            return new HitVoiceDicListWordExResult()
            {
                ErrorCode = ret,
                Word = w.ToString(),
                Reading = r.ToString(),
                Hinshi = hinshi,
                Option = wo
            };
        }
        public int DicOpen()
        {
            return this.DLL.HVDicOpen(this.userDictFolderPath);
        }
        public int DicRegWord(string word, string reading, int accmae, int accato)
        {
            return this.DLL.HVDicRegWord(word, reading, accmae, accato);
        }
        public int DicRegWordEx(string word, string reading, int hinshi, WordOption wo)
        {
            return this.DLL.HVDicRegWordEx(word, reading, hinshi, ref wo);
        }





        /// <summary>
        /// A sign character becomes its two-byte Shift_JIS code. Text that is not one such
        /// character becomes -1, which is still sent to the library.
        /// </summary>
        public HitVoiceGetReadSignResult GetReadSign(string kind)
        {
            int ikind = GetSJisCharCode(kind);
            return this.GetReadSign(ikind);
        }
    
        public HitVoiceGetReadSignResult GetReadSign(int kind)
        {
            int type = 0;

            int ret = this.DLL.HVGetReadSign(kind, ref type);
            return new HitVoiceGetReadSignResult
            {
                ErrorCode = ret,
                Type = type
            };
        }


        /// <summary>
        /// The list capacity is 8388608 bytes (8 MiB), the size of one WaveOut chunk, so
        /// single-chunk output fills it without regrowth. Null or empty text returns 203 without
        /// touching the library.
        /// </summary>
        public HitVoiceSynthResult GetSymWave(string text)
        {
            List<byte> buf = new List<byte>(8388608);

            if (string.IsNullOrEmpty(text))
            {
                return new HitVoiceSynthResult(203, new byte[0]);
            }

            //  SYMプリセット
            this.SymPreset(text);

            //  音声合成(1チャンク)
            HitVoiceWaveOutResult result = this.WaveOut();
            // A 203 from the first chunk is returned at once, with no retry.
            if (result.ErrorCode == 203)
            {
                return new HitVoiceSynthResult(203, new byte[0]);
            }
            // Any other code except 0 and 204 triggers one retry. The symbols are preset again
            // with read-alpha 1, read-alpha is set back to 0 before synthesising, and the chunk is
            // requested again. Read-alpha ends at 0 whatever it was before.
            if ((result.ErrorCode != 0) && (result.ErrorCode != 204))
            {
                this.SetReadAlpha(1);   //シングル/ダブル
                this.SymPreset(text);       //SYMプリセット
                this.SetReadAlpha(0);   //シングル/ダブル
                result = this.WaveOut();    //音声合成(1チャンク)
                // After the retry only 0 continues. A 204 here ends with that code and no audio,
                // unlike in GetTextWave.
                if (result.ErrorCode != 0)
                {
                    return new HitVoiceSynthResult(result.ErrorCode, new byte[0]);
                }
            }


            // Keeps WaveSize bytes of each chunk and stops at the chunk the library flags as the last
            // one or returns with code 204. Any other error on a later chunk is returned with no audio.
            while (true)
            {
                // 合成音声データ退避
                buf.AddRange(result.Buffer.Take(result.WaveSize));

                if (result.EndFlag || result.ErrorCode == 204)
                {
                    break;
                }

                //音声合成(1チャンク)
                result = this.WaveOut();
                if ((result.ErrorCode != 0) && (result.ErrorCode != 204))
                {
                    return new HitVoiceSynthResult(result.ErrorCode, new byte[0]);
                }
            }

            // Chunks were already trimmed to WaveSize, so the array holds only valid bytes, in
            // chunk order.
            var waveout = buf.ToArray();




            //  正常終了
            return new HitVoiceSynthResult(0, waveout);


        }

        /// <summary>
        /// Same flow as GetSymWave, but code 204 is accepted after the retry too.
        /// </summary>
        public HitVoiceSynthResult GetTextWave(string text)
        {
            List<byte> buf = new List<byte>(8388608);

            if (string.IsNullOrEmpty(text))
            {
                return new HitVoiceSynthResult(203, new byte[0]);
            }

            //  TEXTプリセット
            this.TextPreset(text);

            //  音声合成(1チャンク)
            HitVoiceWaveOutResult result = this.WaveOut();
            if (result.ErrorCode == 203)
            {
                return new HitVoiceSynthResult(203, new byte[0]);
            }
            if ((result.ErrorCode != 0) && (result.ErrorCode != 204))
            {
                this.SetReadAlpha(1);   //シングル/ダブル
                this.TextPreset(text);       //TEXTプリセット
                this.SetReadAlpha(0);   //シングル/ダブル
                result = this.WaveOut();    //音声合成(1チャンク)
                if ((result.ErrorCode != 0) && (result.ErrorCode != 204))
                {
                    return new HitVoiceSynthResult(result.ErrorCode, new byte[0]);
                }
            }


            while (true)
            {
                // 合成音声データ退避
                buf.AddRange(result.Buffer.Take(result.WaveSize));

                if (result.EndFlag || result.ErrorCode == 204)
                {
                    break;
                }

                //音声合成(1チャンク)
                result = this.WaveOut();
                if ((result.ErrorCode != 0) && (result.ErrorCode != 204))
                {
                    return new HitVoiceSynthResult(result.ErrorCode, new byte[0]);
                }
            }

            var waveout = buf.ToArray();



            //  正常終了
            return new HitVoiceSynthResult(0, waveout);
        }

        /// <summary>
        /// The builder's capacity and the size argument are both 1024 and describe the same buffer.
        /// Any nonzero code yields null, which the switcher's MakeSym returns as is.
        /// </summary>
        public string MakeSym(string str)
        {
            System.Text.StringBuilder sb = new StringBuilder(1024);

            int ret = this.DLL.HVMakeSym(0, str, sb, 1024);

            if (ret == 0)
            {
                return sb.ToString();
            }
            else
            {
                return null;
            }
        }

        public int SetEffect(int effect)
        {
            return this.DLL.HVSetEffect(effect);
        }

        public int SetEmotion(int emotion)
        {
            return this.DLL.HVSetEmotion(emotion);
        }

        public int SetEndPause(int endpause)
        {
            return this.DLL.HVSetEndPause(endpause);
        }

        public int SetFilter(int filter)
        {
            return this.DLL.HVSetFilter(filter);
        }

        /// <summary>
        /// The format value 9 is fixed here; callers cannot pick another.
        /// </summary>
        public int SetFormat()
        {
            return this.DLL.HVSetFormat(9);
        }

        public int SetIntonation(int intonation)
        {
            return this.DLL.HVSetIntonation(intonation);
        }

        public int SetKind(int kind)
        {
            return this.DLL.HVSetKind(kind);
        }

        public int SetNasal(int nasal)
        {
            return this.DLL.HVSetNasal(nasal);
        }

        public int SetPitch(int pitch)
        {
            return this.DLL.HVSetPitch(pitch);
        }

        public int SetReadAlpha(int type)
        {
            return this.DLL.HVSetReadAlpha(type);
        }

        /// <summary>
        /// Converts the character to its Shift_JIS code first, and -1 is passed on when conversion
        /// fails.
        /// </summary>
        public int SetReadSign(string kind, int type)
        {
            int ikind = GetSJisCharCode(kind);

            return this.SetReadSign(ikind, type);
        }
        public int SetReadSign(int kind, int type)
        {
            return this.DLL.HVSetReadSign(kind, type);
        }

        /// <summary>
        /// Sets sign ids 0 to 9: ids 5, 7 and 9 take kind, and every other id is forced to 1.
        /// Example: kind 0 leaves ids 0–4, 6 and 8 at 1 and sets 5, 7 and 9 to 0. The ten codes are
        /// ORed.
        /// </summary>
        public int SetReadSigns(int kind)
        {
            int ret = 0;

            ret |= this.SetReadSign(0, 1);
            ret |= this.SetReadSign(1, 1);
            ret |= this.SetReadSign(2, 1);
            ret |= this.SetReadSign(3, 1);
            ret |= this.SetReadSign(4, 1);
            ret |= this.SetReadSign(5, kind);
            ret |= this.SetReadSign(6, 1);
            ret |= this.SetReadSign(7, kind);
            ret |= this.SetReadSign(8, 1);
            ret |= this.SetReadSign(9, kind);

            return ret;
        }

        public int SetSpeed(int speed)
        {
            return this.DLL.HVSetSpeed(speed);
        }

        public int SetUnvoice(int unvoice)
        {
            return this.DLL.HVSetUnvoice(unvoice);
        }

        public int SetVolume(int volume)
        {
            return this.DLL.HVSetVolume(volume);
        }

        /// <summary>
        /// val starts at 1, so a slot whose call leaves val untouched reads as on. Any value of 1
        /// or more counts as on, and 0 or less as off. Return codes are ignored.
        /// </summary>
        public DelimiterSetting GetDelimiter()
        {
            DelimiterSetting d = new DelimiterSetting();

            for (int i = 0; i < 8; i++)
            {
                int val = 1;
                this.DLL.HVGetDelimiter(i, ref val);

                d.Values[i] = val >= 1;
            }
            return d;
        }


        /// <summary>
        /// Convert.ToInt32 turns each flag into 1 or 0. All eight are sent even after a failure,
        /// and the codes are ORed.
        /// </summary>
        public int SetDelimiter(DelimiterSetting delim)
        {
            int ret = 0;
            for (int i = 0; i < 8; i++)
            {

                ret |= this.DLL.HVSetDelimiter(i, Convert.ToInt32(delim.Values[i]));
            }
            return ret;
        }

        /// <summary>
        /// The first argument 0 is fixed and only the symbol string varies. GetSymWave calls this
        /// before its first WaveOut.
        /// </summary>
        public int SymPreset(string sym)
        {
            return DLL.HVSymPreset(0, sym);
        }


        public int TextPreset(string text)
        {
            return this.DLL.HVTextPreset(0, text);
        }

        public int UpdateUserDic()
        {
            return DLL.HVUpdateUserDic();
        }

        /// <summary>
        /// Each call allocates a fresh 8388608-byte array. The array is pinned so the garbage
        /// collector cannot move it while the library writes into it, and it is unpinned right
        /// after the call. waveSize receives the number of valid bytes; only endflag 1 marks the last
        /// chunk.
        /// </summary>
        public HitVoiceWaveOutResult WaveOut()
        {
            byte[] wav = new byte[8388608];

            GCHandle pinnedArray = GCHandle.Alloc(wav, GCHandleType.Pinned);
            IntPtr pointer = pinnedArray.AddrOfPinnedObject();
            int waveSize = 0;
            int endflag = 0;
            int result = DLL.HVWaveOut(0, pointer, 8388608, ref waveSize, ref endflag);
            pinnedArray.Free();

            var isEnd = endflag == 1;
            // The full 8388608-byte array goes back together with waveSize, and callers copy only
            // the first waveSize bytes.
            return new HitVoiceWaveOutResult(result, wav, waveSize, isEnd);
        }



        #region IDisposable Support
        private bool disposedValue = false; // 重複する呼び出しを検出するには
        /// <summary>
        /// HVTermLib runs before the work buffer the library was initialised with is freed, and its
        /// code is ignored. Both steps happen only on the explicit path; finalization just sets the
        /// flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.DLL != null)
                    {
                        this.DLL.HVTermLib();
                    }

                    Marshal.FreeCoTaskMem(buffer);
                    this.buffer = IntPtr.Zero;
                }

                disposedValue = true;
            }
        }

        ~HitVoiceWrapper()
        {
            // このコードを変更しないでください。クリーンアップ コードを Dispose(bool disposing) に記述します。
            Dispose(false);
        }

        // このコードは、破棄可能パターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        /// <summary>
        /// Returns -1 unless text is exactly one character that encodes to exactly two Shift_JIS
        /// bytes, and null text throws on Length. The bytes are written as uppercase hex and parsed
        /// back. For example, bytes 0x81 and 0x40 give "8140", which parses to 33088.
        /// </summary>
        private static int GetSJisCharCode(string text)
        {
            if (text.Length != 1)
            {
                return -1;
            }
            byte[] data = Encoding.GetEncoding("shift_jis").GetBytes(text);
            if (data.Length != 2)
            {
                return -1;
            }

            string hexValue = data[0].ToString("X") + data[1].ToString("X");
            int result = -1;

            try
            {
                result = int.Parse(hexValue, NumberStyles.AllowHexSpecifier);
            }
            catch (Exception ex)
            {
                // A parse failure is logged with the text, and -1 is returned.
                Log.Logger.Here().Error(ex, "GetSJisCharCode text = {@text}", text);
            }

            return result;
        }
    }
}
