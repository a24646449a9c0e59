/*
 * Holds one row of elevation surface metrics (data access time, elevation tile count, TIN count,
 * triangle count) for display and for tab-separated text output. Init fills a layer row from an
 * interop metrics object and copies each value only when the source reports it as non-null.
 * InitTotals instead fills a summary row from precomputed totals and flags it as the total row.
 * GetHeaderString and ToString emit the same five tab-separated columns, so a header followed by
 * row strings forms a table.
 */
using System;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing;

internal sealed class ElevationSurfaceMetricsViewModel : LayerMetricsBaseViewModel
{
  #region Properties

  private ulong? _elevationTileCount;

  public ulong? ElevationTileCount
  {
    get => _elevationTileCount;
    set => SetProperty(ref _elevationTileCount, value, () => ElevationTileCount);
  }

  private ulong? _tinCount;

  public ulong? TinCount
  {
    get => _tinCount;
    set => SetProperty(ref _tinCount, value, () => TinCount);
  }

  private ulong? _triangleCount;

  public ulong? TriangleCount
  {
    get => _triangleCount;
    set => SetProperty(ref _triangleCount, value, () => TriangleCount);
  }

  #endregion

  /// <summary>
  /// A null argument returns at once and changes nothing. LayerURI must be set first, because the
  /// broken-data-source check and the display name both derive from it. A metric whose source
  /// reports null is not assigned, so on a new instance that count stays null.
  /// </summary>
  public void Init(IElevationSurfaceMetricsInterop elevationSurfaceMetrics)
  {
    if (elevationSurfaceMetrics == null)
      return;

    LayerURI = elevationSurfaceMetrics.GetLayerURI();

    BrokenDataSource = SharingUtilities.DoesLayerHaveBrokenDataSource(LayerURI);
    LayerName = SharingUtilities.GetLayerDisplayName(LayerURI);

    if (!elevationSurfaceMetrics.IsDataAccessTimeNull())
      DataAccessTime = AnalyzePerformanceDrawMetricsViewModel.ConvertMillisecondsToSeconds(
          elevationSurfaceMetrics.GetDataAccessTime());

    if (!elevationSurfaceMetrics.IsElevationTileCountNull())
      ElevationTileCount = elevationSurfaceMetrics.GetElevationTileCount();

    if (!elevationSurfaceMetrics.IsTinCountNull())
      TinCount = elevationSurfaceMetrics.GetTinCount();

    if (!elevationSurfaceMetrics.IsTriangleCountNull())
      TriangleCount = elevationSurfaceMetrics.GetTriangleCount();
  }

  public void InitTotals(double? dataAccessTimeTotals,
                         ulong? elevationTileCountTotals, ulong? tinCountTotals, ulong? triangleCountTotals)
  {
    LayerName = SharingPaneViewRes.Total;
    // Any total may be null; SetProperty still runs for it, and ToString renders null as an empty
    // cell.
    DataAccessTime = dataAccessTimeTotals;

    ElevationTileCount = elevationTileCountTotals;
    TinCount = tinCountTotals;
    TriangleCount = triangleCountTotals;
    IsTotalRow = true;
  }

  public static string GetHeaderString()
  {
    return
      $"{SharingPaneViewRes.ElevationSurfaces}{Environment.NewLine}" +
      $"{SharingPaneViewRes.Layer}\t" +
      $"{SharingPaneViewRes.DataAccessTime}\t" +
      $"{SharingPaneViewRes.ElevationTileCount}\t" +
      $"{SharingPaneViewRes.TinCount}\t" +
      $"{SharingPaneViewRes.TriangleCount}{Environment.NewLine}{Environment.NewLine}";
  }

  /// <summary>
  /// Both branches always produce five cells separated by four tabs, so a null value leaves an
  /// empty cell instead of shifting columns. Total rows print the Total label rather than
  /// LayerName.
  /// </summary>
  public override string ToString()
  {
    if (IsTotalRow)
      return
        $"{SharingPaneViewRes.Total}\t" +
        $"{DataAccessTime}\t" +
        $"{ElevationTileCount}\t" +
        $"{TinCount}\t" +
        $"{TriangleCount}{Environment.NewLine}";

    return
      $"{LayerName}\t" +
      $"{DataAccessTime}\t" +
      $"{ElevationTileCount}\t" +
      $"{TinCount}\t" +
      $"{TriangleCount}{Environment.NewLine}";
  }
}
