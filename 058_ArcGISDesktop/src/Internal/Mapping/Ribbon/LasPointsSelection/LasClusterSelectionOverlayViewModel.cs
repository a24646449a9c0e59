using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection
{
  /// <summary>
  /// The settings of the cluster selection tool's overlay: the search radius around the clicked
  /// point and the largest number of points selected (the cluster filter's defaults).
  /// </summary>
  internal class LasClusterSelectionOverlayViewModel : ViewModelBase
  {
    private double _searchRadius = 0.2;
    private uint _maximumNumberOfPoints = 1000;

    public double SearchRadius
    {
      get => _searchRadius;
      set => SetProperty(ref _searchRadius, value, () => SearchRadius);
    }

    public uint MaximumNumberOfPoints
    {
      get => _maximumNumberOfPoints;
      set => SetProperty(ref _maximumNumberOfPoints, value, () => MaximumNumberOfPoints);
    }

    /// <summary>The values handed to the selection, read for each sketch.</summary>
    public (double SearchRadius, uint MaximumNumberOfPoints) GetParams() => (SearchRadius, MaximumNumberOfPoints);
  }
}
