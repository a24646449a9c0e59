namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A sublayer of a trajectory layer (its footprints or its points).</summary>
  public sealed class FeatureTrajectorySubLayer : FeatureLayer
  {
    internal FeatureTrajectorySubLayer() { }
  }
}
