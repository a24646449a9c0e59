using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>
    /// The classified preview of the input raster layer (the segmented layer's, or else the segmented
    /// raster's at the path, segments) with the classifier definition, as raster function template XML;
    /// null when the engine makes no preview.
    /// </summary>
    internal static Task<string> CreateClassifiedPreviewTemplateAsync(Layer inputRasterLayer, Layer segmentedLayer, string segmentedPath, string ecdFile) =>
      QueuedTask.Run(() =>
      {
        var segItemInfo = segmentedLayer == null && !string.IsNullOrEmpty(segmentedPath) ? ItemInfoHelper.GetItemInfoValue(segmentedPath) ?? default : default;
        var previewLayer = ImageClassificationService.CreateClassifiedPreviewLayer(inputRasterLayer.GetFullURI(), segmentedLayer?.GetFullURI() ?? default,
                                                                                    segItemInfo, ecdFile, ImageClassificationResources.Classify, string.Empty, false);
        return string.IsNullOrEmpty(previewLayer) ? null : ImageClassificationService.SaveAsRFTXml(previewLayer, false);
      });

    /// <summary>
    /// The confusion matrix of the assessment points against the operational layer and the reference
    /// data (row by row), with its row and column totals and class names.
    /// </summary>
    internal static Task<(double[] Values, double[] RowTotals, double[] ColTotals, string[] ClassNames)> QueryConfusionMatrixAsync(
      string pointsPath, Layer opLayer, string referenceDataset) =>
      QueuedTask.Run(() =>
      {
        var pointsInfo = ItemInfoHelper.GetItemInfoValue(pointsPath);
        if (pointsInfo == null)
          return (null, null, null, null);
        var refConnection = string.IsNullOrEmpty(referenceDataset) ? string.Empty
          : ItemInfoHelper.GetDataConnectionFromItemInfoValue(ItemInfoHelper.GetItemInfoValue(referenceDataset)) ?? string.Empty;
        var values = ImageClassificationService.QueryConfusionMatrixDetails(pointsInfo.Value, opLayer.GetFullURI(), refConnection,
                                                                              out var rowTotals, out var colTotals, out var classNames);
        return (values, rowTotals, colTotals, classNames);
      });
  }
}
