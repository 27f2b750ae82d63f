/*
 * Checks the user's registration form and then posts it to the configured URL as the online
 * activation step. The form check stops at the first failure: a blank required field, then the
 * mail pattern, then whether the mail and its confirmation are equal. Each failure maps to an ON_
 * result code. The request sends a key code, a subject built from the configured subject and the
 * user's name, and a text body. The body combines the form fields, machine details from SystemData
 * and the product info. Success means the POST did not throw, and the activation data is then
 * dated today.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Serilog;
using static Cydevex.JukeDoX.LoggerExtensions;

namespace Cydevex.Activation.Online
{
    public class OnlineActivator
    {
        /// <summary>
        /// Internal outcomes of the form check; HandleError maps them to the public result codes.
        /// </summary>
        enum DataCheckResult
        {
            OK = 0,
            Empty = -1,
            MailInvalid = -2,
            MailNotEqual = -3
        }

        private readonly IActivationConfig conf;

        internal OnlineActivator(IActivationConfig conf)
        {
            this.conf = conf;
        }

        /// <summary>
        /// The response body from the server is never read. Only an exception during the upload
        /// counts as a connection error.
        /// </summary>
        public ActivationResult Activate(OnlineData data)
        {
            DataCheckResult r = Check(data);
            if (r != DataCheckResult.OK)
            {
                return HandleError(r);
            }

            NameValueCollection sendData = GetSendData(data);
            if (!HttpRequestPost(conf.OnlineActivationURL, sendData))
            {
                return new ActivationResult(ActivationResultCode.ON_ConnectionError, null);
            }
            // The activation data is built from today's date, not from anything the server
            // returned.
            return new ActivationResult(ActivationResultCode.OK, ActivationData.Create(FtActivationCode.CreateToday()));
        }

        /// <summary>
        /// Builds the body text in three labelled sections: user, system and product. Every
        /// AppendLine also appends Environment.NewLine, so each entry is followed by a blank line.
        /// </summary>
        private string GetDataString(OnlineData data)
        {
            string r = Environment.NewLine;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("■ ユーザ情報 -------------------------");
            sb.AppendLine("名前： " + data.Name + r);
            sb.AppendLine("会社： " + data.OrgName + r);
            sb.AppendLine("部署： " + data.DivisionName + r);
            sb.AppendLine("住所： " + data.Address + r);
            sb.AppendLine("電話番号： " + data.Tel + r);
            sb.AppendLine("Mail： " + data.Mail + r);
            sb.AppendLine("購入先： " + data.Shop + r);
            sb.AppendLine("");

            sb.AppendLine("■ システム情報 -----------------------");
            sb.AppendLine("OS： " + SystemData.GetOS() + r);
            sb.AppendLine("ホスト： " + SystemData.GetHost() + r);
            sb.AppendLine("CPU： " + SystemData.GetCPUName() + r);
            sb.AppendLine("メモリ総容量： " + SystemData.GetMemoryCapacity() + r);
            sb.AppendLine("ディスク総容量： " + SystemData.GetHDDCapacity() + r);
            sb.AppendLine("暗号化ユーザー名： " + SystemData.GetUserName() + r);
            sb.AppendLine("暗号化マシン名： " + SystemData.GetMachineName() + r);
            sb.AppendLine("暗号化ID： " + SystemData.GetProductID() + r);
            sb.AppendLine("");

            sb.AppendLine("■ 製品情報 -----------------------");
            sb.AppendLine("製品情報： " + conf.Productinfo + r);
            return sb.ToString();
        }

        private NameValueCollection GetSendData(OnlineData data)
        {
            NameValueCollection r = new NameValueCollection();
            r["keycode"] = "YOUR_KEYCODE";
            r["subject"] = GetSubject(data);
            r["data"] = GetDataString(data);
            return r;
        }

        /// <summary>
        /// For example, subject "Product" and name "Taro" give "[Product] Taro".
        /// </summary>
        private string GetSubject(OnlineData data)
        {
            return string.Format("[{0}] {1}", conf.OnlineActivationSubject, data.Name);
        }

        /// <summary>
        /// DataCheckResult.OK never reaches here, because Activate only calls this method on a
        /// failure; any other value falls to UnknownError.
        /// </summary>
        private ActivationResult HandleError(DataCheckResult error)
        {
            switch (error)
            {
                case DataCheckResult.Empty: return new ActivationResult(ActivationResultCode.ON_EmptyEntry, null);
                case DataCheckResult.MailInvalid: return new ActivationResult(ActivationResultCode.ON_MailInvalid, null);
                case DataCheckResult.MailNotEqual: return new ActivationResult(ActivationResultCode.ON_MailNotSame, null);
                default: return new ActivationResult(ActivationResultCode.UnknownError, null);
            }
        }

        /// <summary>
        /// The order matters. The blank check runs first, so Mail and MailCheck are non-null and
        /// non-blank before the regex and the equality test use them.
        /// </summary>
        private static DataCheckResult Check(OnlineData data)
        {
            if (CheckAllEmpty(data)) return DataCheckResult.Empty;
            if (CheckMailUnMatched(data)) return DataCheckResult.MailInvalid;
            if (CheckMailNotEqual(data)) return DataCheckResult.MailNotEqual;
            return DataCheckResult.OK;
        }

        /// <summary>
        /// Returns true when any one required field is null or whitespace, not only when all of
        /// them are. OrgName and DivisionName are optional.
        /// </summary>
        private static bool CheckAllEmpty(OnlineData data)
        {
            return new string[]
            {
                data.Name, data.Address, data.Tel, data.Mail, data.MailCheck, data.Shop
            }.Any((string s) =>
            {
                return string.IsNullOrWhiteSpace(s);
            });
        }

        private static bool CheckMailNotEqual(OnlineData data)
        {
            return data.Mail != data.MailCheck;
        }

        private static bool CheckMailUnMatched(OnlineData data)
        {
            var pattern = @"[-0-9A-Za-z._]+@(([-a-z0-9]+\.)*[a-z]+|\[\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\])";
            return !Regex.IsMatch(data.Mail, pattern);
        }

        /// <summary>
        /// Sends the values form-encoded with UploadValues, which uses POST by default. Any
        /// exception is logged and returns false.
        /// </summary>
        private static bool HttpRequestPost(Uri address, NameValueCollection data)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.UploadValues(address, data);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "");
                return false;
            }
        }
    }
}
