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

    /// <summary>The sublayer of the trajectories' footprints (the one that is not of points).</summary>
    public FeatureTrajectorySubLayer GetFootprintLayer() =>
      Layers.OfType<FeatureTrajectorySubLayer>().FirstOrDefault(l => l.ShapeType != ArcGIS.Core.CIM.mitaDorType.mitaDorPoint);

    /// <summary>
    /// The field of the points that holds a variable, by its name; null when the trajectories have no such variable.
    /// The fields hold the variable's values as they are, so its scale factor is 1.
    /// </summary>
    public FieldDescription GetVariable(string variableName, MapMember mapMember, out double scaleFactor)
    {
      scaleFactor = 1.0;
      return GetPointLayer()?.GetFieldDescriptions()
        .FirstOrDefault(field => string.Equals(field.Name, variableName, System.StringComparison.OrdinalIgnoreCase));
    }
  }
}
