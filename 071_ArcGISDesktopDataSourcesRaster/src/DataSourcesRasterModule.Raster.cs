using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The module's engine calls for the change detection, classification, image information,
  /// multidimensional and raster analysis pages: each runs one call of a raster service off the UI
  /// thread and hands back what the engine returns.
  /// </summary>
  public sealed partial class DataSourcesRasterModule : Module
  {
    #region Image classification and change detection

    internal static Task<INativePropertySet> QueryClassInfoAsync(int repositoryID, ItemInfoValue srcRasterIIV, string classNameField) =>
      QueuedTask.Run(() => ImageClassificationService.QueryClassInfo(repositoryID, srcRasterIIV, classNameField));

    /// <summary>The compute change preview layer added to the map, or null when the engine made none.</summary>
    internal static Task<Layer> CreateComputeChangePreviewLayerAsync(int repositoryID, string mapPath, ItemInfoValue fromRasterIIV,
                                                                     ItemInfoValue toRasterIIV, string computeChangeParamsJSON) =>
      QueuedTask.Run(() =>
      {
        var lyrPath = ImageClassificationService.CreateComputeChangePreviewLayer(repositoryID, mapPath, fromRasterIIV, toRasterIIV,
                                                                                computeChangeParamsJSON, ChangeDetectionResources.DetectChange);
        return string.IsNullOrEmpty(lyrPath) ? null : MappingInternal.GetLayer(lyrPath);
      });

    internal static Task<bool> UpdateComputeChangePreviewLayerAsync(LayerURI previewLayer, string computeChangeParamsJSON) =>
      QueuedTask.Run(() => ImageClassificationService.UpdateComputeChangePreviewLayer(previewLayer, computeChangeParamsJSON));

    /// <summary>The layer's raster function as template XML (or the file it was saved to when asFile).</summary>
    internal static Task<string> SaveAsRFTXmlAsync(Layer fxRasterLayer, bool asFile) =>
      QueuedTask.Run(() => ImageClassificationService.SaveAsRFTXml(fxRasterLayer.GetFullURI(), asFile));

    /// <summary>The segmented image (Item1) and its colorized template (Item2), made without writing the data.</summary>
    internal static Task<Tuple<string, string>> CreateVirtualSegmentedImageTemplateAsync(Layer inputRasterLayer, SegmentationParams segParams) =>
      QueuedTask.Run(() =>
      {
        var rft = ImageClassificationService.CreateVirtualSegmentedImageTemplate(inputRasterLayer.GetFullURI(), segParams, out string colorizedRFTXml);
        return Tuple.Create(rft, colorizedRFTXml);
      });

    /// <summary>The segmented image (Item1) and its colorized function file (Item2).</summary>
    internal static Task<Tuple<string, string>> CreateVirtualSegmentedImageAsync(Layer inputRasterLayer, SegmentationParams segParams) =>
      QueuedTask.Run(() =>
      {
        var raster = ImageClassificationService.CreateVirtualSegmentedImage(inputRasterLayer.GetFullURI(), segParams, out string colorizedAfrFile);
        return Tuple.Create(raster, colorizedAfrFile);
      });

    #endregion

    #region Raster properties

    internal static Task<INativePropertySet> QueryRasterInfoAsync(string dataConnectionXml) =>
      BackgroundTask.Run(() => RasterPropertiesService.QueryRasterInfo(dataConnectionXml, null), BackgroundProgressor.None);

    internal static Task<INativePropertySet> QueryFocusedImageInfoAsync(LayerURI layer) =>
      BackgroundTask.Run(() => RasterPropertiesService.QueryFocusedImageInfo(layer), BackgroundProgressor.None);

    internal static Task<string> QueryImageInformationAsync(string dataConnectionXml) =>
      BackgroundTask.Run(() => RasterPropertiesService.QueryImageInformation(dataConnectionXml), BackgroundProgressor.None);

    /// <summary>All the dataset's information (raster info, metadata, processing history) as the engine reads it.</summary>
    internal static Task<INativePropertySet> QueryAllDataSourceInfoAsync(string dataConnectionXml, INativePropertySet overriddenProperties, Progressor progressor) =>
      QueuedTask.Run(() => RasterPropertiesService.QueryAllDataSourceInfo(dataConnectionXml, overriddenProperties), progressor);

    /// <summary>
    /// The geographic transformations from the spatial references to the target within the extent;
    /// with no references, every transformation the engine knows.
    /// </summary>
    internal static Task<string[]> GetAllGeoTransformationsAsync(IEnumerable<SpatialReference> fromSRs, SpatialReference toSR, Envelope extent) =>
      BackgroundTask.Run(() => RasterPropertiesService.GetAllGeoTransformations(fromSRs?.Select(sr => sr?.Wkt).ToArray(), toSR?.Wkt, extent?.ToXml()),
                         BackgroundProgressor.None);

    internal static Task UpdateMultidimensionalInfoAsync(int repositoryID, string dataConnectionXml, string updatedMdimInfoPropsJSON) =>
      QueuedTask.Run(() => RasterPropertiesService.UpdateMultidimensionalInfo(repositoryID, dataConnectionXml, updatedMdimInfoPropsJSON));

    /// <summary>The dataset's multidimensional properties (the engine's JSON object: isMosaicDataset, multidimensionalInfo, ...).</summary>
    internal static Task<IDictionary<string, object>> QueryMultidimensionalInfoAsync(string dataConnectionXml) =>
      BackgroundTask.Run(() => RasterPropertiesService.QueryDatasetMultidimensionalInfo(dataConnectionXml) is string json && !string.IsNullOrWhiteSpace(json)
                               ? (IDictionary<string, object>)RasterFunctionEditor.RFxEditorUtils.CreateJsSerializer().Deserialize<Dictionary<string, object>>(json) : null,
                         BackgroundProgressor.None);

    internal static Task<string> UpdateMosaicDatasetMDInfoAsync(string dataConnectionXml) =>
      QueuedTask.Run(() => RasterPropertiesService.UpdateMosaicDatasetMDInfo(dataConnectionXml));

    #endregion

    #region Raster functions and analysis

    internal static Task<esriOnlineRasterAnalysisJobStatus> GetRasterAnalysisJobStatusAsync(string jobId) =>
      BackgroundTask.Run(() => RasterFunctionEditorService.GetRasterAnalysisJobStatus(jobId), BackgroundProgressor.None);

    /// <summary>Adds a layer of the template to the map (and to the raster function history when asked).</summary>
    internal static Task OpenReadyMadeRFTAsync(int repositoryID, string mapPath, string rftXml, string layerName, bool addToHistory,
                                               string mdimDisplayDefXml, CancelableProgressor progressor) =>
      QueuedTask.Run(() => RasterFunctionEditorService.OpenReadyMadeRFT(repositoryID, mapPath, rftXml, layerName, addToHistory, mdimDisplayDefXml), progressor);

    #endregion
  }
}
