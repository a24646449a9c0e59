/*
 * Advances a native relation enumerator by its handle. Next returns nothing, and the outs carry a
 * from triple and a to triple, each of DEID, class ID and global ID.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("A3F20D82-BBE3-4141-AF19-9471C3FCBB99")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramRelationEnumIOP
  {
    void DiagramRelationEnum_Next(IntPtr enumHandle, out int fromDEID, out int fromAssClassID, out Guid fromAssGlobalID,
                                  out int toDEID, out int toAssClassID, out Guid toAssGlobalID);
  }
}
