/*
 * Tests TotalDrawMetricsViewModel.Init, which copies the totals from a drawing metrics record.
 * Each Is...Null check in the stub record reports whether its field is set. Init is expected to
 * show the draw time in seconds (1500 becomes 1.5), to leave a total null when the record reports
 * it as null, and to replace the previous values on each call.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Sharing;
using Xunit;

namespace Tests.ArcGISDesktopSharing
{
  // The performance pane's totals row, filled from the engine's drawing metrics record.
  public class DrawMetricsTotalsTests
  {
    /// <summary>
    /// Only the draw time and the 2D count can be set. Every other total reports null and every
    /// per-layer list is null, so those totals take the empty path.
    /// </summary>
    private sealed class Metrics : IDrawingMetricsInterop
    {
      public double? DrawTime;
      public ulong? TwoDCount;
      public bool IsMapDrawTimeNull() => DrawTime == null;
      public double GetMapDrawTime() => DrawTime.Value;
      public bool IsTwoDFeatureCountNull() => TwoDCount == null;
      public ulong GetTwoDFeatureCount() => TwoDCount.Value;
      public bool IsThreeDFeatureCountNull() => true;
      public ulong GetThreeDFeatureCount() => 0;
      public bool IsThreeDMemoryUsageMBNull() => true;
      public double GetThreeDMemoryUsageMB() => 0;
      public bool IsElevationSurfacesFeatureCountNull() => true;
      public ulong GetElevationSurfacesFeatureCount() => 0;
      public ILayer2DMetricsInterop[] GetLayers2DMetrics() => null;
      public ILayer3DMetricsInterop[] GetLayers3DMetrics() => null;
      public IElevationSurfaceMetricsInterop[] GetElevationSurfaceMetrics() => null;
    }

    [Fact]
    public void Init_ShowsDrawTimeInSecondsAndLeavesMissingTotalsEmpty()
    {
      var totals = new TotalDrawMetricsViewModel();
      totals.Init(new Metrics { DrawTime = 1500, TwoDCount = 42 });

      Assert.Equal(1.5, totals.MapDrawTime);
      Assert.Equal(42UL, totals.TwoDFeatureCount);
      Assert.Null(totals.ThreeDFeatureCount);

      // A later draw whose record lacks a total does not keep the earlier value.
      totals.Init(new Metrics { TwoDCount = 7 });
      Assert.Null(totals.MapDrawTime);
      Assert.Equal(7UL, totals.TwoDFeatureCount);
    }
  }
}
