/*
 * Advances a native junction element enumerator by its handle. Next returns a native handle, and
 * the outs carry IDs, global IDs and a rotation value as a double.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("2AAEC4FF-A854-4EA6-A45C-361EC3B25653")]  
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramJunctionElementEnumIOP
  {
    IntPtr DiagramJunctionElementEnum_Next(IntPtr enumHandle, out int ID, out int ctnrID, out long featID,
      out Guid globalID, out int assClassID, out Guid assGlobalID, out double rotation);
  }
}
