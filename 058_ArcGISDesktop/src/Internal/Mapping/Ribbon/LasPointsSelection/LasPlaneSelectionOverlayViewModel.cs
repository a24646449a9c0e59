using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection
{
  /// <summary>
  /// The settings of the plane selection tool's overlay: the distance from a point to its
  /// neighbours, the tolerance of points on one plane and the distance searched on either side of
  /// the seed plane (the plane filter's defaults).
  /// </summary>
  internal class LasPlaneSelectionOverlayViewModel : ViewModelBase
  {
    private double _clusteringDistance = LasSelectionConsts.Plane_ClusteringDistance_Default;
    private double _planeTolerance = LasSelectionConsts.Plane_PlaneTolerance_Default;
    private double _maximumDistance = LasSelectionConsts.Plane_MaximumDistance_Default;

    public double ClusteringDistance
    {
      get => _clusteringDistance;
      set => SetProperty(ref _clusteringDistance, value, () => ClusteringDistance);
    }

    public double PlaneTolerance
    {
      get => _planeTolerance;
      set => SetProperty(ref _planeTolerance, value, () => PlaneTolerance);
    }

    public double MaximumDistance
    {
      get => _maximumDistance;
      set => SetProperty(ref _maximumDistance, value, () => MaximumDistance);
    }

    /// <summary>The values handed to the selection, in the engine's order, read for each sketch.</summary>
    public (double ClusteringDistance, double PlaneTolerance, double MaximumDistance) GetParams() =>
      (ClusteringDistance, PlaneTolerance, MaximumDistance);
  }
}
