/*
 * Carries the item whose data failed to load and the exception raised. Both are fixed at
 * construction.
 */
using System;

namespace Cydevex.JukeDoX.FileList
{
    public class LoadDataFailedEventArgs : EventArgs
    {
        public LoadDataFailedEventArgs(FileListItem file, Exception e)
        {
            this.File = file;
            this.Exception = e;
        }

        public FileListItem File { get; }
        public Exception Exception { get; }
    }
}
