using System;

namespace Cydevex.JukeDoX.Recording
{
    /// <summary>
    /// The state of a recording, and how far it has come (Current of Max).
    /// </summary>
    public class RecordingProgressingEventArgs : EventArgs
    {
        public RecordingProgressingEventArgs(RecordingState state, int current, int max)
        {
            State = state;
            Current = current;
            Max = max;
        }

        public RecordingState State { get; }
        public int Current { get; }
        public int Max { get; }
    }
}
