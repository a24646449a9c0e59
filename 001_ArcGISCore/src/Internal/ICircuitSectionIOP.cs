/*
 * Reads and writes a circuit section through its native handle. Global ID, section type, location
 * and subcircuit have paired getters and setters, while section ID and role can only be read.
 * Locations follow the same start-or-end selection and the same four-field shape as circuits.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("1E0B200E-5604-4928-A475-8A67A0DF0DB0")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICircuitSectionIOP
  {
    Guid CircuitSection_GetGlobalID(IntPtr circuitSectionHandle);

    void CircuitSection_SetGlobalID(IntPtr circuitHandle, Guid globalID);

    /// <summary>
    /// Read-only here: no setter exists for the section ID.
    /// </summary>
    int CircuitSection_GetSectionID(IntPtr circuitSectionHandle);

    int CircuitSection_GetSectionType(IntPtr circuitSectionHandle);

    void CircuitSection_SetSectionType(IntPtr circuitSectionHandle, int sectionType);

    int CircuitSection_GetSectionRole(IntPtr circuitSectionHandle);

    /// <summary>
    /// isStartLocation chooses which end is read; the outs give source ID, global ID, first unit
    /// and last unit.
    /// </summary>
    void CircuitSection_GetCircuitLocation(IntPtr circuitSectionHandle, bool isStartLocation, out short sourceID, out Guid globalID, out short firstUnit, out short lastUnit);

    void CircuitSection_SetCircuitLocation(IntPtr circuitSectionHandle, bool isStartLocation, short sourceID, Guid globalID, short firstUnit, short lastUnit);

    /// <summary>
    /// The subcircuit is exchanged as a native handle in both directions.
    /// </summary>
    IntPtr CircuitSection_GetSubcircuit(IntPtr circuitSectionHandle);

    void CircuitSection_SetSubcircuit(IntPtr circuitSectionHandle, IntPtr subcircuitHandle);

    /// <summary>
    /// Takes an array of section handles instead of one handle, and returns their IDs in a single
    /// call.
    /// </summary>
    int[] CircuitSection_GetMultipleSectionIDs(IntPtr[] circuitSectionHandles);
  }
}
