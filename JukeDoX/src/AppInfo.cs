using System;
using System.IO;
using System.Reflection;

namespace Cydevex.JukeDoX
{
    internal static class AppInfo
    {
        #region Public Methods

        public static string GetAppCompany()
        {
            return GetCustomAttribute<AssemblyCompanyAttribute>(Assembly.GetExecutingAssembly()).Company;
        }

        public static string GetAppCopyright()
        {
            return GetCustomAttribute<AssemblyCopyrightAttribute>(Assembly.GetExecutingAssembly()).Copyright;
        }

        public static string GetAppDescription()
        {
            return GetCustomAttribute<AssemblyDescriptionAttribute>(Assembly.GetExecutingAssembly()).Description;
        }

        public static string GetAppProduct()
        {
            return GetCustomAttribute<AssemblyProductAttribute>(Assembly.GetExecutingAssembly()).Product;
        }

        public static Version GetAppVer()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        public static string GetAppExeDir()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Looks up the single attribute of type T on the assembly. The as-cast yields null when
        /// none is present, so the public getters depend on that attribute being declared.
        /// </summary>
        private static T GetCustomAttribute<T>(Assembly a) where T : Attribute
        {
            var att = Attribute.GetCustomAttribute(a, typeof(T));
            return att as T;
        }

        #endregion Private Methods
    }
}
