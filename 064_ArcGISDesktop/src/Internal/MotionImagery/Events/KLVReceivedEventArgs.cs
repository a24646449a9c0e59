using System;

namespace ArcGIS.Desktop.Internal.MotionImagery.Events
{
  /// <summary>
  /// KLVPlayerInternal.KLVReceived: a metadata packet of the principal stream arrived at the given
  /// elapsed time of the video.
  /// </summary>
  public class KLVReceivedEventArgs : EventArgs
  {
    public KLVReceivedEventArgs(TimeSpan elapsedTime)
    {
      ElapsedTime = elapsedTime;
    }

    public TimeSpan ElapsedTime { get; }
  }
}
