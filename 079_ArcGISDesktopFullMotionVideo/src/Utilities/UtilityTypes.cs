/*
 * Plain option types for video tooling: bounding-box modes, the settings bundle for an export, the
 * export kinds, the unit an export rate is measured in, and the bases for synchronization.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
  internal enum BoundingBoxType
  {
    None,
    ChipFrame,
    AddTracker,
    MoveTracker,
    RemoveTracker
  }

  /// <summary>
  /// Settings used when exporting from a video.
  /// </summary>
  internal struct ExportParams
  {
    public ExportType ExportType;
    public string FilePrefix;
    public string LocationPath;
    /// <summary>
    /// Rate is read together with RateUnit, whose PulseType says whether it counts data, time or
    /// neither.
    /// </summary>
    public int Rate;
    public PulseType RateUnit;
    public int ImageFormat;
    public string MosaicDatasetPath;
    public bool IsAddToMosaicDatasetEnabled;
    public bool AddToMap;
    public bool FrameCenterEnabled;
    public bool FrameOutlineEnabled;
    public bool SensorPositionEnabled;
    public bool SensorPositionTrailEnabled;
  }

  internal enum ExportType
  {
    MetadataToCSV,
    MetadataToFeatures,
    VMTIToFeatures,
    FramesToImages,
    StreamRecording
  }

  internal enum PulseType
  {
    Data,
    Time,
    None
  }

  internal enum SynchronizationBasis
  {
    Media,
    Metadata,
    Current
  }
}
