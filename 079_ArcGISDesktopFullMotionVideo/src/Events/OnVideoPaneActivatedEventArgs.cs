/*
 * Event data that pairs a pane instance ID with a video Guid. The constructor sets both once, and
 * they are exposed only through read-only properties, so handlers cannot change them.
 */
using System;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
  /// <summary>
  /// OnVideoPaneActivateEvent
  /// </summary>
  class OnVideoPaneActivatedEventArgs : EventArgs
  {

    private uint _paneInstanceID;
    private Guid _videoID;

    public OnVideoPaneActivatedEventArgs(uint paneInstanceID, Guid videoID)
    {
      _paneInstanceID = paneInstanceID;
      _videoID = videoID;
    }

    public uint PaneInstanceID
    {
      get
      {
        return _paneInstanceID;
      }
    }

    public Guid VideoID
    {
      get
      {
        return _videoID;
      }
    }
  }
}
