using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class LocateParameters
  {
    // The Locate Regions tool's parameters, in the tool's order (the order the online run hands them on in).
    private static readonly string[] LocateRegionsToolParams =
    {
      "in_raster", "out_raster", "total_area", "area_units", "number_of_regions", "region_shape", "region_orientation",
      "shape_tradeoff", "evaluation_method", "minimum_area", "maximum_area", "minimum_distance", "maximum_distance",
      "distance_units", "in_existing_regions", "number_of_neighbors", "no_islands", "region_seeds", "region_resolution",
      "selection_method"
    };

    /// <summary>Locates the regions on the portal (a web imagery result): the online Locate run.</summary>
    internal void CreateLocateRegionsResultForWeb()
    {
      ExecuteOnlineLocate_Click_OLD(null);
    }

    /// <summary>Points the locate tool's input at the model's suitability map.</summary>
    internal async Task RefreshLocateParameters()
    {
      var util = new SAModelsUtil();
      var sp = util.GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      var inRaster = _locate_params.FirstOrDefault(x => x.paramName == "in_raster");
      if (sp?.SuitabilityMapLayer == null || inRaster == null)
        return;
      inRaster.Value = await util.GetDatasetPathFromLayer(sp.SuitabilityMapLayer);
    }

    /// <summary>Locates the regions with the local tool and adds its output raster to the model's group as the regions' layer.</summary>
    internal async Task CreateLocateRegionsResult()
    {
      var util = new SAModelsUtil();
      var grpLayer = util.GetSuitabilityModelLayer();
      if (grpLayer == null)
        return;
      await RefreshLocateParameters();
      var values = LocateRegionsToolParams.Select(p => (object)GetLocateRegionsParameterValue(p)).ToArray();
      var result = await Geoprocessing.ExecuteToolAsync("sa.LocateRegions", Geoprocessing.MakeValueArray(values));
      if (result == null || result.IsFailed || result.IsCanceled)
        return;
      string outRaster = GetLocateRegionsParameterValue("out_raster");
      var item = ItemFactory.Instance.Create(outRaster);
      LocateRegionsLayer = await util.CreateRasterLayer(item, null, grpLayer, Path.GetFileName(outRaster));
      if (LocateRegionsLayer != null)
        LocateRegionsLayerXml = await util.GetDatasetConnectionFromLayerOrDatasetAsync(LocateRegionsLayer, string.Empty);
    }
  }
}
