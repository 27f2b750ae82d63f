/*
 * Holds one activation record (a date, a code, and hashed user, machine and product identifiers)
 * and turns it into a comma-separated line and back. GetInitializeData and Create stamp the
 * current time and read the identifiers from SystemData. ToString writes the date as yyyyMMdd
 * followed by the other four fields, and FromString reads them back by position through
 * ActivationDataReader. A record counts as initialization data whenever its code is not exactly
 * ten characters long.
 */
using Serilog;
using System;
using System.Globalization;
using Cydevex.JukeDoX;

namespace Cydevex.Activation
{
    public class ActivationData
    {
        static readonly string dateFormat = "yyyyMMdd";

        public ActivationData() {

        }

        /// <summary>
        /// 初期化用のデータを作成する
        /// </summary>
        /// <returns></returns>
        public static ActivationData GetInitializeData()
        {
            // The empty code has length zero, so IsInitializeData reports this record as
            // initialization data.
            return new ActivationData {
                Date = DateTime.Now,
                Code = string.Empty,
                UserName = SystemData.GetUserName(),
                MachineName = SystemData.GetMachineName(),
                SystemID = SystemData.GetProductID()
            };
        }

        public static ActivationData Create(FtActivationCode code)
        {
            // The code is stored as the digit string from FtActivationCode.ToString, so a
            // ten-digit code makes IsInitializeData return false.
            return new ActivationData {
                Date = DateTime.Now,
                Code = code.ToString(),
                UserName = SystemData.GetUserName(),
                MachineName = SystemData.GetMachineName(),
                SystemID = SystemData.GetProductID()
            };
        }

        /// <summary>
        /// 文字列からアクティベーション情報を作成する
        /// </summary>
        /// <param name="deStr"></param>
        /// <returns></returns>
        public static ActivationData FromString(string deStr)
        {
            // Any read failure, such as too few fields or a malformed date, is logged and turns
            // into null, which ActivationManager treats as no data.
            try {
                var reader = new ActivationDataReader(deStr);
                return new ActivationData {
                    Date = reader.GetDate(),
                    Code = reader.GetCode(),
                    UserName = reader.GetUserName(),
                    MachineName = reader.GetMachineName(),
                    SystemID = reader.GetSystemID()
                };
            }
            catch(Exception e) {
                Log.Logger.Here().Error(e, "");
                return null;
            }
        }

        public DateTime Date { get; set; }
        public string Code { get; set; }
        public string UserName { get; set; }
        public string MachineName { get; set; }
        public string SystemID { get; set; }

        /// <summary>
        /// 初期化用データかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsInitializeData()
        {
            // Only a length of exactly ten counts as activated, and the digits themselves are not
            // checked here. Code must not be null, or this throws.
            return (Code.Length != 10);
        }

        public override string ToString()
        {
            return GetString();
        }
        string GetString()
        {
            // Only the day is kept, so after a round trip through FromString the Date is midnight
            // of that day. No field may contain a comma, because the reader splits on every comma;
            // the SystemData hashes are Base64, which has none.
            return $"{Date.ToString(dateFormat)},{Code},{UserName},{MachineName},{SystemID}";
        }
    }

    /// <summary>
    /// 文字列をActivationインスタンスへ変換を行うクラス
    /// </summary>
    class ActivationDataReader
    {
        /// <summary>
        /// This must equal the format ActivationData writes, or every stored date fails to parse.
        /// </summary>
        static readonly string dateFormat = "yyyyMMdd";
        readonly string deStr;
        readonly string[] splited;

        public ActivationDataReader(string deStr)
        {
            this.deStr = deStr;
            // Fields past the fifth are ignored. Fewer than five make the later getters throw
            // IndexOutOfRangeException, which FromString catches.
            splited = deStr.Split(',');
        }

        internal DateTime GetDate()
        {
            // The invariant culture keeps parsing independent of the machine's locale. The first
            // field must be eight digits forming a real date, or ParseExact throws
            // FormatException.
            return DateTime.ParseExact(splited[0], dateFormat, CultureInfo.InvariantCulture);
        }

        internal string GetCode()
        {
            return splited[1];
        }

        internal string GetUserName()
        {
            return splited[2];
        }

        internal string GetMachineName()
        {
            return splited[3];
        }
        
        internal string GetSystemID()
        {
            return splited[4];
        }
    }
}
