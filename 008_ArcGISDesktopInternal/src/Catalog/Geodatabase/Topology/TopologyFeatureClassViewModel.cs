using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
  /// <summary>
  /// A feature class of the feature dataset that a topology may take part in, with the ranks the topology gives it.
  /// </summary>
  internal class TopologyFeatureClassViewModel : PropertyChangedBase
  {
    private string _xyRank;
    private string _zRank;

    public string FeatureClassName { get; set; }

    public ShapeType ShapeType { get; set; }

    /// <summary>The width of the class's ObjectID field as shown to the user; all classes of one topology share it.</summary>
    public string ObjectIDType { get; set; }

    public string XYRank
    {
      get { return _xyRank; }
      set { SetProperty(ref _xyRank, value, () => XYRank); }
    }

    public string ZRank
    {
      get { return _zRank; }
      set { SetProperty(ref _zRank, value, () => ZRank); }
    }
  }
}
