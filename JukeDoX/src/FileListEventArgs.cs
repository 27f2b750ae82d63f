/*
 * Event arguments that carry one file list item or an array of them; each constructor stores its
 * value as given, without copying or checking it.
 */
using System;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX
{
    internal class FileListEventArgs : EventArgs
    {
        public FileListEventArgs(FileListItem fli)
        {
            FileListItem = fli;
        }

        public FileListItem FileListItem { get; }
    }

    internal class FileListMultiEventArgs : EventArgs
    {
        public FileListMultiEventArgs(FileListItem[] flis)
        {
            FileListItems = flis;
        }

        public FileListItem[] FileListItems { get; }
    }
}
