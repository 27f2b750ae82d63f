/*
 * Checks a typed offline activation code and turns it into activation data. The cheap string
 * checks run first: the code must be exactly 10 characters, all digits. Only then is it decoded
 * into an FtActivationCode, whose check digit and issue date are tested. Each failure maps to its
 * own OFF_ result code. Any exception during decoding or checking becomes OFF_SerialInvalid.
 */
using System;
using System.Linq;
using Serilog;
using static Cydevex.JukeDoX.LoggerExtensions;

namespace Cydevex.Activation.Offline
{
    public class OfflineActivator
    {
        private readonly IActivationConfig conf;

        internal OfflineActivator(IActivationConfig _conf)
        {
            conf = _conf;
        }

        public ActivationResult Activation(string code)
        {
            // The length and digit checks run before the try, so they report specific codes rather
            // than OFF_SerialInvalid.
            if (!CheckLength(code)) return new ActivationResult(ActivationResultCode.OFF_LengthError, null);
            if (!CheckIdIsNumeric(code)) return new ActivationResult(ActivationResultCode.OFF_IdIsNotNumeric, null);

            try
            {
                FtActivationCode fta = FtActivationCode.Decode(code);
                if (!CheckDigit(fta)) return new ActivationResult(ActivationResultCode.OFF_CheckDigit, null);
                if (!CheckDate(fta)) return new ActivationResult(ActivationResultCode.OFF_Date, null);
                return new ActivationResult(ActivationResultCode.OK, ActivationData.Create(fta));
            }
            catch (Exception e1)
            {
                Log.Logger.Here().Error(e1, "");
                return new ActivationResult(ActivationResultCode.OFF_SerialInvalid, null);
            }
        }

        /// <summary>
        /// Only codes of exactly 10 characters pass; "123456789" and "12345678901" fail.
        /// </summary>
        private bool CheckLength(string code)
        {
            return code.Length == 10;
        }

        private bool CheckIdIsNumeric(string code)
        {
            return code.All((char c) =>
            {
                return char.IsDigit(c);
            });
        }

        private bool CheckDigit(FtActivationCode fta)
        {
            return fta.ConfirmCheckDigit();
        }

        /// <summary>
        /// The code must be older than now but no older than CodeLimit. With a CodeLimit of 7 days,
        /// a code dated 3 days ago passes, one dated 8 days ago fails, and one dated later than now
        /// fails.
        /// </summary>
        private bool CheckDate(FtActivationCode fta)
        {
            DateTime currentDay = DateTime.Now;
            DateTime sentDay = fta.GetDate();
            if (currentDay <= sentDay) return false;        // 現在日時がコード発行日以前なら不正操作
            if (currentDay - sentDay > conf.CodeLimit) return false;    // 現在日時がコードが有効期限を超えたら認証しない。
            return true;
        }
    }
}
