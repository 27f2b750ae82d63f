/*
 * Keeps encrypted activation data as a single named value under a key in the current user's
 * registry hive. Save encrypts the data's string form with EncodeKey and writes it. Load reads it
 * back and decrypts it with the same key. Delete removes only the value and leaves the key.
 * Exceptions are logged and turned into null or false.
 */
using System;
using Microsoft.Win32;
using Serilog;
using static Cydevex.JukeDoX.LoggerExtensions;

namespace Cydevex.Activation.IO
{
    internal class ActivationRegistryIO : IActivationIO
    {
        private readonly IActivationConfig conf;

        public ActivationRegistryIO(IActivationConfig _conf)
        {
            conf = _conf;
        }

        /// <summary>
        /// A missing key gives null before any decryption is tried. A failure while reading,
        /// decrypting or parsing also gives null.
        /// </summary>
        public ActivationData Load()
        {
            try
            {
                string regKey = conf.ActivationRegistryKey;
                string actRegName = conf.ActivationRegistryName;
                // The false argument opens the key read-only.
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(regKey, false))
                {
                    if (rk == null) return null;
                    return ActivationData.FromString(Cipher.DecryptString((string)rk.GetValue(actRegName), conf.EncodeKey));
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "");
                return null;
            }
        }

        public bool Save(ActivationData data)
        {
            try
            {
                string regKey = conf.ActivationRegistryKey;
                // CreateSubKey opens the key, or creates it if it does not exist yet.
                using (RegistryKey box = Registry.CurrentUser.CreateSubKey(regKey))
                {
                    string registerName = conf.ActivationRegistryName;
                    string encText = Cipher.EncryptString(data.ToString(), conf.EncodeKey);
                    // The value is stored with the ExpandString kind rather than plain String.
                    box.SetValue(registerName, encText, RegistryValueKind.ExpandString);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// DeleteValue throws when the named value is absent, and that case ends in the catch and
        /// returns false. Opening with CreateSubKey leaves an empty key behind if none existed
        /// before.
        /// </summary>
        public bool Delete()
        {
            try
            {
                string regKey = conf.ActivationRegistryKey;
                using (RegistryKey box = Registry.CurrentUser.CreateSubKey(regKey))
                {
                    string registerName = conf.ActivationRegistryName;

                    box.DeleteValue(registerName);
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
