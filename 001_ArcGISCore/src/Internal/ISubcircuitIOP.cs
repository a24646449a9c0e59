/*
 * Reads and writes a native subcircuit's global ID, name, provider ID and state, and reads its
 * consumer ID, all through its handle; the IDs cross as Guid values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("41A4829C-9D54-4DE4-A47D-60F6773EF648")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISubcircuitIOP
  {
    Guid Subcircuit_GetGlobalID(IntPtr subcircuitHandle);
    void Subcircuit_SetGlobalID(IntPtr circuitHandle, Guid globalID);
    string Subcircuit_GetName(IntPtr subcircuitHandle);
    void Subcircuit_SetName(IntPtr subcircuitHandle, string name);
    Guid Subcircuit_GetProviderID(IntPtr subcircuitHandle);
    void Subcircuit_SetProviderID(IntPtr subcircuitHandle, Guid providerID);
    Guid Subcircuit_GetConsumerID(IntPtr subcircuitHandle);
    /// <summary>
    /// The state is a plain int in both directions, so callers convert to and from any enumeration
    /// themselves.
    /// </summary>
    int Subcircuit_GetSubcircuitState(IntPtr subcircuitHandle);
    void Subcircuit_SetSubcircuitState(IntPtr subcircuitHandle, int subcircuitState);
  }
}
