/*
 * Event arguments that carry either one chapter or an array of chapters; each constructor stores
 * its value as given, with no null check.
 */
using System;
using Cydevex.JukeDoX.Documents;

namespace Cydevex.JukeDoX
{
    internal class ChapterEventArgs : EventArgs
    {
        public ChapterEventArgs(IChapter c)
        {
            Chapter = c;
        }

        public IChapter Chapter { get; }
    }

    internal class ChapterMultiEventArgs : EventArgs
    {
        public ChapterMultiEventArgs(IChapter[] c)
        {
            Chapters = c;
        }

        public IChapter[] Chapters { get; }
    }
}
