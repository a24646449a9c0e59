/*
 * Advances a native edge element enumerator by its handle. Next returns a native handle, and the
 * outs carry the edge's IDs and global IDs plus fromID and toID.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("514939B5-2527-4610-B4FA-4852F430FA27")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramEdgeElementEnumIOP
  {
    IntPtr DiagramEdgeElementEnum_Next(IntPtr enumHandle, out int ID, out int ctnrID, out long featID,
      out Guid globalID, out int assClassID, out Guid assGlobalID, out int fromID, out int toID);
  }
}
