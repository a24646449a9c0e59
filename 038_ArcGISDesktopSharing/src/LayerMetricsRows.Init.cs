/*
 * Fills a performance row for one layer from the engine's 2D or 3D metrics records. Each metric is
 * copied only when its Is...Null check is false, and draw times pass through
 * ConvertMillisecondsToSeconds. Counts and 3D figures are copied unconverted.
 */
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Sharing;

// The performance rows filled from the engine's records of one layer (Init), or for a layer the engine measured
// nothing for (InitNoMetrics); the layer's name and data source state are read through SharingUtilities.
internal abstract partial class LayerMetricsBaseViewModel
{
  /// <summary>
  /// The layer URI is set first because the broken-source and display-name lookups read LayerURI.
  /// None of the metric properties are touched here.
  /// </summary>
  public void InitNoMetrics(string layerURI)
  {
    LayerURI = layerURI;
    BrokenDataSource = SharingUtilities.DoesLayerHaveBrokenDataSource(LayerURI);
    LayerName = SharingUtilities.GetLayerDisplayName(LayerURI);
    NoMetricsAvailable = true;
  }
}

internal sealed partial class TwoDMetricsViewModel
{
  public void Init(ILayer2DMetricsInterop metrics)
  {
    // With null metrics the row is left entirely unset, with no URI, no name and
    // NoMetricsAvailable still false. A layer without metrics goes through InitNoMetrics instead.
    if (metrics == null)
      return;

    LayerURI = metrics.GetLayerURI();
    BrokenDataSource = SharingUtilities.DoesLayerHaveBrokenDataSource(LayerURI);
    LayerName = SharingUtilities.GetLayerDisplayName(LayerURI);

    // A metric the engine reports as null is skipped, so its property keeps its current value;
    // DataAccessTime, which is a double?, stays null.
    if (!metrics.IsDataAccessTimeNull())
      DataAccessTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(metrics.GetDataAccessTime());
    if (!metrics.IsGeographyTimeNull())
      GeographyTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(metrics.GetGeographyTime());
    // Feature counts are copied as the engine gives them; only the times are converted.
    if (!metrics.IsGeographyFeatureCountNull())
      GeographyFeatureCount = metrics.GetGeographyFeatureCount();
    if (!metrics.IsAnnotationTimeNull())
      AnnotationTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(metrics.GetAnnotationTime());
    if (!metrics.IsAnnotationFeatureCountNull())
      AnnotationFeatureCount = metrics.GetAnnotationFeatureCount();
    if (!metrics.IsSelectionTimeNull())
      SelectionTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(metrics.GetSelectionTime());
    if (!metrics.IsSelectionFeatureCountNull())
      SelectionFeatureCount = metrics.GetSelectionFeatureCount();
    if (!metrics.IsLabelingTimeNull())
      LabelingTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(metrics.GetLabelingTime());
    if (!metrics.IsLabelingFeatureCountNull())
      LabelingFeatureCount = metrics.GetLabelingFeatureCount();
    if (!metrics.IsMaskingTimeNull())
      MaskingTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(metrics.GetMaskingTime());
    if (!metrics.IsMaskingFeatureCountNull())
      MaskingFeatureCount = metrics.GetMaskingFeatureCount();
  }
}

internal sealed partial class ThreeDMetricViewModel
{
  /// <summary>
  /// Follows the same order as the 2D Init: the URI is set before the lookups, then each metric is
  /// copied only when it is present.
  /// </summary>
  public void Init(ILayer3DMetricsInterop metrics)
  {
    if (metrics == null)
      return;

    LayerURI = metrics.GetLayerURI();
    BrokenDataSource = SharingUtilities.DoesLayerHaveBrokenDataSource(LayerURI);
    LayerName = SharingUtilities.GetLayerDisplayName(LayerURI);

    if (!metrics.IsDataAccessTimeNull())
      DataAccessTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(metrics.GetDataAccessTime());
    // The feature count, vertex count, complexity index and memory figure are copied as given;
    // only the data access time is converted.
    if (!metrics.IsFeatureCountNull())
      FeatureCount = metrics.GetFeatureCount();
    if (!metrics.IsVertexCountNull())
      VertexCount = metrics.GetVertexCount();
    if (!metrics.IsComplexityIndexNull())
      ComplexityIndex = metrics.GetComplexityIndex();
    if (!metrics.IsMemoryUsageMBNull())
      MemoryUsageMB = metrics.GetMemoryUsageMB();
  }
}
