using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset.Analyst3DDatasetUtils;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
  /// <summary>
  /// One row of the surface constraints list, filled one column at a time through SetPropsFromIndex
  /// in the order of LasConstraintStatsIndex.
  /// </summary>
  internal class StatsConstraintItem : ViewModelBase
  {
    public string Name { get; set; }

    public string FullPath { get; set; }

    public string GeometryType { get; set; }

    public string ID { get; set; }

    public string HeightSource { get; set; }

    public string SurfaceType { get; set; }

    private string _featureClass;
    /// <summary>The text shown for the feature class: its full path or its name.</summary>
    public string FeatureClass
    {
      get { return _featureClass; }
      set { SetProperty(ref _featureClass, value, () => FeatureClass); }
    }

    private ImageSource _imageSmall;
    public ImageSource ImageSmall
    {
      get { return _imageSmall; }
      set { SetProperty(ref _imageSmall, value, () => ImageSmall); }
    }

    private bool _showFullFCPath;
    public bool ShowFullFCPath
    {
      get { return _showFullFCPath; }
      set
      {
        _showFullFCPath = value;
        FeatureClass = _showFullFCPath ? FullPath : Name;
      }
    }

    public void SetPropsFromIndex(int index, string value)
    {
      switch ((LasConstraintStatsIndex)index)
      {
        case LasConstraintStatsIndex.Name:
          Name = value;
          break;
        case LasConstraintStatsIndex.FullPath:
          FullPath = value;
          break;
        case LasConstraintStatsIndex.GeometryType:
          GeometryType = value;
          break;
        case LasConstraintStatsIndex.ID:
          ID = value;
          break;
        case LasConstraintStatsIndex.HeightSource:
          HeightSource = value;
          break;
        case LasConstraintStatsIndex.SurfaceType:
          // A surface type that is not a number or has no label shows as mass points.
          SurfaceType = int.TryParse(value, out int surfaceType) && GeneralUtils.SurfaceTypeToStringDict.TryGetValue((esriTinSurfaceType)surfaceType, out string label)
            ? label
            : LASPropertyPagesRes.MassPoints;
          break;
      }
    }
  }
}
