/*
 * Recording stages are numbered 0 through 4 from parse start to finish. Error is -1, so it sorts
 * below every stage.
 */
namespace Cydevex.JukeDoX.Recording
{
    /// <summary>
    /// 録音の状態を表します。
    /// </summary>
    public enum RecordingState
    {
        Error = -1,
        ParseStarted = 0,
        RecordStarted = 1,
        RecordProgressing = 2,
        EncodeStarted = 3,
        Finished = 4
    }
}
