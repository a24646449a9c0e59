using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The raster indices gallery: one item for each index of the indices registry (tagged with its
  /// id). A click computes the index of the source raster layer with the band arithmetic function
  /// and opens it as a new layer. The source, the bands, the new layer's place, name and properties
  /// and what follows the computation can be changed by a derived gallery.
  /// </summary>
  internal class RasterIndicesGallery : Gallery
  {
    // The band arithmetic function's arguments.
    internal const string c_argMethod = "Method";
    internal const string c_argBandIndexes = "BandIndexes";

    protected override void OnDropDownOpened()
    {
      base.OnDropDownOpened();
      PopulateGallery();
    }

    /// <summary>Clears the gallery and adds the registry's indices, grouped by their category.</summary>
    internal void PopulateGallery()
    {
      Clear();
      var indices = RasterIndicesRegistry.Instance.AllIndices;
      if (indices == null)
        return;
      foreach (var index in indices)
        Add(new TaggedGalleryItem<string>(index.Key, index.Value.Name, index.Value.ImageName, index.Value.Description, index.Value.Category));
    }

    protected override async void OnClick(GalleryItem item)
    {
      await ComputeSelectedIndexAsync(item);
    }

    /// <summary>
    /// Computes the item's index of the source layer. Nothing happens for an item of no known
    /// index, without a source layer or when the layer has too few bands for the index.
    /// </summary>
    internal async Task ComputeSelectedIndexAsync(GalleryItem item)
    {
      if (!(item is TaggedGalleryItem<string> selItem))
        return;
      var info = RasterIndicesRegistry.Instance.GetIndexInfo(selItem.Tag ?? string.Empty);
      if (info == null)
        return;
      var layer = await GetSourceLayerAsync(item);
      if (layer == null)
        return;
      long bandCount = await QueuedTask.Run(() => layer.GetRaster()?.GetBandCount() ?? 0);
      if (!info.IsApplicable(bandCount))
        return;

      var bandIndices = await GetBandIndicesAsync(layer, info.BandNames);
      await ComputeRasterIndexAsync(selItem, layer, CreateFunctionArguments(selItem.Tag, info.Method, bandIndices), Constants.c_Fx_BandArithmetic, selItem.Tag);
    }

    /// <summary>
    /// The band arithmetic arguments of the index: its method and, when the bands are known, the
    /// band indexes followed by the method's own constants; a user defined index gets its
    /// expression over the bands instead.
    /// </summary>
    internal static IReadOnlyDictionary<string, object> CreateFunctionArguments(string indexID, esriBandArithmeticMethod method, int[] bandIndices)
    {
      var args = new Dictionary<string, object> { { c_argMethod, (int)method } };
      if (bandIndices == null || bandIndices.Length == 0)
        return args;

      if (method == esriBandArithmeticMethod.UserDefined)
      {
        string expression = GetUserDefinedExpression(indexID, bandIndices);
        if (expression != null)
          args[c_argBandIndexes] = expression;
        return args;
      }

      var values = bandIndices.Select(b => b.ToString(CultureInfo.InvariantCulture)).ToList();
      switch (method)
      {
        case esriBandArithmeticMethod.SAVI:
          values.Add(Format(Constants.c_SAVI_SoilBrtCorrection));
          break;
        case esriBandArithmeticMethod.TSAVI:
          values.Add(Format(Constants.c_TSAVI_SoilSlope));
          values.Add(Format(Constants.c_TSAVI_SoilIntercept));
          values.Add(Format(Constants.c_TSAVI_Adjustment));
          break;
        case esriBandArithmeticMethod.PVI:
          values.Add(Format(Constants.c_PVI_SlopeSoil));
          values.Add(Format(Constants.c_PVI_GradientSoil));
          break;
      }
      args[c_argBandIndexes] = string.Join(" ", values);
      return args;
    }

    // The expressions of the user defined indices over their two bands (the registry's band order):
    // normalized differences, band ratios and the burned area index.
    private static string GetUserDefinedExpression(string indexID, int[] bandIndices)
    {
      if (bandIndices.Length < 2)
        return null;
      string b1 = "B" + bandIndices[0].ToString(CultureInfo.InvariantCulture);
      string b2 = "B" + bandIndices[1].ToString(CultureInfo.InvariantCulture);
      switch (indexID)
      {
        case Constants.c_RI_NDSI:
        case Constants.c_RI_NDWI:
        case Constants.c_RI_NDMI:
        case Constants.c_RI_NDBI:
        case Constants.c_RI_NBR:
          return $"({b1}-{b2})/({b1}+{b2})";
        case Constants.c_RI_IronOxide:
        case Constants.c_RI_FerrousMinerals:
        case Constants.c_RI_ClayMinerals:
          return $"{b1}/{b2}";
        case Constants.c_RI_BAI:
          return $"1/((0.1-{b1})*(0.1-{b1})+(0.06-{b2})*(0.06-{b2}))";
        default:
          return null;
      }
    }

    private static string Format(double value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>The raster layer last selected in the active contents.</summary>
    protected virtual Task<BasicRasterLayer> GetSourceLayerAsync(GalleryItem item) =>
      Task.FromResult(DataSourcesRasterModule.MapTOC_MostRecentlySelectedLayer as BasicRasterLayer);

    /// <summary>The layer's bands of those names, as the engine finds them from the layer's sensor; null when it can't.</summary>
    protected virtual Task<int[]> GetBandIndicesAsync(Layer layer, string[] bandNames) =>
      QueuedTask.Run(() => layer?.Map == null ? null :
        DataSourcesRasterModule.RasterFunctionEditorService.ComputeBandIndices(Project.Current.GetID(), layer.Map.URI, layer.URI, bandNames));

    /// <summary>The group layer of the source, so the index layer goes beside it; null for the map's top.</summary>
    protected virtual Task<string> GetTargetLayerContainerUriAsync(GalleryItem item, Layer sourceLayer) =>
      Task.FromResult((sourceLayer?.Parent as GroupLayer)?.URI);

    /// <summary>The index's name and the source layer's, as in "NDVI_ortho".</summary>
    protected virtual string GetLayerName(GalleryItem item, Layer sourceLayer) =>
      sourceLayer == null ? item?.Text ?? string.Empty : $"{item?.Text}_{sourceLayer.Name}";

    /// <summary>Properties set on the new layer; none here.</summary>
    protected virtual Task<INativePropertySet> GetLayerPropertiesAsync() => Task.FromResult<INativePropertySet>(null);

    /// <summary>Opens the index as a new layer and, when it opened, hands it to RasterIndexComputedAsync.</summary>
    protected virtual async Task ComputeRasterIndexAsync(TaggedGalleryItem<string> selItem, BasicRasterLayer layer, IReadOnlyDictionary<string, object> fxArgs, string fxURI, string indexID)
    {
      string containerUri = await GetTargetLayerContainerUriAsync(selItem, layer);
      var layerProps = await GetLayerPropertiesAsync();
      string layerName = GetLayerName(selItem, layer);
      string computedLayerUri = await QueuedTask.Run(() =>
        DataSourcesRasterModule.CreateRasterIndexLayer(layer, fxURI, fxArgs, containerUri, layerName, layerProps));
      if (!string.IsNullOrEmpty(computedLayerUri))
        await RasterIndexComputedAsync(layer, indexID, computedLayerUri);
    }

    /// <summary>Called with the new index layer's URI; nothing more is done here.</summary>
    protected virtual Task RasterIndexComputedAsync(Layer sourceLayer, string indexId, string computedLayerUri) => Task.CompletedTask;
  }
}
