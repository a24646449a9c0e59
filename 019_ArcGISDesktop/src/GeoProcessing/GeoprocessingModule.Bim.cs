using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing
{
  public sealed partial class GeoprocessingModule
  {
    /// <summary>
    /// The tool value of the building scene layer selected in the active contents (the first one), or null when none is
    /// selected; the scene layer package command hands it to the tool as its input.
    /// </summary>
    internal static string GetSelectedBuildingLayerPath()
    {
      var layer = MappingInternal.ActiveTOC?.SelectedLayers.OfType<BuildingSceneLayer>().FirstOrDefault();
      return layer == null ? null : ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(layer).FirstOrDefault();
    }
  }
}
