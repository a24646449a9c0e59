using MappingUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.NationalImagery
{
  /// <summary>Helpers the image viewer code shares.</summary>
  internal static class NationalImageryUtilities
  {
    /// <summary>CIM elements are read and written on the worker thread only.</summary>
    internal static void EnsureWorkerThread() => MappingUtilities.EnsureWorkerThread();
  }
}
