using System.Threading;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// Keeper of the raster function history's state that its items reach: whether the stored
  /// history needs saving, and the cancellation of the local job that is running. Only the members
  /// the items call; no file holds the history control itself.
  /// </summary>
  internal static class RFxHistoryManager
  {
    /// <summary>Set when an item changed in the engine without the history being marked for saving.</summary>
    internal static bool IsDirty { get; private set; }

    /// <summary>The cancellation of the local raster function job that is running, if any.</summary>
    internal static CancellationTokenSource LocalJobCancellation { get; set; }

    /// <summary>Marks the history, and the project that stores it, for saving.</summary>
    internal static void SetDirty()
    {
      IsDirty = true;
      Project.Current?.SetDirty();
    }

    /// <summary>Cancels the local job that is running; does nothing when none is.</summary>
    internal static void CancelProgressor() => LocalJobCancellation?.Cancel();
  }
}
