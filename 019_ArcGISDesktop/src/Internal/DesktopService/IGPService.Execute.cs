using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>The geoprocessing service's tool runs (what the module's ExecuteTool hands to the engine).</summary>
  public partial interface IGPService
  {
    /// <summary>
    /// Runs the tool with its values and environments (names and values side by side), the run's events going to
    /// the sync; returns the run's result as the history keeps it (err_code, params, environments, return_value,
    /// messages).
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    internal string ExecuteTool([In, MarshalAs(UnmanagedType.BStr)] string toolPath, [In] string[] values,
      [In] string[] environmentNames, [In] string[] environmentValues, [In] int flags, [In] IGPToolExecuteSync sync);
  }
}
