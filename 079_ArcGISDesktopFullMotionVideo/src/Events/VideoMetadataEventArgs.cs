using System;
using ArcGIS.Desktop.FullMotionVideo.Metadata;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
  /// <summary>
  /// Video metadata event
  /// </summary>
  class VideoMetadataEventArgs : EventArgs
  {
    /// <summary>
    /// Metadata info
    /// </summary>
    public MetadataInfo MetadataInfo
    {
      get;
      set;
    }
  }
}
