/*
 * Declares the COM calls that query, reserve, reset and resize unit ID ranges of a unit container,
 * each addressed by a native manager handle plus a source ID and a global ID.
 */
#nullable disable
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  [ComImport]
  [Guid("B541CFC4-9344-4433-8D4B-E08B8E87969F")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  //The type 'ArcGIS.Core.Internal.IUnitIdentifierManagerIOP' has been marked as `EditorBrowsableState.Never` and as such should not be used by the user.
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IUnitIdentifierManagerIOP
  {
    /// <summary>
    /// Results return as six separate out arrays; under default COM array marshalling they travel
    /// as SAFEARRAYs, and nothing in this declaration ties their lengths together.
    /// </summary>
    void UnitIdentifier_QueryUnitIdentifiable(IntPtr unitIdentifierManagerHandle,
      int unitContainerSourceID, Guid unitContainerGlobalID,
      out int[] gapFirstUnitIDs, out int[] gapLastUnitIDs,
      out int[] contentSourceIDs, out string[] contentGlobalIDs,
      out int[] contentFirstUnits, out int[] contentLastUnits);

    void UnitIdentifier_ReserveUnitIDs(IntPtr unitIdentifierManagerHandle,
      int unitContainerSourceID, Guid unitContainerGlobalID, short firstUnit, short lastUnit);

    /// <summary>
    /// Unlike the other calls, this one takes several containers at once, with global IDs as
    /// strings rather than Guid values.
    /// </summary>
    void UnitIdentifier_ResetUnitIDs(IntPtr unitIdentifierManagerHandle,
      int[] unitContainerSourceIDs, string[] unitContainerGlobalIDs);

    void UnitIdentifier_Resize(IntPtr unitIdentifierManagerHandle,
      int unitContainerSourceID, Guid unitContainerGlobalID, short resizedLastUnit);
  }
}
