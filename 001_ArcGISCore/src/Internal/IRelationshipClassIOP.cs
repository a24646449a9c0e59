/*
 * Works on a native relationship class through its handle: creating and deleting a relationship
 * between an origin row and a destination row, finding related rows from either side, and reading
 * the attributed flag, numeric ID and feature dataset.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("B44FCEA2-C49D-427B-9666-DBB8E0C292DE")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRelationshipClassIOP
  {
    IntPtr RelationshipClass_CreateRelationship(IntPtr relationshipClassHandle, IntPtr originRowHandle,
      IntPtr destinationRowHandle);
    void RelationshipClass_DeleteRelationship(IntPtr relationshipClassHandle, IntPtr originRowHandle,
      IntPtr destinationRowHandle);
    /// <summary>
    /// Object IDs go in as 64-bit values, and the related rows come back as an array of native row
    /// handles.
    /// </summary>
    IntPtr[] RelationshipClass_GetRowsRelatedToOriginRows(IntPtr relationshipClassHandle, Int64[] originObjectIDs);
    IntPtr[] RelationshipClass_GetRowsRelatedToDestinationRows(IntPtr relationshipClassHandle, Int64[] destinationObjectIDs);
    bool RelationshipClass_IsAttributed(IntPtr relationshipClassHandle);
    /// <summary>
    /// Takes a table handle rather than a relationship class handle, with the role given as a plain
    /// int.
    /// </summary>
    IntPtr[] RelationshipClass_GetRelationshipClassesParticipatedBy(IntPtr tableHandle, int relationshipRole);
    int RelationshipClass_GetID(IntPtr relationshipClassHandle);
    IntPtr RelationshipClass_GetFeatureDataset(IntPtr relationshipClassHandle);
  }
}
