/*
 * Reads facts about the current Windows machine through WMI, DNS, the environment and drive info.
 * The three identity values stored in activation records (user, machine name and OS serial number)
 * are each hashed with SHA-256 and returned as Base64, so records compare them by equality without
 * keeping the raw values. The other getters return readable text for display or logging.
 * GetCPUName and GetMemoryCapacity log errors and return an empty string.
 */
using Serilog;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Cydevex.JukeDoX;

namespace Cydevex.Activation {
    public class SystemData {
        /// <summary>
        /// ホスト情報を取得
        /// </summary>
        /// <returns></returns>
        public static string GetHost() {
            return Dns.GetHostName();
        }

        /// <summary>
        /// OSの情報を取得
        /// </summary>
        /// <returns></returns>
        public static string GetOS() {
            var searcher = new ManagementClass("Win32_OperatingSystem");
            // The first instance is returned; the fixed text below is used only when WMI yields
            // none. A null Caption or Version is concatenated as empty text.
            foreach (var mo in searcher.GetInstances()) {
                return mo["Caption"]?.ToString() + " " + mo["Version"]?.ToString();
            }
            return "判定不可";
        }

        /// <summary>
        /// 今日の日付情報を取得
        /// </summary>
        /// <returns></returns>
        public static string GetToday() {
            DateTime date = DateTime.Now;
            var m = "";
            if (date.Month < 10) {
                m = "0" + date.Month.ToString();
            } else {
                m = date.Month.ToString();
            }
            var d = "";
            if (date.Day < 10) {
                d = "0" + date.Day.ToString();
            } else {
                d = date.Day.ToString();
            }
            // Builds a zero-padded yyyyMMdd from local time; for example, month 3 and day 7 become
            // "03" and "07".
            return date.Year.ToString() + m + d;
        }

        /// <summary>
        /// マシン固有 プロダクトIDを取得し、文字列にして返す
        /// </summary>
        /// <returns></returns>
        public static string GetProductID() {
            // GetRawProductID's fixed fallback text is hashed as well, so every machine that
            // reaches that fallback shares one ID.
            string serialNumber = GetRawProductID();

            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            byte[] byte1 = Encoding.UTF8.GetBytes(serialNumber);
            byte[] byte2 = sha256.ComputeHash(byte1);
            // The 32-byte digest becomes a 44-character Base64 string with no commas, which keeps
            // ActivationData's comma-separated form intact.
            return Convert.ToBase64String(byte2);
        }

        /// <summary>
        /// ユーザー名を取得
        /// </summary>
        /// <returns></returns>
        public static string GetUserName() {
            string userName;
            try {
                // Hashing the SID, or the name fallback, ties stored records to this exact
                // account.
                userName = WindowsIdentity.GetCurrent().User.ToString();
            } catch (NotImplementedException) {
                // Mono (Linux) はユーザーの SID を持たないため、ユーザー名で代える
                userName = WindowsIdentity.GetCurrent().Name;
            }
            byte[] data = Encoding.UTF8.GetBytes(userName);
            SHA256 sha256 = new SHA256CryptoServiceProvider();
            return Convert.ToBase64String(sha256.ComputeHash(data));
        }

        /// <summary>
        /// マシン名を取得
        /// </summary>
        /// <returns></returns>
        public static string GetMachineName() {
            // Renaming the computer changes this hash and therefore the machine comparison in
            // CheckInvalidSystemData.
            string machineName = Environment.MachineName;

            byte[] data = Encoding.UTF8.GetBytes(machineName);
            SHA256 sha256 = new SHA256CryptoServiceProvider();
            return Convert.ToBase64String(sha256.ComputeHash(data));
        }

        public static string GetCPUName() {
            try {
                using (var mos = new ManagementObjectSearcher("SELECT * FROM Win32_Processor")) {
                    using (var moc = mos.Get()) {
                        foreach (ManagementObject mo in moc) {
                            if (mo["Name"] != null) {
                                // The first processor with a Name wins, so a machine with several
                                // processors reports only one.
                                return mo["Name"].ToString();
                            }
                        }
                    }
                }
                return String.Empty;
            } catch (Exception e) {
                Log.Logger.Here().Error(e, "");
                return String.Empty;
            }
        }

        public static string GetMemoryCapacity() {
            try {
                using (var mos = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem")) {
                    using (var moc = mos.Get()) {
                        foreach (ManagementObject mo in moc) {
                            if (mo["TotalVisibleMemorySize"] != null) {
                                // The value is returned as WMI gives it, in kilobytes, without
                                // formatting.
                                return mo["TotalVisibleMemorySize"].ToString();
                            }
                        }
                    }
                }
                return String.Empty;
            } catch (Exception e) {
                Log.Logger.Here().Error(e, "");
                return String.Empty;
            }
        }

        public static string GetHDDCapacity() {
            // Only fixed drives are listed, giving for example "C:\:size; D:\:size". Unlike the
            // WMI getters, this method has no catch, so exceptions reach the caller.
            var drives = DriveInfo.GetDrives()
                .Where(d => d.DriveType == DriveType.Fixed)
                .ToArray()
                .Select(d => $"{d.Name}:{d.TotalSize}");
            return string.Join("; ", drives);
        }

        public static void SystemInfo2() {
            var wmiName = "Win32_OperatingSystem";

            // Logs every property of each OS instance at Debug level and returns nothing.
            using (var mos2 = new ManagementObjectSearcher($"SELECT * FROM {wmiName}")) {
                using (var moc2 = mos2.Get()) {
                    foreach (ManagementObject mo in moc2) {
                        foreach (PropertyData pd in mo.Properties) {
                            var name = pd.Name;
                            Log.Logger.Here().Debug("SystemInfo2 {@Name} = {@Value}", pd.Name, mo[name]);
                        }
                    }
                }
            }
        }

        static string GetRawProductID() {
            string productID = "SerialNumber";
            var searcher = new ManagementClass("Win32_OperatingSystem");
            foreach (var mo in searcher.GetInstances()) {
                // A null SerialNumber makes ToString throw NullReferenceException, and neither
                // this method nor GetProductID catches it.
                return mo[productID].ToString();
            }
            return "判定不可";
        }
    }
}
