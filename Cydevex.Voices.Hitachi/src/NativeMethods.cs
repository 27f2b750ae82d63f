/*
 * Declares the kernel32 calls for loading a native library at run time, finding an exported
 * function in it by name, and releasing it again; on failure each call sets the last Win32 error.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.Voices.Hitachi
{
    internal static class NativeMethods
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// ANSI with exact spelling, because GetProcAddress exists only as one export and takes the
        /// function name as an ANSI string.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool FreeLibrary(IntPtr hModule);
    }
}
