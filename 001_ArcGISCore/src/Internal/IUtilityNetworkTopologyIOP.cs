/*
 * Declares the COM calls that read a native network topology by element ID. They map a global ID
 * to its elements and read an element. They follow an edge to its junctions and a junction to its
 * neighbours. They walk containment and structural attachment in both directions, locate circuit
 * sources and read a network attribute value. Element IDs are 64-bit throughout, and IDs returned
 * by one call, such as edge or junction IDs, serve as inputs to the others.
 */
#nullable disable
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  [ComImport]
  [Guid("7277BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  //The type 'ArcGIS.Core.Internal.IUtilityNetworkTopologyIOP' has been marked as `EditorBrowsableState.Never` and as such should not be used by the user.
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IUtilityNetworkTopologyIOP
  {
    /// <summary>
    /// Element types come back as ints in a separate array, while later calls take the ElementType
    /// enum, so callers cast them before passing them on.
    /// </summary>
    void UtilityNetworkTopology_GetNetworkElements(IntPtr utilityNetworkTopologyHandle, Guid globalID, out long[] elementIDs, out int[] elementTypes);

    void UtilityNetworkTopology_GetElement(IntPtr utilityNetworkTopologyHandle, ArcGIS.Core.Data.UtilityNetwork.ElementType elementType, long elementID,
      out int sourceID, out int assetGroupCode, out int assetTypeCode, out Guid globalID, out int terminalID);

    void UtilityNetworkTopology_GetFromAndToJunctions(IntPtr utilityNetworkTopologyHandle, Int64 edgeEID, out Int64 fromJunctionEID, out Int64 toJunctionEID);

    void UtilityNetworkTopology_GetConnectedEdgesAndJunctions(IntPtr utilityNetworkTopologyHandle,
      Int64 junctionEID, bool ignoreTraversability, out Int64[] adjacentEdges, out Int64[] adjacentJunctions);

    /// <summary>
    /// The container and content lookups mirror each other, each taking an element ID with its type
    /// and returning IDs with int types. The structure and attachment pair below follows the same
    /// shape.
    /// </summary>
    void UtilityNetworkTopology_GetContainers(IntPtr utilityNetworkTopologyHandle, Int64 containedElementEID,
      ArcGIS.Core.Data.UtilityNetwork.ElementType containedElementType, out Int64[] containerEIDs, out int[] containerTypes);

    void UtilityNetworkTopology_GetContents(IntPtr utilityNetworkTopologyHandle, Int64 containerElementEID,
      ArcGIS.Core.Data.UtilityNetwork.ElementType containerElementType, out Int64[] containedEIDs, out int[] containedTypes);

    void UtilityNetworkTopology_GetStructures(IntPtr utilityNetworkTopologyHandle, Int64 attachedElementEID,
      ArcGIS.Core.Data.UtilityNetwork.ElementType attachedElementType, out Int64[] structureEIDs, out int[] structureTypes);

    void UtilityNetworkTopology_GetAttachedFeatures(IntPtr utilityNetworkTopologyHandle, Int64 structureElementEID,
      ArcGIS.Core.Data.UtilityNetwork.ElementType structureElementType, out Int64[] attachedFeatureEIDs, out int[] attachedFeatureTypes);

    void UtilityNetworkTopology_GetCircuitSourceByCircuitName(IntPtr utilityNetworkTopologyHandle,
      string circuitName, out int circuitLevel, out Guid sourceGlobalID, out string sourceAssetGroup,
      out string sourceAssetType, out string sourceClassName);

    void UtilityNetworkTopology_GetCircuitSourceBySourceGlobalID(IntPtr utilityNetworkTopologyHandle, Guid sourceGlobalID,
      out string circuitName, out int circuitLevel, out string sourceSubtypeName, out string sourceClassName);

    /// <summary>
    /// The value returns as object, so under default COM marshalling it arrives as whatever managed
    /// type the VARIANT holds, and the caller must check its type before using it.
    /// </summary>
    object UtilityNetworkTopology_GetNetworkAttributeValue(IntPtr utilityNetworkTopologyHandle, ArcGIS.Core.Data.UtilityNetwork.ElementType elementType,
      Int64 elementID, string networkAttributeName, out int networkSourceID, out int assetGroupCode);
  }
}
