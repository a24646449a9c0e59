using System;
using ArcGIS.Desktop.FullMotionVideo.Enums;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
  // Event class which encapsulate the trick play command enum
  class VideoPlayerFunctionEventArgs : EventArgs
  {
    /// <summary>
    /// Holds the enum's zero value unless the sender sets it.
    /// </summary>
    public PlayerFunctions PlayerFunction { get; set; }
  }
}
