namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// The quadrant of the index / composition chart that a segment falls in.
  /// </summary>
  public enum FourQuadrantType
  {
    Core,
    Niche,
    Developmental,
    Monitor,
  }
}
