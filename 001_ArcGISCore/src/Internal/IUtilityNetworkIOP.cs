/*
 * Declares the COM calls on a native utility network handle. They read its state and definition,
 * validate topology, add and delete each kind of association, and query and traverse associations.
 * Others read named trace configurations and divide or combine features. Several calls return
 * further native handles as IntPtr, among them the definition, topology, managers and tables. The
 * interface is not marked PreserveSig, so a failing HRESULT from any call becomes a managed
 * exception rather than a return code.
 */
#nullable disable
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// The Guid must equal the native interface ID, and members bind by vtable slot in declaration
  /// order, so any insertion or reorder shifts the slot of every later method.
  /// </summary>
  [ComImport]
  [Guid("2707BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  //The type 'ArcGIS.Core.Internal.IUtilityNetworkIOP' has been marked as `EditorBrowsableState.Never` and as such should not be used by the user.
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IUtilityNetworkIOP
  {
    /// <summary>
    /// The two moments come back as doubles in Unix time format, not as DateTime, so the caller
    /// converts them; the two counts are 64-bit.
    /// </summary>
    void UtilityNetwork_GetState(IntPtr utilityNetworkHandle, out long numberOfErrors, out long numberOfDirtyAreas,
      out bool isIndexEnabled, out double lastConsistentMomentInUnixTimeFormat, out double lastUpdateIsConnectedMomentInUnixTimeFormat);

    IntPtr UtilityNetwork_GetDefinition(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetNetworkTopology(IntPtr utilityNetworkHandle);

    /// <summary>
    /// timeStamp is a DateTime out parameter, which default COM marshalling carries as an OLE
    /// Automation date. The discovered subnetwork names, tier names and domain network names return
    /// as three separate arrays.
    /// </summary>
    void UtilityNetwork_ValidateNetworkTopology(IntPtr utilityNetworkHandle, IntPtr extentHandle,
      bool useAsynchronousService, bool preserveEIDs, bool respectDAs, IntPtr[] selectionHandles,
      out DateTime timeStamp, out bool hasErrors, out bool isFullUpdate,
      out bool isDiscoveredSubnetworksSupported, out string[] discoveredSubnetworkNames,
      out string[] discoveredSubnetworkTierNames, out string[] discoveredSubnetworkDomainNetworkNames);

    /// <summary>
    /// Unlike the delete call below it, adding also takes percentAlong; both identify each end by
    /// source ID, Guid global ID and terminal ID.
    /// </summary>
    void UtilityNetwork_AddConnectivityAssociation(IntPtr utilityNetworkHandle, ArcGIS.Core.Data.UtilityNetwork.AssociationType associationType,
      int fromSourceID, Guid fromGlobalID, int fromTerminalID, int toSourceID, Guid toGlobalID, int toTerminalID, double percentAlong);

    void UtilityNetwork_DeleteConnectivityAssociation(IntPtr utilityNetworkHandle, ArcGIS.Core.Data.UtilityNetwork.AssociationType associationType,
      int fromSourceID, Guid fromGlobalID, int fromTerminalID, int toSourceID, Guid toGlobalID, int toTerminalID);

    void UtilityNetwork_AddContainmentAssociation(IntPtr utilityNetworkHandle, int containerSourceID, Guid containerGlobalID,
      int contentSourceID, Guid contentGlobalID, bool isContentVisible);

    /// <summary>
    /// Deletion takes an array of content global IDs as strings, whereas adding takes one content
    /// Guid and a visibility flag.
    /// </summary>
    void UtilityNetwork_DeleteContainmentAssociation(IntPtr utilityNetworkHandle, int containerSourceID, Guid containerGlobalID,
      int contentSourceID, string[] contentGlobalIDs);

    void UtilityNetwork_AddStructuralAttachmentAssociation(IntPtr utilityNetworkHandle, int structureSourceID, Guid structureGlobalID,
      int attachmentSourceID, Guid attachmentGlobalID);

    void UtilityNetwork_DeleteStructuralAttachmentAssociation(IntPtr utilityNetworkHandle, int structureSourceID, Guid structureGlobalID,
      int attachmentSourceID, Guid attachmentGlobalID);

    /// <summary>
    /// Global IDs here are strings while the matching delete takes Guid values, so callers format
    /// them differently for the two calls. Unit ranges are short, which limits them to 16-bit
    /// signed values.
    /// </summary>
    void UtilityNetwork_AddTelecomAssociation(IntPtr utilityNetworkHandle, ArcGIS.Core.Data.UtilityNetwork.AssociationType associationType,
      int fromSourceID, string fromGlobalID, int fromTerminalID, short fromFirstUnit, short fromLastUnit,
      int toSourceID, string toGlobalID, int toTerminalID, short toFirstUnit, short toLastUnit,
      bool isContentVisible, double percentAlong);

    void UtilityNetwork_DeleteTelecomAssociation(IntPtr utilityNetworkHandle, ArcGIS.Core.Data.UtilityNetwork.AssociationType associationType,
      int fromSourceID, Guid fromGlobalID, int fromTerminalID, short fromFirstUnit, short fromLastUnit,
      int toSourceID, Guid toGlobalID, int toTerminalID, short toFirstUnit, short toLastUnit);

    IntPtr UtilityNetwork_GetDiagramDataset(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetTraceManager(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetSubnetworkManager(IntPtr utilityNetworkHandle);

    void UtilityNetwork_EnableNetworkTopology(IntPtr utilityNetworkHandle);

    void UtilityNetwork_DisableNetworkTopology(IntPtr utilityNetworkHandle);

    IntPtr[] UtilityNetwork_GetRules(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetSubnetworksTable(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetAssociationsTable(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetDirtyAreaTable(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetPointErrorsTable(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetLineErrorsTable(IntPtr utilityNetworkHandle);

    IntPtr UtilityNetwork_GetPolygonErrorsTable(IntPtr utilityNetworkHandle);

    /// <summary>
    /// Results come back as ten separate out arrays, with geometries returned as native handles
    /// rather than managed objects.
    /// </summary>
    void UtilityNetwork_GetAssociationFeatures(IntPtr utilityNetworkHandle, IntPtr envelopeHandle,
      bool includeConnectivity, bool includeAttachments, bool includeContainment, IntPtr spatialReferenceHandle,
      out ArcGIS.Core.Data.UtilityNetwork.AssociationType[] associationTypes,
      out IntPtr[] geometryHandles,
      out long[] associationObjectIDs,
      out string[] associationGlobalIDs,
      out int[] fromNetworkSourceIDs,
      out string[] fromGlobalIDs,
      out int[] fromTerminalIDs,
      out int[] toNetworkSourceIDs,
      out string[] toGlobalIDs,
      out int[] toTerminalIDs);

    long UtilityNetwork_GetAssociationObjectID(IntPtr utilityNetworkHandle, string whereClause);

    /// <summary>
    /// Input elements are given as three separate arrays of source IDs, global ID strings and
    /// terminal IDs. The results add unit ranges, percentAlong and visibility as further arrays.
    /// </summary>
    void UtilityNetwork_TraverseAssociations(IntPtr utilityNetworkHandle,
      int[] sourceIDs, string[] globalIDs,
      int[] terminalIDs, ArcGIS.Core.Data.UtilityNetwork.TraversalDirection traversalDirection, int maxDepth,
      out ArcGIS.Core.Data.UtilityNetwork.AssociationType[] associationTypes,
      out long[] associationObjectIDs,
      out string[] associationGlobalIDs,
      out int[] fromNetworkSourceIDs,
      out string[] fromGlobalIDs,
      out int[] fromTerminalIDs,
      out short[] fromFirstUnits,
      out short[] fromLastUnits,
      out int[] toNetworkSourceIDs,
      out string[] toGlobalIDs,
      out int[] toTerminalIDs,
      out short[] toFirstUnits,
      out short[] toLastUnits,
      out double[] percentAlongs,
      out bool[] isContentVisibles);

    /// <summary>
    /// outputResultTypes and outputTags are rectangular two-dimensional arrays, not jagged ones,
    /// which default COM marshalling carries as multi-dimensional SAFEARRAYs. The filters go in as
    /// four string arrays.
    /// </summary>
    void UtilityNetwork_GetNamedTraceConfigurations(IntPtr utilityNetworkHandle,
      string[] inputGlobalIDs, string[] inputCreators,
      string[] inputNames, string[] inputTags,
      out string[] outputCreators, out string[] outputNames, out string[] outputDescriptions, out string[] outputTraceTypes,
      out IntPtr[] outputTraceConfigurations,
      out int[,] outputResultTypes, out int[] outputMinimumStartingPoints, out string[,] outputTags,
      out string[] outputGlobalIDs);

    /// <summary>
    /// associationType is a plain int here, unlike the AssociationType enum used by the other
    /// calls, and the returned associationTypes are ints too, so callers cast between them.
    /// </summary>
    void UtilityNetwork_GetAssociations(IntPtr utilityNetworkHandle, int sourceID, string globalID, int terminalID, int associationType,
      out long[] objectIDs, out string[] globalIDs, out int[] associationTypes, out bool[] isContentVisibles, out double[] percentAlongs,
      out int[] fromSourceIDs, out string[] fromGlobalIDs, out int[] fromTerminalIDs, out short[] fromFirstUnits, out short[] fromLastUnits,
      out bool[] fromIsTelecomElements,
      out int[] toSourceIDs, out string[] toGlobalIDs, out int[] toTerminalIDs, out short[] toFirstUnits, out short[] toLastUnits,
      out bool[] toIsTelecomElements);

    int[] UtilityNetwork_GetSupportedServerCapabilities(IntPtr utilityNetworkHandle);

    void UtilityNetwork_Divide(IntPtr utilityNetworkHandle, int sourceID,
      Guid globalID, int[] numUnits, out string[] dividedGlobalIDs,
      out string[] connectedEdgeGlobalIDs);

    /// <summary>
    /// The combined feature's ID returns as a Guid, while the input and deleted IDs are strings.
    /// </summary>
    void UtilityNetwork_Combine(IntPtr utilityNetworkHandle, int sourceID,
      string[] globalIDs, out Guid combinedGlobalID, out string[] deletedGlobalIDs);

    /// <summary>
    /// Unlike the other manager getters, this one needs a telecom domain network name as well as
    /// the handle.
    /// </summary>
    IntPtr UtilityNetwork_GetCircuitManager(IntPtr utilityNetworkHandle, string telecomDomainNetworkName);

    IntPtr UtilityNetwork_GetUnitIdentifierManager(IntPtr utilityNetworkHandle);
  }
}
