using System;
using System.Configuration;
using System.IO;
using Cydevex.Activation;

namespace Cydevex.JukeDoX.Activation
{
    /// <summary>
    /// The program's activation settings: a 30-day trial, offline codes valid for 7 days, the
    /// record kept in the user folder and under HKCU. The online form goes to the URL that
    /// JukeDoX.exe.config names (appSettings "OnlineActivationURL"); without one it reaches no
    /// server and ends as a connection error.
    /// </summary>
    internal class ActivateConfig : IActivationConfig
    {
        public string ActivationFilePath { get; } = Path.Combine(Folders.GetUserLocalJukeDoXFolder(), "activation.dat");

        public TimeSpan ActivationLimit { get; } = TimeSpan.FromDays(30);

        public string ActivationRegistryKey { get; } = $@"Software\{AppInfo.GetAppCompany()}\{AppInfo.GetAppProduct()}";

        public string ActivationRegistryName { get; } = "Activation";

        public string EncodeKey { get; } = $"{AppInfo.GetAppCompany()}.{AppInfo.GetAppProduct()}.{AppInfo.GetAppVer().Major}";

        public string OnlineActivationSubject { get; } = $"{AppInfo.GetAppProduct()} ユーザー登録";

        public Uri OnlineActivationURL
        {
            get
            {
                var url = ConfigurationManager.AppSettings["OnlineActivationURL"];
                return string.IsNullOrEmpty(url) ? null : new Uri(url);
            }
        }

        public string Productinfo { get; } = $"{AppInfo.GetAppProduct()} {AppInfo.GetAppVer()}";

        public TimeSpan CodeLimit { get; } = TimeSpan.FromDays(7);
    }
}
