/*
 * Names transport commands; Play is pinned at 0 and later values count up to JumpToEnd at 10.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum PlayerFunctions : int
  {
    Play = 0,
    Pause,
    Stop,
    FastReverse,
    FastForward,
    StepForward,
    StepBackward,
    SlowForward,
    SlowReverse,
    JumpToStart,
    JumpToEnd,
  }
}
