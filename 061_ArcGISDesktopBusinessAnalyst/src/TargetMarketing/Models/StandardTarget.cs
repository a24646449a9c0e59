namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
  /// <summary>
  /// The four targets that the segments fall in by their index and composition.
  /// </summary>
  internal enum StandardTarget
  {
    CORE,
    DEVELOPMENTAL,
    NICHE,
    MONITOR
  }
}
