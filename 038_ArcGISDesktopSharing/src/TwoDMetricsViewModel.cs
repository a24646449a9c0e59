/*
 * Holds one row of the 2D drawing metrics table as nullable per-phase times and feature counts.
 * Each setter goes through SetProperty with the property's own name, so a bound grid cell
 * refreshes when its value changes. The layer name, data access time and total flag come from
 * LayerMetricsBaseViewModel. InitTotals fills every value of the row in one call from figures the
 * caller has already summed.
 */
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing;

// A row of the 2D drawing metrics: for each drawing phase (geography, annotation, selection, labeling, masking) its time
// and the features it drew; the first row holds the totals.
internal sealed partial class TwoDMetricsViewModel : LayerMetricsBaseViewModel
{
  /// <summary>
  /// A null value means the phase has no figure for this row, which is kept distinct from a
  /// measured zero.
  /// </summary>
  private double? _geographyTime;
  public double? GeographyTime
  {
    get => _geographyTime;
    set => SetProperty(ref _geographyTime, value, () => GeographyTime);
  }

  private ulong? _geographyFeatureCount;
  public ulong? GeographyFeatureCount
  {
    get => _geographyFeatureCount;
    set => SetProperty(ref _geographyFeatureCount, value, () => GeographyFeatureCount);
  }

  private double? _annotationTime;
  public double? AnnotationTime
  {
    get => _annotationTime;
    set => SetProperty(ref _annotationTime, value, () => AnnotationTime);
  }

  private ulong? _annotationFeatureCount;
  public ulong? AnnotationFeatureCount
  {
    get => _annotationFeatureCount;
    set => SetProperty(ref _annotationFeatureCount, value, () => AnnotationFeatureCount);
  }

  private double? _selectionTime;
  public double? SelectionTime
  {
    get => _selectionTime;
    set => SetProperty(ref _selectionTime, value, () => SelectionTime);
  }

  private ulong? _selectionFeatureCount;
  public ulong? SelectionFeatureCount
  {
    get => _selectionFeatureCount;
    set => SetProperty(ref _selectionFeatureCount, value, () => SelectionFeatureCount);
  }

  private double? _labelingTime;
  public double? LabelingTime
  {
    get => _labelingTime;
    set => SetProperty(ref _labelingTime, value, () => LabelingTime);
  }

  private ulong? _labelingFeatureCount;
  public ulong? LabelingFeatureCount
  {
    get => _labelingFeatureCount;
    set => SetProperty(ref _labelingFeatureCount, value, () => LabelingFeatureCount);
  }

  private double? _maskingTime;
  public double? MaskingTime
  {
    get => _maskingTime;
    set => SetProperty(ref _maskingTime, value, () => MaskingTime);
  }

  private ulong? _maskingFeatureCount;
  public ulong? MaskingFeatureCount
  {
    get => _maskingFeatureCount;
    set => SetProperty(ref _maskingFeatureCount, value, () => MaskingFeatureCount);
  }

  /// <summary>
  /// Each phase takes a time followed by its count. The double? and ulong? types alternate, so
  /// swapping a time with a count won't compile, but swapping two whole phases would pass silently
  /// into the wrong columns.
  /// </summary>
  public void InitTotals(double? dataAccessTime, double? geographyTime, ulong? geographyFeatureCount, double? annotationTime,
    ulong? annotationFeatureCount, double? selectionTime, ulong? selectionFeatureCount, double? labelingTime,
    ulong? labelingFeatureCount, double? maskingTime, ulong? maskingFeatureCount)
  {
    // The row's name becomes the resource's Total label instead of a layer name.
    LayerName = SharingPaneViewRes.Total;
    DataAccessTime = dataAccessTime;
    GeographyTime = geographyTime;
    GeographyFeatureCount = geographyFeatureCount;
    AnnotationTime = annotationTime;
    AnnotationFeatureCount = annotationFeatureCount;
    SelectionTime = selectionTime;
    SelectionFeatureCount = selectionFeatureCount;
    LabelingTime = labelingTime;
    LabelingFeatureCount = labelingFeatureCount;
    MaskingTime = maskingTime;
    MaskingFeatureCount = maskingFeatureCount;
    IsTotalRow = true;
  }
}
