/*
 * Advances a native container element enumerator by its handle. Next returns a native handle, and
 * the item's IDs, feature ID and global IDs arrive through out parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("67214BB5-7954-4072-A9F5-AEEB1F2AD200")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramContainerElementEnumIOP
  {
    IntPtr DiagramContainerElementEnum_Next(IntPtr enumHandle, out int ID, out int ctnrID, out long featID,
      out Guid globalID, out int assClassID, out Guid assGlobalID);
  }
}
