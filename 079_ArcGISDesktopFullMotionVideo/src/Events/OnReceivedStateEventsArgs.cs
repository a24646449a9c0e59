using System;
using ArcGIS.Desktop.FullMotionVideo.Enums;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
  // Event class which carries the video player's state, as the controller reads it from the player
  class OnReceivedStateEventsArgs : EventArgs
  {
    public VideoPlayerState VideoState { get; set; }
  }
}
