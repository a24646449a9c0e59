/*
 * Declares one event that reports video metadata changes through VideoMetadataEventArgs.
 */
using ArcGIS.Desktop.FullMotionVideo.Events;
using System;

namespace ArcGIS.Desktop.FullMotionVideo.Base
{
  internal interface IMetadataProducer
  {
    event EventHandler<VideoMetadataEventArgs> VideoMetadataChanged;
  }
}
