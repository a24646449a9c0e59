using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Sharing;

/// <summary>
/// The totals above the performance pane's tables (the view's totals grid): the map's draw time in seconds, the
/// features drawn in 2D and in 3D, the 3D memory use and the elevation surfaces' features. A total the engine
/// reports as null stays empty.
/// </summary>
internal sealed class TotalDrawMetricsViewModel : PropertyChangedBase
{
  private double? _mapDrawTime;
  public double? MapDrawTime
  {
    get => _mapDrawTime;
    set => SetProperty(ref _mapDrawTime, value, () => MapDrawTime);
  }

  private ulong? _twoDFeatureCount;
  public ulong? TwoDFeatureCount
  {
    get => _twoDFeatureCount;
    set => SetProperty(ref _twoDFeatureCount, value, () => TwoDFeatureCount);
  }

  private ulong? _threeDFeatureCount;
  public ulong? ThreeDFeatureCount
  {
    get => _threeDFeatureCount;
    set => SetProperty(ref _threeDFeatureCount, value, () => ThreeDFeatureCount);
  }

  private double? _threeDMemoryUsageMB;
  public double? ThreeDMemoryUsageMB
  {
    get => _threeDMemoryUsageMB;
    set => SetProperty(ref _threeDMemoryUsageMB, value, () => ThreeDMemoryUsageMB);
  }

  private ulong? _elevationSurfacesFeatureCount;
  public ulong? ElevationSurfacesFeatureCount
  {
    get => _elevationSurfacesFeatureCount;
    set => SetProperty(ref _elevationSurfacesFeatureCount, value, () => ElevationSurfacesFeatureCount);
  }

  public void Init(IDrawingMetricsInterop metrics)
  {
    Reset();
    if (metrics == null)
      return;

    if (!metrics.IsMapDrawTimeNull())
      MapDrawTime = metrics.GetMapDrawTime() / 1000.0;
    if (!metrics.IsTwoDFeatureCountNull())
      TwoDFeatureCount = metrics.GetTwoDFeatureCount();
    if (!metrics.IsThreeDFeatureCountNull())
      ThreeDFeatureCount = metrics.GetThreeDFeatureCount();
    if (!metrics.IsThreeDMemoryUsageMBNull())
      ThreeDMemoryUsageMB = metrics.GetThreeDMemoryUsageMB();
    if (!metrics.IsElevationSurfacesFeatureCountNull())
      ElevationSurfacesFeatureCount = metrics.GetElevationSurfacesFeatureCount();
  }

  public void Reset()
  {
    MapDrawTime = null;
    TwoDFeatureCount = null;
    ThreeDFeatureCount = null;
    ThreeDMemoryUsageMB = null;
    ElevationSurfacesFeatureCount = null;
  }
}
