using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's geoprocessing service, found through the service manager. The engine's
  /// declaration is not in the first commit: the members are the ones the callers use.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IGPService
  {
    /// <summary>Sets an engine option by name; values are "true"/"false" or the setting's text.</summary>
    void SetOption([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);
  }

  /// <summary>Receives the geoprocessing service's notifications (XML events) on the engine thread.</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IGPServiceSync
  {
    void OnNotify([In, MarshalAs(UnmanagedType.BStr)] string xml_event);
  }
}
