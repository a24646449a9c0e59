using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's spatial analyst service, found through the service manager (the suitability
  /// models' jobs on an image server go through it). The engine's declaration is not in the first
  /// commit: the members are the ones the callers use.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ISpatialAnalystService
  {
    /// <summary>The state of the image server's job with this id.</summary>
    esriOnlineSAMJobStatus GetImageServiceJobStatus([In, MarshalAs(UnmanagedType.BStr)] string jobId);

    /// <summary>Adds the service that a finished job made (its properties in the set) to the active map.</summary>
    void AddJobResultServiceToMap([In] INativePropertySet props);
  }
}
