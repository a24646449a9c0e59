/*
 * Declares COM interfaces for geodatabase topologies. ITopologyIOP works on a topology handle:
 * state, dirty area, validation, errors and exceptions, graph building and feature lookup.
 * ITopologyDefinitionIOP reads rules, tolerances and feature class names, reading rules in two
 * steps: a handle array from TopologyDefinition_GetRules, then TopologyDefinition_GetRuleInfo for
 * each handle. ITopologyGraphIOP takes graph and element handles, such as the one
 * Topology_BuildGraph returns, and links edges, nodes and parent features.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Topology;

namespace ArcGIS.Core.Internal
{
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("D482FDD6-CA17-4BE7-9457-B4337B352144")]
  internal interface ITopologyIOP
  {
    IntPtr Topology_GetClassByID(IntPtr topologyHandle, int classID);
    TopologyState Topology_GetState(IntPtr topologyHandle);
    IntPtr Topology_GetDirtyArea(IntPtr topologyHandle);
    IntPtr Topology_Validate(IntPtr topologyHandle, IntPtr areaToValidateHandle, bool useAsynchronousService);

    /// <summary>
    /// Each error property, such as its origin and destination IDs, rule type, exception flag,
    /// shape handle and rule ID, arrives in its own out array. The fetchErrors and fetchExceptions
    /// flags are passed along with ruleID and extentHandle.
    /// </summary>
    void Topology_GetErrors(IntPtr topologyHandle, int ruleID, IntPtr extentHandle, bool fetchErrors, bool fetchExceptions,
       out long[] errorIDs, out int[] arrayOfOriginClassOrLayerIDs, out long[] arrayOfOriginObjectIDs,
       out int[] arrayOfDestinationClassOrLayerIDs, out long[] arrayOfDestinationObjectIDs,
       out TopologyRuleType[] arrayOfRuleTypes, out bool[] arrayOfIsExceptions, out IntPtr[] arrayOfShapes,
       out int[] arrayOfRuleIDs);

    /// <summary>
    /// Marking and unmarking take the same arguments: the rule ID, the error ID and a geometry type
    /// passed as an int.
    /// </summary>
    void Topology_MarkAsException(IntPtr topologyHandle, int ruleID, long topologyErrorID, int geometryType);
    void Topology_UnmarkAsException(IntPtr topologyHandle, int ruleID, long topologyErrorID, int geometryType);
    IntPtr Topology_BuildGraph(IntPtr topologyHandle, IntPtr extentHandle, bool preserveSelection);
    IntPtr Topology_GetFeature(IntPtr topologyHandle, string featureClassName, long objectID);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("F75BF9A7-C7CF-4F52-9DE3-B11DF3328A37")]
  internal interface ITopologyDefinitionIOP
  {
    IntPtr[] TopologyDefinition_GetRules(IntPtr topologyDefinitionHandle);
    /// <summary>
    /// The caller supplies isServiceBasedTopology. Origin and destination each come back as a
    /// class-or-layer ID plus a subtype code.
    /// </summary>
    void TopologyDefinition_GetRuleInfo(IntPtr ruleHandle, bool isServiceBasedTopology, out int ID, out TopologyRuleType ruleType,
       out int originClassOrLayerID, out int originSubtypeCode,
       out int destinationClassOrLayerID, out int destinationSubtypeCode);

    double TopologyDefinition_GetClusterTolerance(IntPtr topologyDefinitionHandle);
    double TopologyDefinition_GetZClusterTolerance(IntPtr topologyDefinitionHandle);
    string[] TopologyDefinition_GetFeatureClassNames(IntPtr topologyDefinitionHandle);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("9D4D163D-9F0C-40C0-A08C-B0D4D45FCBBB")]
  internal interface ITopologyGraphIOP
  {
    IntPtr[] TopologyGraph_GetEdges(IntPtr topologyGraphHandle, IntPtr parentFeatureHandle);
    IntPtr[] TopologyGraph_GetNodes(IntPtr topologyGraphHandle, IntPtr parentFeatureHandle);
    /// <summary>
    /// Parent object IDs come back as ints here, while Topology_GetFeature takes a long object ID.
    /// </summary>
    void TopologyGraph_GetParentFeatures(IntPtr topologyElementHandle, out string[] arrayOfParentClassNames, out int[] arrayOfObjectIDs);
    IntPtr TopologyGraph_GetShape(IntPtr topologyElementHandle);
    bool TopologyGraph_IsVisited(IntPtr topologyElementHandle);
    /// <summary>
    /// SetVisited and IsVisited form a per-element mark that a traversal can set and test.
    /// </summary>
    void TopologyGraph_SetVisited(IntPtr topologyElementHandle, bool visited);
    /// <summary>
    /// The clockwise flag is passed with the node handle and selects the order of the returned
    /// edges.
    /// </summary>
    IntPtr[] TopologyGraph_GetEdgesFromTopologyNode(IntPtr topologyNodeHandle, bool clockwise);
    IntPtr TopologyGraph_GetNodeFromTopologyEdge(IntPtr topologyEdgeHandle, bool getFromNode);
    /// <summary>
    /// topologyType is passed as an int, and the kind actually found comes back in
    /// specificTopologyType together with the element handle.
    /// </summary>
    IntPtr TopologyGraph_FindClosestElement(IntPtr topologyGraphHandle, int topologyType, IntPtr queryPointHandle, double searchRadius,
       out int specificTopologyType);
    /// <summary>
    /// getLeftParents and boundedByEdge are passed together with the edge handle, and the results
    /// come back as class names next to object IDs.
    /// </summary>
    void TopologyGraph_GetParentFeaturesFromTopologyEdge(IntPtr topologyEdgeHandle, bool getLeftParents, bool boundedByEdge,
       out string[] arrayOfParentClassNames, out int[] arrayOfObjectIDs);
  }
}
