/*
 * Reads and writes the properties of a circuit through its native handle, with the setters paired
 * to the getters. The start and end locations share one getter and one setter, and isStartLocation
 * chooses between them. Sections and subcircuits move as arrays of native handles. User attributes
 * are read and written on a row buffer handle, by field index or by field name.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("99E04BAF-F8B9-47E9-9951-CE952031AFFE")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICircuitIOP
  {
    Guid Circuit_GetGlobalID(IntPtr circuitHandle);

    void Circuit_SetGlobalID(IntPtr circuitHandle, Guid globalID);

    string Circuit_GetName(IntPtr circuitHandle);

    void Circuit_SetName(IntPtr circuitHandle, string name);

    int Circuit_GetType(IntPtr circuitHandle);

    void Circuit_SetType(IntPtr circuitHandle, int circuitType);

    bool Circuit_IsSectioned(IntPtr circuitHandle);

    void Circuit_SetSectioned(IntPtr circuitHandle, bool isSectioned);

    /// <summary>
    /// With isStartLocation true this reads the start location, and with false the other end. The
    /// four outs describe that single location: source ID, global ID, first unit and last unit.
    /// </summary>
    void Circuit_GetCircuitLocation(IntPtr circuitHandle, bool isStartLocation, out short sourceID, out Guid globalID, out short firstUnit, out short lastUnit);

    void Circuit_SetCircuitLocation(IntPtr circuitHandle, bool isStartLocation, short sourceID, Guid globalID, short firstUnit, short lastUnit);

    /// <summary>
    /// Returns three things: the section handles, a parallel array of section IDs, and an order
    /// string. The setter below takes handles and the order string but no IDs.
    /// </summary>
    void Circuit_GetCircuitSections(IntPtr circuitHandle, out IntPtr[] sectionHandles, out int[] sectionIDs, out string sectionOrder);

    void Circuit_SetCircuitSections(IntPtr circuitHandle, IntPtr[] pSectionHandles, string sectionOrder);

    IntPtr[] Circuit_GetSubcircuits(IntPtr circuitHandle);

    void Circuit_SetSubcircuits(IntPtr circuitHandle, IntPtr[] subcircuitHandles);

    /// <summary>
    /// Status comes back as an out int; this interface has no setter for it.
    /// </summary>
    void Circuit_GetStatus(IntPtr circuitHandle, out int circuitStatus);

    DateTime Circuit_GetLastVerified(IntPtr circuitHandle);

    DateTime Circuit_GetLastAcknowledgedExport(IntPtr circuitHandle);

    /// <summary>
    /// Addressed by the row buffer handle rather than the circuit handle. The value comes back as
    /// an object marshaled from a VARIANT, and fieldType reports the field's type code.
    /// </summary>
    object Circuit_GetUserAttributeByIndex(IntPtr rowBufferHandle, int index, out int fieldType);

    void Circuit_SetUserAttributeByIndex(IntPtr rowBufferHandle, int index, object value);

    object Circuit_GetUserAttributeByFieldName(IntPtr rowBufferHandle, string fieldName, out int fieldType);

    void Circuit_SetUserAttributeByFieldName(IntPtr rowBufferHandle, string fieldName, object value);
  }
}
