using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>The engine's data interoperability service: it starts the interoperability extension's own programs by their file names.</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IDataInteropService
  {
    void LaunchFMEApplication([In, MarshalAs(UnmanagedType.BStr)] string application);
  }
}
