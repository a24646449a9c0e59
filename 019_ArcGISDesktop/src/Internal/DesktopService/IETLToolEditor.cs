using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>The engine's editor of an ETL tool: it writes the workflow embedded in the tool out to a workspace file.</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IETLToolEditor
  {
    /// <summary>Writes the embedded workflow to the file; false when it could not.</summary>
    bool ExportWorkspace([In, MarshalAs(UnmanagedType.BStr)] string path);
  }
}
