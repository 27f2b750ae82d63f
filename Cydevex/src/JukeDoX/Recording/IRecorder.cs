/*
 * Starts and stops a recording, reports progress through an event and releases its resources when
 * disposed.
 */
using System;

namespace Cydevex.JukeDoX.Recording
{
    public interface IRecorder : IDisposable
    {
        event EventHandler<RecordingProgressingEventArgs> RecordingProgressing;

        void Start();
        void Stop();
    }
}
