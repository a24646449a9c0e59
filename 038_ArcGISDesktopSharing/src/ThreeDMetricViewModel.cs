using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing;

/// <summary>View model for one row of the 3D layers' performance results, or their totals row.</summary>
internal sealed partial class ThreeDMetricViewModel : LayerMetricsBaseViewModel
{
  private ulong? _featureCount;
  public ulong? FeatureCount
  {
    get => _featureCount;
    set => SetProperty(ref _featureCount, value, () => FeatureCount);
  }

  private ulong? _vertexCount;
  public ulong? VertexCount
  {
    get => _vertexCount;
    set => SetProperty(ref _vertexCount, value, () => VertexCount);
  }

  private double? _complexityIndex;
  public double? ComplexityIndex
  {
    get => _complexityIndex;
    set => SetProperty(ref _complexityIndex, value, () => ComplexityIndex);
  }

  private double? _memoryUsageMB;
  public double? MemoryUsageMB
  {
    get => _memoryUsageMB;
    set => SetProperty(ref _memoryUsageMB, value, () => MemoryUsageMB);
  }

  /// <summary>Totals come ready-summed; the complexity index has no total and stays empty.</summary>
  public void InitTotals(double? dataAccessTimeTotals, ulong? featureCountTotals, ulong? vertexCountTotals, double? memoryUsageMBTotals)
  {
    LayerName = SharingPaneViewRes.Total;
    DataAccessTime = dataAccessTimeTotals;
    FeatureCount = featureCountTotals;
    VertexCount = vertexCountTotals;
    MemoryUsageMB = memoryUsageMBTotals;
    IsTotalRow = true;
  }
}
