/*
 * Returns native handles to the origin row and the destination row of a relationship, given the
 * relationship's handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("5552BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRelationshipIOP
  {
    IntPtr Relationship_GetDestinationRow(IntPtr relationshipHandle);
    IntPtr Relationship_GetOriginRow(IntPtr relationshipHandle);
  }
}
