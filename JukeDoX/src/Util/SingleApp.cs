/*
 * Allows one copy of the program per session by way of a named mutex in the session's Local
 * namespace. The constructor opens the mutex and decides once whether another copy had already
 * created it. CheckAppInstance only returns that stored answer. WakeupWindow finds the other
 * copy's window by its title and brings it forward. Dispose closes the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Serilog;

namespace Cydevex.JukeDoX.Util
{
    /// <summary>
    /// Lets one copy of the program run in a session. The first copy creates a named mutex and
    /// holds it while this object lives; a later copy finds it there (ERROR_ALREADY_EXISTS) and
    /// can bring the first copy's main window to the front.
    /// </summary>
    internal class SingleApp : IDisposable
    {
        private const int ERROR_ALREADY_EXISTS = 183;
        private const int SW_RESTORE = 9;

        /// <summary>
        /// The Local\ prefix scopes the name to the current session, and the company and product
        /// names make it specific to this program.
        /// </summary>
        private static readonly string mutexName = $@"Local\{AppInfo.GetAppCompany()}.{AppInfo.GetAppProduct()}.SingleApp";

        private IntPtr mutex;
        private readonly bool exists;

        public SingleApp()
        {
            mutex = NativeMethods.CreateMutex(IntPtr.Zero, false, mutexName);
            // GetLastWin32Error is meaningful here only because the import sets SetLastError and
            // nothing runs between the two calls; a zero handle, meaning creation failed, leaves
            // exists false, so a failure reads as no other copy.
            exists = mutex != IntPtr.Zero && Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS;
        }

        /// <summary>
        /// True when another copy of the program runs.
        /// </summary>
        public bool CheckAppInstance()
        {
            return exists;
        }

        /// <summary>
        /// Restores and brings to the front the top-level window whose title starts with
        /// MainForm.BaseTitle.
        /// </summary>
        public void WakeupWindow()
        {
            var found = IntPtr.Zero;
            var title = new StringBuilder(512);
            NativeMethods.EnumWindows((hWnd, lParam) =>
            {
                // The builder is shared by every callback, so each window's title must replace the
                // previous one rather than append to it.
                title.Length = 0;
                NativeMethods.GetWindowText(hWnd, title, title.Capacity);
                if (!title.ToString().StartsWith(MainForm.BaseTitle, StringComparison.Ordinal))
                    return true;
                found = hWnd;
                return false;
            }, IntPtr.Zero);

            if (found == IntPtr.Zero)
            {
                Log.Logger.Here().Warning("No window of the running copy found.");
                return;
            }
            // SetForegroundWindow alone does not un-minimize, so a minimized window is first
            // restored.
            if (NativeMethods.IsIconic(found))
                NativeMethods.ShowWindow(found, SW_RESTORE);
            NativeMethods.SetForegroundWindow(found);
            Log.Logger.Here().Information("Woke up the running window {Title}.", title.ToString());
        }

        public void Dispose()
        {
            if (mutex != IntPtr.Zero)
            {
                NativeMethods.CloseHandle(mutex);
                // Zeroing the field makes a second Dispose do nothing instead of closing the
                // handle twice.
                mutex = IntPtr.Zero;
            }
        }

        private static class NativeMethods
        {
            public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

            [DllImport("kernel32", EntryPoint = "CreateMutexW", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

            [DllImport("kernel32", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool CloseHandle(IntPtr hObject);

            [DllImport("user32")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

            [DllImport("user32", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode)]
            public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

            [DllImport("user32")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool IsIconic(IntPtr hWnd);

            [DllImport("user32")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

            [DllImport("user32")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetForegroundWindow(IntPtr hWnd);
        }
    }
}
