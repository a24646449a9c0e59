using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The construct polygons command's settings that its options panel shows: the map, the cluster
  /// tolerance and its least value (in meters), and whether existing features take part.
  /// </summary>
  internal class ConstructPolygonsViewModel : PropertyChangedBase
  {
    private double _clusterTolerance;
    private double _minClusterTolerance;
    private bool _useExistingFeatures;

    public ConstructPolygonsViewModel(Map map)
    {
      Map = map;
    }

    public Map Map { get; }

    public double ClusterTolerance
    {
      get => _clusterTolerance;
      set => SetProperty(ref _clusterTolerance, value);
    }

    public double MinClusterTolerance
    {
      get => _minClusterTolerance;
      set => SetProperty(ref _minClusterTolerance, value);
    }

    public bool UseExistingFeatures
    {
      get => _useExistingFeatures;
      set => SetProperty(ref _useExistingFeatures, value);
    }
  }
}
