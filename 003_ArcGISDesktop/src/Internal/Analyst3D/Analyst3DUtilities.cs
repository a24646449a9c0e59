namespace ArcGIS.Desktop.Internal.Analyst3D
{
  internal static class Analyst3DUtilities
  {
    /// <summary>Throws when the program calls this on its UI thread: dataset and layer access runs on the worker thread.</summary>
    internal static void EnsureWorkerThread() => ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
  }
}
