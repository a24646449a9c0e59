using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SuitabilityParameters
  {
    /// <summary>
    /// Makes the final suitability map again: a criteria model's from its transformed criteria (the engine's suitability
    /// map, shown in the map's layer), a submodels model's from its submodels; with fromFullRun the regions are then
    /// located on it.
    /// </summary>
    internal async Task CreateFullSuitabilityMap(bool fromFullRun)
    {
      var samUtil = new SAModelsUtil();
      var pm = samUtil.GetPanelParameters(SAModelConstants.CONTROL) as ControlParameters;
      if (pm == null)
        return;
      if (pm.SuitabilityModelInputIndex == 0)
      {
        if (!await QueuedTask.Run(() => samUtil.CreateSuitabilityMap()) || string.IsNullOrEmpty(SuitabilityMapDataXML))
          return;
        if (SuitabilityMapLayer != null)
          await samUtil.SetRasterDataConnectionForLayer(SuitabilityMapLayer, SuitabilityMapDataXML);
        else
        {
          SuitabilityMapLayer = await samUtil.CreateRasterLayer(null, SuitabilityMapDataXML, samUtil.GetSuitabilityModelLayer(), SuitabilityMapLayerName);
          await samUtil.SetRasterColorizerForLayer(SuitabilityMapLayer, samUtil.GetContinuousColorizer(FromScale, ToScale, eRampType.Original));
        }
      }
      else if (!await samUtil.UpdateSuitabilityMapForSubmodels())
        return;
      if (SuitabilityMapLayer == null)
        return;
      SuitabilityMapLayerURI = SuitabilityMapLayer.URI;
      HasFinalSuitabilityMap = true;
      samUtil.SetReportGenerationState();
      if (fromFullRun && samUtil.GetPanelParameters(SAModelConstants.LOCATE) is LocateParameters lp)
        await lp.CreateLocateRegionsResult();
    }
  }
}
