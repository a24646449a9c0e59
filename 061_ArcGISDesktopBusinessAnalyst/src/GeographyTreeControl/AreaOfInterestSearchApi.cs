using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl
{
  /// <summary>
  /// The area of interest search: a standard geography unit chosen in the geography tree dialog,
  /// made into a layer by the standard geography trade area tool.
  /// </summary>
  internal static class AreaOfInterestSearchApi
  {
    /// <summary>
    /// The geography tree's dialog and its models (GeographyUnitsModelNode, the tree model factory)
    /// are not in this tree yet.
    /// </summary>
    public static Task<GeoUnit> AreaOfInterestSearchDialog()
    {
      throw new NotSupportedException("No geography tree dialog to search an area of interest in");
    }

    /// <summary>
    /// The tool's parameters for a unit are read from the geography tree's models, which are not in
    /// this tree yet.
    /// </summary>
    public static Task<FeatureLayer> RunStdGeo(GeoUnit geoUnit)
    {
      throw new NotSupportedException("No standard geography parameters for " + geoUnit?.Name);
    }
  }
}
