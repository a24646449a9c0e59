using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SAModelsUtil
  {
    /// <summary>A unique transform needs an integer criterion: a row whose criterion is not one loses its transform (category -1).</summary>
    internal void ValidateTransformFromCriteriaType(Layer criterion, SuitabilityParameters sp, SuitabilityParameters.SuitabilityRow row)
    {
      if (criterion == null || sp == null || row == null || string.IsNullOrEmpty(row.XmlDataConn))
        return;
      GeoprocessingModule.SAService.ValidateQueryDataset(row.XmlDataConn, out _, out bool isInteger);
      row.IsInteger = isInteger;
      if (row.TransformCategory != eRasterStretchType.Unique || isInteger)
        return;
      row.XmlXfmConn = row.XmlWXfmConn = string.Empty;
      row.TransformCategory = -1;
      row.TransformLayer = null;
      row.UniqueTransformUsed = false;
    }

    /// <summary>
    /// The row's transform layer (isTransform) or, without a row, the suitability map's layer: found in the model by
    /// name or URI, else made from the saved connection; refreshPath points a found layer at that connection. Its
    /// connection, statistics and colorizer are then read into the row or the suitability panel.
    /// </summary>
    internal async Task AddOrRefreshLayer(SuitabilityParameters.SuitabilityRow row, string nameOrUri, bool isTransform, bool refreshPath = true)
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      var grp = GetSuitabilityModelLayer();
      if (sp == null || grp == null || (isTransform && (row == null || (row.TransformCategory < 0 && string.IsNullOrEmpty(row.XmlXfmConn)))))
        return;
      string xml = isTransform ? row.XmlXfmConn : sp.SuitabilityMapDataXML;
      Layer lyr = FindMatchingLayerByNameOrURI(grp.Layers, nameOrUri, nameOrUri);
      if (lyr == null)
      {
        if (string.IsNullOrEmpty(xml))
          return;
        lyr = isTransform
          ? await CreateSuitabilityRasterLayer(null, xml, grp, row.TransformName, eSuitabilityLayerType.Transform, true, true)
          : await CreateSuitabilityRasterLayer(null, xml, grp, sp.SuitabilityMapLayerName, eSuitabilityLayerType.SuitabilityMap);
        if (lyr == null)
          return;
      }
      else if (refreshPath)
        await SetRasterDataConnectionForLayer(lyr, xml);
      xml = await GetDatasetConnectionFromLayerOrDatasetAsync(lyr, string.Empty);
      INativePropertySet irp = GetRasterProperties(xml);
      bool hasStats = irp != null && irp.ContainsKey("StatsMin") && irp.ContainsKey("StatsMax") && irp.ContainsKey("StatsMean") && irp.ContainsKey("StatsStdv");
      if (isTransform)
      {
        row.TransformLayer = lyr;
        row.TransformLayerURI = lyr.URI;
        row.XmlXfmConn = row.XmlWXfmConn = xml;
        if (hasStats)
        {
          row.TransformMin = row.WeightedTransformMin = (double)irp.GetValue("StatsMin");
          row.TransformMax = row.WeightedTransformMax = (double)irp.GetValue("StatsMax");
          row.TransformMean = row.WeightedTransformMean = (double)irp.GetValue("StatsMean");
          row.TransformStdv = row.WeightedTransformStdv = (double)irp.GetValue("StatsStdv");
        }
        await SetRasterColorizerForLayer(lyr, await GetTransformColorizer(row, sp.FromScale, sp.ToScale, xml));
        return;
      }
      sp.SuitabilityMapLayer = lyr;
      sp.SuitabilityMapLayerURI = lyr.URI;
      sp.SuitabilityMapDataXML = xml;
      if (hasStats)
      {
        sp.SuitabilityMin = (double)irp.GetValue("StatsMin");
        sp.SuitabilityMax = (double)irp.GetValue("StatsMax");
        sp.SuitabilityMean = (double)irp.GetValue("StatsMean");
        sp.SuitabilityStdv = (double)irp.GetValue("StatsStdv");
        await SetRasterColorizerForLayer(lyr, GetContinuousColorizer(sp.SuitabilityMin, sp.SuitabilityMax, eRampType.Original));
      }
      // update our astore with this data
      var suitQueryInfo = sp.QueryItems.FirstOrDefault(x => x.LayerName == sp.SuitabilityMapLayerName);
      if (suitQueryInfo != null)
      {
        suitQueryInfo.LayerItem = lyr;
        suitQueryInfo.LayerURI = lyr.URI;
        suitQueryInfo.LyrConnect = xml;
      }
    }

    /// <summary>The row's transform layer pointed at (or made in the group from) its saved transformed dataset, drawn over the scale.</summary>
    internal async Task UpdateLayerFromSavedTransform(SuitabilityParameters.SuitabilityRow row, double fromScale, double toScale, GroupLayer grp)
    {
      if (row == null || grp == null || row.TransformCategory < 0 || string.IsNullOrEmpty(row.SaveTransformedDatasetXML) || !GeoprocessingModule.SAService.IsValidDataConnection(row.SaveTransformedDatasetXML))
        return;
      Layer lyr = row.TransformLayer;
      if (lyr != null)
        await SetRasterDataConnectionForLayer(lyr, row.SaveTransformedDatasetXML);
      else
        lyr = await CreateSuitabilityRasterLayer(null, row.SaveTransformedDatasetXML, grp, row.TransformName, eSuitabilityLayerType.Transform, true, true);
      if (lyr == null)
        return;
      row.TransformLayer = lyr;
      row.TransformLayerURI = lyr.URI;
      row.XmlXfmConn = row.XmlWXfmConn = await GetDatasetConnectionFromLayerOrDatasetAsync(lyr, string.Empty);
      await SetRasterColorizerForLayer(lyr, await GetTransformColorizer(row, fromScale, toScale, row.XmlXfmConn));
    }

    /// <summary>
    /// The row's transform made by the engine (its regression transform with isRegression) and its layer added or
    /// updated; then, unless transformOnly, the suitability map made again from the transforms and its layer updated.
    /// </summary>
    internal async Task<bool> AddOrUpdateSuitabilityLayersFromTransform(SuitabilityParameters.SuitabilityRow row, bool isISR, Progressor progressor, bool isRegression, bool transformOnly)
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      if (row == null || sp == null || (!isRegression && row.TransformCategory < 0))
        return false;
      INativePropertySet props = isRegression ? GetRegressionTransformProps(row)
        : row.TransformCategory == eRasterStretchType.Stretch ? await GetContinuousTransformProps(row)
        : await GetDiscreteTransformProps(row);
      if (props == null)
        return false;
      if (row.TransformLayer == null)
        row.TransformName = SaModelsResources.XfmLyrName + row.RasterName;
      props.AddKeyValue("DataConnection", row.XmlDataConn);
      string xfmXml = await QueuedTask.Run(() => GeoprocessingModule.SAService.CreateTransform(props), progressor);
      if (string.IsNullOrEmpty(xfmXml))
        return false;
      row.XmlXfmConn = xfmXml;
      if (isRegression)
        row.XmlRegConn = xfmXml;
      await AddOrRefreshLayer(row, row.TransformLayer?.URI ?? row.TransformName, true);
      if (row.TransformLayer == null)
        return false;
      if (transformOnly)
        return true;

      // The set names the rows' transforms and weights and clears an image service suitability layer (isISR).
      INativePropertySet suitProps = isRegression ? GetRegressionSuitabilityProps(row, isISR) : GetSuitabilityProps(row, isISR);
      if (suitProps == null)
        return false;
      string smapXml = await QueuedTask.Run(() => GeoprocessingModule.SAService.CreateSuitabilityMap(suitProps), progressor);
      if (string.IsNullOrEmpty(smapXml))
        return false;
      sp.SuitabilityMapDataXML = smapXml;
      await AddOrRefreshLayer(null, sp.SuitabilityMapLayer?.URI ?? sp.SuitabilityMapLayerName, false);
      sp.HasFinalSuitabilityMap = false;
      sp.EnableEvaluateLocate = false;
      sp.DoEvaluateViewUpdate = true;
      SetSuitabilityItemsState();
      return sp.SuitabilityMapLayer != null;
    }

    /// <summary>The colorizer of a transform by its category: unique values, class breaks or a stretch over the scale.</summary>
    private async Task<CIMRasterColorizer> GetTransformColorizer(SuitabilityParameters.SuitabilityRow row, double fromScale, double toScale, string xfmXml)
    {
      if (row.TransformCategory == eRasterStretchType.Unique)
        return GetUniqueColorizer(fromScale, toScale, xfmXml);
      if (row.TransformCategory == eRasterStretchType.Classified)
        return await GetRangeColorizer(fromScale, toScale);
      if (row.TransformCategory == eRasterStretchType.Stretch)
        return GetContinuousColorizer(fromScale, toScale, eRampType.Original);
      return null;
    }
  }
}
