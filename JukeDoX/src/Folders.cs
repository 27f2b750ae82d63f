/*
 * Builds company- and product-specific folder paths under the machine-wide application data, temp,
 * local user and roaming user locations, and finds a free file name beside an existing one.
 * Company and product are read from the assembly attributes once, when the class is first used.
 * None of these methods creates a folder or file.
 */
using System;
using System.IO;

namespace Cydevex.JukeDoX
{
    internal static class Folders
    {
        #region Variables

        private static readonly string company = AppInfo.GetAppCompany();

        private static readonly string product = AppInfo.GetAppProduct();

        #endregion Variables

        #region Public Methods

        public static string GetSystemJukeDoXFolder()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), company), product);
        }

        public static string GetTempJukeDoXFolder()
        {
            return Path.Combine(Path.Combine(Path.GetTempPath(), company), product);
        }

        public static string GetUserLocalJukeDoXFolder()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company), product);
        }

        public static string GetUserRoamingJukeDoXFolder()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), company), product);
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Returns p itself when no file exists there. Otherwise it adds _1, _2 and so on before
        /// the extension until the name is free, e.g. out/a.txt gives out/a_1.txt, or out/a_2.txt
        /// if that exists too. Only files are checked, and the returned name is not reserved.
        /// </summary>
        internal static string EnsurePath(string p)
        {
            if (!File.Exists(p))
            {
                return p;
            }
            var dn = Path.GetDirectoryName(p);
            var fn = Path.GetFileNameWithoutExtension(p);
            var ex = Path.GetExtension(p);
            var n = 1;
            while (true)
            {
                var afn = string.Format("{0}_{1}{2}", fn, n, ex);
                var ap = Path.Combine(dn, afn);
                if (!File.Exists(ap))
                {
                    return ap;
                }
                n++;
            }
        }

        #endregion Internal Methods
    }
}
