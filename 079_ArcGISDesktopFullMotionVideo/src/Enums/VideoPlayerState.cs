/*
 * Player states numbered from Playing at 0 through StreamDisconnected at 7 and Other at 8.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum VideoPlayerState : int
  {
    Playing = 0,
    Paused,
    FastForward,
    FastReverse,
    SlowForward,
    SlowReverse,
    Stopped,
    StreamDisconnected,
    Other,
  };
}
