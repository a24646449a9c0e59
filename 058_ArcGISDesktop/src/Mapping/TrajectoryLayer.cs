using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The layer of a trajectory dataset: its footprint and point sublayers.</summary>
  public sealed class TrajectoryLayer : CompositeLayer
  {
    internal TrajectoryLayer() { }

    /// <summary>The sublayer of the trajectory's points.</summary>
    public FeatureTrajectorySubLayer GetPointLayer() =>
      Layers.OfType<FeatureTrajectorySubLayer>().FirstOrDefault(l => l.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint);
  }
}
