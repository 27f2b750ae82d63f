/*
 * Fronts two copies of the speech engine, one built from the V3 paths and one from the V4 paths in
 * the settings. Most setters and dictionary calls go to both engines, V3 first, and their integer
 * return codes are ORed, so 0 means every engine returned 0. Queries either hand back both
 * engines' results side by side or merge them. SetKind decides which engine becomes Current, and
 * only Current serves synthesis and MakeSym. Disposal disposes both wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.Voices.Hitachi
{
    internal class HitVoiceSwitcher : IDisposable
    {
        /// <summary>
        /// Both wrappers are built here, V3 first, so each engine is initialised before the
        /// switcher exists, and an exception from either constructor propagates out. Current starts
        /// at V4 and stays there until SetKind picks V3.
        /// </summary>
        public HitVoiceSwitcher(IHitachiSetting setting)
        {
            this.setting = setting;
            V3 = new HitVoiceWrapper(setting.HitachiV3DllPath, setting.HitachiV3DataPath);
            V4 = new HitVoiceWrapper(setting.HitachiV4DllPath, setting.HitachiV4DataPath);

            Current = V4;
        }
        private IHitachiSetting setting;

        /// <summary>
        /// Yields V3 then V4, skipping null. Every broadcast method iterates this, so native calls
        /// reach V3 before V4.
        /// </summary>
        public IEnumerable<HitVoiceWrapper> ALL
        {
            get
            {
                if (V3 != null) yield return V3;
                if (V4 != null) yield return V4;
            }
        }

        /// <summary>
        /// Engine used by GetSymWave, GetTextWave and MakeSym; only SetKind reassigns it.
        /// </summary>
        public HitVoiceWrapper Current { get; private set; }

        public HitVoiceWrapper V3 { get; }
        public HitVoiceWrapper V4 { get; }


        /// <summary>
        /// Closes both dictionaries and ORs the codes. The OR reliably separates only zero from
        /// nonzero: codes 1 and 2 combine to 3, which neither engine returned.
        /// </summary>
        public int DicClose(bool save)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.DicClose(save);
            }

            return ret;
        }

        /// <summary>
        /// Both engines are called even when V3 fails, so a word can end up deleted from one
        /// dictionary and not the other. The combined code is nonzero if either side failed.
        /// </summary>
        public int DicDelWord(string word)
        {
            int r3 = V3.DicDelWord(word);
            int r4 = V4.DicDelWord(word);

            return r3 | r4;
        }

        /// <summary>
        /// Counts are not summed; each engine's code and count are handed back separately.
        /// </summary>
        public HitVoiceSwitcherDicGetCountResult DicGetCount()
        {
            var result3 = V3.DicGetCount();
            var result4 = V4.DicGetCount();

            var ret = new HitVoiceSwitcherDicGetCountResult()
            {
                V3Result = result3,
                V4Result = result4
            };

            return ret;
        }

        /// <summary>
        /// The same record number is looked up in both dictionaries and both results are returned
        /// unmerged. Nothing here ties the V3 and V4 entries at one recno together.
        /// </summary>
        public HitVoiceSwitcherDicListWordResult DicListWord(int recno)
        {
            var result3 = V3.DicListWord(recno);
            var result4 = V4.DicListWord(recno);

            var ret = new HitVoiceSwitcherDicListWordResult()
            {
                V3Result = result3,
                V4Result = result4
            };

            return ret;
        }

        public HitVoiceSwitcherDicListWordExResult DicListWordEx(int recno)
        {
            var result3 = V3.DicListWordEx(recno);
            var result4 = V4.DicListWordEx(recno);

            var ret = new HitVoiceSwitcherDicListWordExResult()
            {
                V3Result = result3,
                V4Result = result4
            };

            return ret;
        }

        /// <summary>
        /// Opens each engine's user dictionary in the data folder that wrapper was constructed
        /// with.
        /// </summary>
        public int DicOpen()
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.DicOpen();
            }
            return ret;
        }

        /// <summary>
        /// Registers the same entry in both dictionaries with identical arguments. As with
        /// deletion, a failure on one side does not stop the other.
        /// </summary>
        public int DicRegWord(string w, string r, int mae, int ato)
        {
            int r3 = V3.DicRegWord(w, r, mae, ato);
            int r4 = V4.DicRegWord(w, r, mae, ato);

            return r3 | r4;
        }

        public int DicRegWordEx(string w, string r, int hin, WordOption wo)
        {
            int r3 = V3.DicRegWordEx(w, r, hin, wo);
            int r4 = V4.DicRegWordEx(w, r, hin, wo);

            return r3 | r4;
        }

        public int UpdateUserDic()
        {
            int r3 = V3.UpdateUserDic();
            int r4 = V4.UpdateUserDic();

            return r3 | r4;
        }

        /// <summary>
        /// kind is a numeric sign code passed through as is; the string overload in HitVoiceWrapper
        /// converts a character to such a code.
        /// </summary>
        public HitVoiceSwitcherGetReadSignResult GetReadSign(int kind)
        {
            var result3 = V3.GetReadSign(kind);
            var result4 = V4.GetReadSign(kind);
            var ret = new HitVoiceSwitcherGetReadSignResult()
            {
                V3Result = result3,
                V4Result = result4
            };

            return ret;
        }
        /// <summary>
        /// Builds a string of every sign in HitachiSign.SignA, flattened and in its order, that
        /// reports Type 1 on V3 or, failing that, on V4. V4 is asked only when V3 does not report
        /// 1, and return codes are not examined. For instance, a sign reported as 0 by V3 and 1 by
        /// V4 is included once.
        /// </summary>
        public string GetReadSigns()
        {
            string ret = "";

            foreach (string item in HitachiSign.SignA.SelectMany(s => s))
            {
                if (V3.GetReadSign(item).Type == 1)
                {
                    ret += item;
                }
                else if (V4.GetReadSign(item).Type == 1)
                {
                    ret += item;
                }
            }
            return ret;
        }

        /// <summary>
        /// Synthesis goes to Current only. Settings sent through this class reach both engines, so
        /// switching Current keeps them.
        /// </summary>
        public HitVoiceSynthResult GetSymWave(string text)
        {
            return Current.GetSymWave(text);
        }

        public HitVoiceSynthResult GetTextWave(string text)
        {
            return Current.GetTextWave(text);
        }

        public string MakeSym(string str)
        {
            return Current.MakeSym(str);
        }

        /// <summary>
        /// Each wrapper applies its own fixed format value; the caller supplies none.
        /// </summary>
        public int SetFormat()
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetFormat();
            }
            return ret;
        }

        public int SetEffect(int effect)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetEffect(effect);
            }
            return ret;
        }

        public int SetEmotion(int emotion)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetEmotion(emotion);
            }
            return ret;
        }

        public int SetEndPause(int endpause)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetEndPause(endpause);
            }
            return ret;
        }

        public int SetFilter(int filter)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetFilter(filter);
            }
            return ret;
        }

        public int SetIntonation(int intonation)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetIntonation(intonation);
            }
            return ret;
        }


        /// <summary>
        /// Speaker codes 1000 and 2000 select V4 with kinds 0 and 1, and any other value goes
        /// unchanged to V3. Only the selected engine is called and its code is returned. Current
        /// switches even when that code is nonzero. Example: SetKind(2000) calls V4.SetKind(1) and
        /// makes V4 Current, while SetKind(5) calls V3.SetKind(5) and makes V3 Current.
        /// </summary>
        public int SetKind(int kind)
        {
            int ret = 0;
            if (kind == 1000)
            {
                ret = V4.SetKind(0);
                this.Current = V4;
            }
            else if (kind == 2000)
            {
                ret = V4.SetKind(1);
                this.Current = V4;
            }
            else
            {
                ret = V3.SetKind(kind);
                this.Current = V3;
            }
            return ret;
        }


        public int SetNasal(int nasal)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetNasal(nasal);
            }
            return ret;
        }

        public int SetPitch(int pitch)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetPitch(pitch);
            }
            return ret;
        }

        public int SetReadAlpha(int type)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetReadAlpha(type);
            }
            return ret;

        }

        public int SetReadSign(int kind, int type)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetReadSign(kind, type);
            }
            return ret;
        }

        /// <summary>
        /// Null leaves all sign settings untouched. Otherwise every sign in SignA is set on both
        /// engines: 1 if it occurs in signs, 0 if not. A sign missing from the string is therefore
        /// switched off, and an empty string switches every sign off. Return codes are discarded.
        /// </summary>
        public void SetReadSigns(string signs)
        {
            if (signs == null)
            {
                return;
            }

            foreach (string item in HitachiSign.SignA.SelectMany(s => s))
            {
                // Contains is an ordinal substring test on the whole string, so the order and
                // repetition of characters in signs make no difference.
                if (signs.Contains(item))
                {
                    foreach (HitVoiceWrapper hvItem in this.ALL)
                    {
                        hvItem.SetReadSign(item, 1);
                    }
                }
                else
                {
                    foreach (HitVoiceWrapper hvItem in this.ALL)
                    {
                        hvItem.SetReadSign(item, 0);
                    }
                }
            }

        }


        /// <summary>
        /// Applies each wrapper's fixed ten-sign pattern, in which kind only controls signs 5, 7
        /// and 9.
        /// </summary>
        public int SetReadSigns(int kind)
        {
            int ret = 0;
            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetReadSigns(kind);
            }
            return ret;
        }


        public int SetSpeed(int speed)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetSpeed(speed);
            }
            return ret;
        }

        public int SetUnvoice(int unvoice)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetUnvoice(unvoice);
            }
            return ret;
        }

        public int SetVolume(int volume)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in this.ALL)
            {
                ret = ret | item.SetVolume(volume);
            }
            return ret;
        }

        /// <summary>
        /// Both engines receive the same eight flags, and their codes are ORed.
        /// </summary>
        public int SetDelimiter(DelimiterSetting delim)
        {
            int ret = 0;

            foreach (HitVoiceWrapper item in ALL)
            {
                ret = ret | item.SetDelimiter(delim);
            }
            return ret;
        }

        /// <summary>
        /// Each of the eight slots is ORed across V3 and V4, so a delimiter counts as on when
        /// either engine reports it. Example: slot 3 false on V3 and true on V4 gives true. Values
        /// must hold at least eight entries.
        /// </summary>
        public DelimiterSetting GetDelimiter()
        {
            DelimiterSetting ret = new DelimiterSetting();
            foreach (HitVoiceWrapper item in ALL)
            {
                DelimiterSetting itemDelim = item.GetDelimiter();

                for (int i = 0; i < 8; i++)
                {
                    ret.Values[i] = ret.Values[i] || itemDelim.Values[i];
                }
            }
            return ret;
        }

        #region IDisposable Support
        // 重複する呼び出しを検出するには

        private bool disposedValue = false;

        #region IDisposable メンバ

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // このコードは、破棄可能パターンを正しく実装できるように追加されました。
        protected virtual void Dispose(bool disposing)
        {
            // Wrappers are disposed only on the explicit path. From the finalizer they are managed
            // objects that may already have been finalized themselves.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.V3 != null)
                    {
                        this.V3.Dispose();
                    }
                    if (this.V4 != null)
                    {
                        this.V4.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Finalization only sets the flag, since disposing false skips the wrappers.
        /// </summary>
        ~HitVoiceSwitcher()
        {
            // このコードを変更しないでください。クリーンアップ コードを Dispose(bool disposing) に記述します。
            Dispose(false);
        }

        #endregion
        #endregion
    }
}
