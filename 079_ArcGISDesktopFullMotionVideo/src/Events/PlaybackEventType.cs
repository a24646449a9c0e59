/*
 * Lists the playback commands: play, pause, stop, stepping, fast motion, jumps to either end, and
 * seek.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Events
{
    internal enum PlaybackEventType
    {
        Play,
        Pause,
        Stop,
        StepForward,
        StepBackward,
        FastForward,
        FastReverse,
        JumpToEnd,
        JumpToStart,
        Seek
    }
}
