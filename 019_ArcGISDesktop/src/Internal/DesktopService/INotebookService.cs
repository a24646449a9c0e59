using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's notebook service, found through the service manager (the notebook's interpreter asks it for the
  /// active Python environment). The engine's declaration is not in the first commit: the members are the ones the
  /// callers use.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface INotebookService
  {
    /// <summary>Falls back to the default environment when the active one's version does not match.</summary>
    void FallbackIfVersionMismatch();

    /// <summary>The folder of the active Python environment.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string ActiveEnvironmentPath();
  }
}
