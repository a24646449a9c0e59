/*
 * Queries, builds, persists and processes circuits through a circuit manager handle. The query
 * methods filter by names, global IDs and location arrays, plus integer location type, hierarchy
 * and state or status codes. They return either names or circuit handles. The Construct methods
 * return new circuit, section and subcircuit handles, and CreateCircuit and AlterCircuit take a
 * circuit handle like the one ConstructCircuit returns. Delete, verify and export work on arrays
 * of circuit names.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("542D2AEA-7081-458E-8343-C79B4E307735")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICircuitManagerIOP
  {
    /* CircuitManager methods */
    string[] CircuitManager_GetCircuitNames(IntPtr circuitManagerHandle, string[] circuitNames, string[] circuitGlobalIDs,
                   short[] locationSourceIDs, string[] locationGlobalIDs, short[] locationFirstUnits, short[] locationLastUnits,
                   int locationType, int circuitHierarchy, int circuitState);

    /// <summary>
    /// Takes the same filter set as GetCircuitNames but returns handles. The four location arrays
    /// give source IDs, global IDs, first units and last units, mirroring the fields of a circuit
    /// location.
    /// </summary>
    IntPtr[] CircuitManager_GetCircuits(IntPtr circuitManagerHandle, string[] circuitNames, string[] circuitGlobalIDs,
                   short[] locationSourceIDs, string[] locationGlobalIDs, short[] locationFirstUnits, short[] locationLastUnits,
                   int locationType, int circuitHierarchy, int circuitStatusFilter);

    IntPtr CircuitManager_ConstructCircuit(IntPtr circuitManagerHandle);

    IntPtr CircuitManager_ConstructCircuitSection(IntPtr circuitManagerHandle);

    IntPtr CircuitManager_ConstructSubcircuit(IntPtr circuitManagerHandle);

    void CircuitManager_CreateCircuit(IntPtr circuitManagerHandle, IntPtr circuitHandle);

    void CircuitManager_AlterCircuit(IntPtr circuitManagerHandle, IntPtr circuitHandle);

    /// <summary>
    /// Deletes by name rather than by handle.
    /// </summary>
    void CircuitManager_DeleteCircuits(IntPtr circuitManagerHandle, string[] circuitNames);

    /// <summary>
    /// The @ prefix lets the parameter be named async. Results come back as three out arrays:
    /// circuit names, error codes and geometry handles. A spatial reference handle is passed in for
    /// the geometries.
    /// </summary>
    void CircuitManager_VerifyCircuits(IntPtr circuitManagerHandle, string[] circuitNames, bool @async, bool forceVerify, bool synthesizeGeometries,
                   IntPtr spatialReferenceHandle, out string[] outputCircuitNames, out int[] errorCodes, out IntPtr[] geometryHandles);

    /// <summary>
    /// Takes the utility network handle and a trace configuration handle as well as the manager
    /// handle. Result types are passed as int codes alongside attribute names and result fields.
    /// The method returns nothing.
    /// </summary>
    void CircuitManager_ExportCircuits(IntPtr circuitManagerHandle, IntPtr utilityNetworkHandle, string[] circuitNames, bool acknowledged,
                   IntPtr traceConfigurationHandle, int[] resultTypes, string[] networkAttributeNames, string[] resultFields,
                   bool includeGeometry, bool includeDomainDescription, bool @async, IntPtr spatialReferenceHandle, string outputJson);

    /// <summary>
    /// Returns field handles for the telecom domain network name and usage type code it is given.
    /// </summary>
    IntPtr[] CircuitManager_GetCircuitUserFields(IntPtr circuitManagerHandle, IntPtr utilityNetworkDefinitionHandle,
                   string telecomDomainNetworkName, int usageType);
  }
}
