/*
 * Works with a network diagram dataset through its handle. It gets the network, reads diagrams and
 * templates, and creates diagrams. Creation always takes a template handle plus its inputs: global
 * ID strings, trace location table handles, or a circuit name. Each returns the new diagram's
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("A6173957-DF47-40CF-9705-DEADC876BFEA")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramDatasetIOP
  {
    IntPtr DiagramDataset_GetNetwork(IntPtr diagramDatasetHandle);

    IntPtr DiagramDataset_GetNetworkDiagram(IntPtr diagramDatasetHandle, string name);

    IntPtr DiagramDataset_CreateDiagram(IntPtr diagramDatasetHandle, IntPtr diagramTemplateHandle, string[] guids);

    IntPtr[] DiagramDataset_GetDiagramTemplates(IntPtr diagramDatasetHandle);

    /// <summary>
    /// Filters diagrams: the flag can leave out system diagrams, the extent of interest is passed
    /// as a byte array, and guids narrows the result.
    /// </summary>
    IntPtr[] DiagramDataset_GetNetworkDiagrams(IntPtr diagramDatasetHandle, bool excludeSystemDiagrams, byte[] extentOfInterest, string[] guids);

    /// <summary>
    /// Takes starting point, stopping point and barrier table handles as the trace inputs.
    /// </summary>
    IntPtr DiagramDataset_CreateDiagramFromTraceLocations(IntPtr diagramDatasetHandle, IntPtr diagramTemplateHandle,
        IntPtr startingPointsTableHandle, IntPtr stoppingPointsTableHandle, IntPtr barriersTableHandle);

    IntPtr DiagramDataset_CreateDiagramFromCircuitName(IntPtr diagramDatasetHandle, IntPtr diagramTemplateHandle, string circuitName);
  }
}
