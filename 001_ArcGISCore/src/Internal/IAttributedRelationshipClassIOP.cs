/*
 * Lets managed code create and look up relationships of an attributed relationship class through
 * native handles. CreateRelationship takes the class handle, origin and destination row handles
 * and a row buffer handle, and returns the new relationship's handle. The lookups turn arrays of
 * object IDs into arrays of relationship handles.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("0EEBF879-2BA7-4D53-829B-15C433EB64E1")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAttributedRelationshipClassIOP
  {
    /// IAttributedRelationshipClass methods
    IntPtr AttributedRelationshipClass_CreateRelationship(IntPtr attrRelationshipClassHandle,
        IntPtr originRowHandle, IntPtr destinationRowHandle, IntPtr rowBufferHandle);

    /// <summary>
    /// Takes many origin object IDs in one call; the long[] and IntPtr[] cross the boundary as
    /// marshaled arrays.
    /// </summary>
    IntPtr[] AttributedRelationshipClass_GetRelationshipsForOriginRows(IntPtr attrRelationshipClassHandle, long[] originObjectIDs);

    IntPtr[] AttributedRelationshipClass_GetRelationshipsForDestinationRows(IntPtr attrRelationshipClassHandle, long[] destinationObjectIDs);

    /// <summary>
    /// Unlike the other members, this takes a definition handle plus a workspace handle rather than
    /// a class handle.
    /// </summary>
    string AttributedRelationshipClass_GetObjectIDField(IntPtr attrRelationshipClassDefinitionHandle, IntPtr workspaceHandle);

    string AttributedRelationshipClass_ValidateAttributedRelationship(IntPtr attrRelationshipHandle);
  }
}
