using System.Threading;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The cancellation of the catalog views' file checks (whether an item's file is there): a click in
  /// the views cancels the running token source and puts a new one in its place.
  /// </summary>
  internal static class CancellableFileChecker
  {
    private static CancellationTokenSource _source = new CancellationTokenSource();

    /// <summary>Stops the checks that run now.</summary>
    internal static void Cancel()
    {
      var running = Interlocked.Exchange(ref _source, new CancellationTokenSource());
      running.Cancel();
      running.Dispose();
    }
  }
}
