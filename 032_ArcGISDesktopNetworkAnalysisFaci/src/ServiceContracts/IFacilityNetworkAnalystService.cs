/*
 * Declares the COM contract a managed caller uses to reach an unmanaged network-analysis service,
 * along with the plain structs that cross it by value or by reference. Most calls take a project
 * ID, map or layer paths and integer IDs. Results come back as scalars, strings, arrays, or
 * two-dimensional object arrays marshaled as SAFEARRAYs of VARIANT. The structs are filled on one
 * side and read on the other, so their field order and types fix the unmanaged record. The
 * interface is bound by vtable slot, not by name, so the order of its members must match the
 * unmanaged table exactly.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;

namespace ServiceContracts
{
  /// <summary>
  /// With [ComImport] and this IID, the runtime queries the COM object for the interface and calls
  /// each member by slot: position N here maps to slot N+3, after QueryInterface, AddRef and
  /// Release. So QueryLayersByClassID is slot 3 and ZoomOrPanTo is slot 4. Inserting, removing or
  /// reordering any member, including either RemoveTerminalConnections overload, shifts every later
  /// slot. Under the default PreserveSig=false, a failing HRESULT surfaces as an exception, and a
  /// non-void return is the unmanaged [out, retval] parameter.
  /// </summary>
  [ComImport]
  [Guid("CF5A6993-9BFD-4B52-A440-4A423DA0DC37")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  interface IFacilityNetworkAnalystService
  {
    /// <summary>
    /// The int[] result is the retval of slot 3 and arrives as a SAFEARRAY of 4-byte integers.
    /// </summary>
    int[] QueryLayersByClassID(int projectID, string mapPath, int classID);

    /// <summary>
    /// oid is a 64-bit long, like the OID fields of the structs below. The bool zoom marshals as
    /// the COM default VARIANT_BOOL, where -1 is true and 0 is false.
    /// </summary>
    void ZoomOrPanTo(int projectID, string mapPath, int viewerID, bool zoom, int classID, long oid);

    /// <summary>
    /// Unlike its neighbours, this takes a repositoryID instead of a projectID, and mapPath is a
    /// string array, so one call can name several maps and layer paths; both arrays cross as
    /// SAFEARRAYs of BSTR.
    /// </summary>
    void LayerUpdated(int repositoryID, string[] mapPath, string[] layerPaths, eLayerUpdateHint hint);

    /// <summary>
    /// The explicit BStr return restates the COM default for strings; the marshaler copies the
    /// callee's BSTR into a managed string and frees it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryConnectivityInfo(int projectID, string mapPath, string baseNetworkLayerPath, int viewerID, int querySessionID, int[] layerIDs,
      esriContainerType containerType);

    /// <summary>
    /// No attribute is given, so this string return uses the same default BSTR marshaling as
    /// QueryConnectivityInfo.
    /// </summary>
    string QuerySingleConnectivityInfo(int projectID, string mapPath, string baseNetworkLayerPath, int classID, long oid);

    string GetClassNameByClassID(int projectID, string mapPath, string baseNetworkLayerPath, int classID);

    /// <summary>
    /// SelectionCombinationMethod crosses as its underlying integer, so its numeric values must
    /// match what the unmanaged side expects.
    /// </summary>
    void SetSelection(int projectID, string mapPath, SelectionCombinationMethod combinationMethod, long oid, int[] layerIDs, bool supportSelectAll);

    void PropagateSelection(int projectID, string fromMapPath, string utilityNetworkLayerPath, string toMapPath);

    string AddUNTableToMap(int projectID, string mapPath, string utilityNetworkLayerPath);

    bool SelectSubnetworkControllerFeatures(int projectID, string mapPath, string utilityNetworkLayerPath, long[] oids);

    /// <summary>
    /// pParentAssociation is a plain ref, whose default direction is in and out, so the struct is
    /// sent and copied back. The child rows go in only, as a two-dimensional SAFEARRAY with each
    /// cell boxed as a VARIANT. success has no VariantBool attribute, yet still marshals as
    /// VARIANT_BOOL by the COM default, just as in AddAssociations.
    /// </summary>
    void DeleteAssociations(int projectID, int mapID, string utilityNetworkPath, ref AssociatedMapFeature pParentAssociation,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
      object[,] pChildAssociations, out bool success);

    /// <summary>
    /// failedIndex comes back alongside success; this signature does not fix whether it counts from
    /// zero or one.
    /// </summary>
    void AddAssociations(int projectID, int mapID, string utilityNetworkPath, ref AssociatedMapFeature pParentAssociation,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[,] pChildAssociations, [MarshalAs(UnmanagedType.VariantBool)] out bool success, out int failedIndex);

    /// <summary>
    /// The three flags are out parameters written by the callee, so any values the caller's
    /// variables held before the call are discarded.
    /// </summary>
    object[,] GetParentAssociationInfoFromSelection(int projectID, string mapPath, string utilityNetworkLayerPath,
      [MarshalAs(UnmanagedType.VariantBool)] out bool supportsJunctionEdge, [MarshalAs(UnmanagedType.VariantBool)] out bool supportsMidspan, [MarshalAs(UnmanagedType.VariantBool)] out bool hasTelcoDomain);

    /// <summary>
    /// The enum result is the retval and crosses as an integer, while fromFeature, marked [In,
    /// Out], is both read and overwritten by the callee.
    /// </summary>
    esriUtilityNetworkAssociationType GetParentAssociationInfo(int projectID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref AssociatedMapFeature fromFeature);

    object[,] GetAssociationInfoFromSelection(int projectID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref AssociatedMapFeature fromFeature, bool reverseFrom, esriUtilityNetworkAssociationType type);

    object[,] GetExistingAssociationInfoByType(int projectID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref AssociatedMapFeature fromFeature, esriUtilityNetworkAssociationType type);

    object[,] GetExistingAssociationInfo(int projectID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref AssociatedMapFeature fromFeature);

    /// <summary>
    /// With [In, Out] ref, the struct's current fields go to the callee and its edits are copied
    /// back into the caller's variable.
    /// </summary>
    object[,] GetTerminalInfo(int projectID, string utilityNetworkLayerPath, [In, Out] ref TracingMapFeature feature);

    object[,] GetTerminalInfoForAssociation(int projectID, string utilityNetworkLayerPath, [In, Out] ref AssociatedMapFeature toFeature);

    object[,] GetToTerminalInfo(int projectID, string utilityNetworkLayerPath, [In, Out] ref AssociatedMapFeature fromFeature, [In, Out] ref AssociatedMapFeature toFeature);

    void InvertContentVisibility(int projectID, string utilityNetworkLayerPath, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[,] pToAssociations);

    /// <summary>
    /// pLayerID and pDisplayName are [In, Out], so the caller seeds them and reads the resolved
    /// values back from the same variables; the Guid crosses by value as 16 bytes.
    /// </summary>
    void ResolveLayerAndDisplayNameForFeature(int projectID, string mapPath, string tableName, Guid featureID, int subtype, [In, Out] ref int pLayerID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pDisplayName);

    /// <summary>
    /// The table is passed by ref in both directions, so the callee can fill the rows it receives
    /// or return a different SAFEARRAY that replaces the caller's array.
    /// </summary>
    void ResolveLayerAndDisplayNames(int projectID, string mapPath, string tableName, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[,] pAssociatedFeatures);

    /// <summary>
    /// clickedX and clickedY are doubles; their coordinate space is not set by this signature.
    /// </summary>
    object[,] GetTracingMapFeaturesFromClick(int projectID, string mapPath, string baseNetworkLayerPath, int viewerID, int querySessionID, double clickedX, double clickedY);

    object[,] GetTracingMapFeaturesFromSelection(int projectID, string mapPath, string utilityNetworkLayerPath);

    object[,] GetExistingTracingMapFeatures(int projectID, string mapPath, string baseNetworkLayerPath, esriBaseNetworkLayerType baseNetworkLayerType, esriTracingFlagType flagType);

    void AddTracingPoints(int projectID, string mapPath, string baseNetworkPath,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
      object[,] pTracingPoints, esriTracingFlagType flagType);

    /// <summary>
    /// Deletion names no map or network path, only the layer type, the rows and the flag type.
    /// </summary>
    void DeleteTracingPoints(int projectID, esriBaseNetworkLayerType baseNetworkLayerType,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
      object[,] pTracingPoints, esriTracingFlagType flagType);

    void DeleteAllTracingPoints(int projectID, esriBaseNetworkLayerType baseNetworkLayerType);

    /// <summary>
    /// Two SAFEARRAYs go in, the rows before and the rows after; this signature does not fix how
    /// rows pair between them.
    /// </summary>
    void UpdateTracingPoints(int projectID,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
      object[,] pTracingPointsFrom,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
      object[,] pTracingPointsTo, esriTracingFlagType flagType, esriBaseNetworkLayerType baseNetworkLayerType);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTracingPointsFeatureClassPath(int projectID, esriTracingFlagType flagType, esriBaseNetworkLayerType baseNetworkLayerType);

    void CreateTracingPointsFeatureClasses(int projectID, string baseNetworkLayerPath, esriBaseNetworkLayerType baseNetworkLayerType);

    /// <summary>
    /// tierNames and terminalNames are ref string arrays, so the caller gets them filled or
    /// replaced along with the returned table.
    /// </summary>
    object[,] GetSubnetworkControllerInfoFromSelection(int projectID, int viewerID, int querySessionID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref string[] tierNames, [In, Out] ref string[] terminalNames);

    /// <summary>
    /// pSourceFeature is [In, Out] here and in RemoveSubnetworkController, so a
    /// ControllerMapFeature passed to either may come back changed.
    /// </summary>
    void AddSubnetworkController(int projectID, string mapPath, string utilityNetworkLayerPath, bool isStandaloneTable, [In, Out] ref ControllerMapFeature pSourceFeature, bool isUpdate);

    void RemoveSubnetworkController(int projectID, string utilityNetworkLayerPath, [In, Out] ref ControllerMapFeature pSourceFeature);

    bool CanAddAssociation(int projectID, string utilityNetworkLayerPath, [In, Out] ref AssociatedMapFeature fromFeature, esriUtilityNetworkRuleType type);

    /// <summary>
    /// runAsAsync, preserveEID and respectDA are plain inputs, while pHasErrors and pHasEmptyArea
    /// are ref bools the caller reads after the call returns.
    /// </summary>
    void ValidateBaseNetwork(int projectID, string baseNetworkLayerPath, string envelopeXml, bool runAsAsync, bool preserveEID, bool respectDA, [In, Out] ref bool pHasErrors, [In, Out] ref bool pHasEmptyArea);

    /// <summary>
    /// Besides the returned table, two results come back: the invalidSelectionFound flag and a
    /// second SAFEARRAY written into pTerminalFeatures.
    /// </summary>
    object[,] GetAllTerminalInfoFromSelection(int projectID, int viewerID, string mapPath, string utilityNetworkLayerPath, bool includeRowSelection, [In, Out] ref bool invalidSelectionFound, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[,] pTerminalFeatures);

    /// <summary>
    /// Both structs are passed by value with [In], so the callee gets copies and none of its
    /// changes reach the caller.
    /// </summary>
    void UpdateTerminalPath(int projectID, string mapPath, bool isStandaloneTable, [In] TerminalMapFeature pFeature, [In] TerminalPathInfo pPath);

    /// <summary>
    /// [In] ref sends LineMapFeature in only: it holds strings, so the marshaler builds an
    /// unmanaged copy and does not copy changes back. The next member marks the same parameter [In,
    /// Out], so there the callee's edits do reach the caller.
    /// </summary>
    void UpdateTerminalConnections(int projectID, string utilityNetworkLayerPath, [In] ref LineMapFeature pLineMapFeature, [In] DeviceMapFeature pDeviceMapFeature);

    /// <summary>
    /// This overload and the later one taking layer names are resolved by C# on argument types, but
    /// each still occupies its own vtable slot in declaration order.
    /// </summary>
    void RemoveTerminalConnections(int projectID, string utilityNetworkLayerPath, [In, Out] ref LineMapFeature pLineMapFeature, [In] DeviceMapFeature pDeviceMapFeature);

    object[,] GetLineInfoFromSelection(int projectID, int viewerID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref LineMapFeature feature);

    /// <summary>
    /// Returns a 64-bit generation number as the retval; GetNetworkSchemaGenerationFromPath returns
    /// the same width.
    /// </summary>
    long GetUtilityNetworkSchemaGeneration(int projectID, int viewerID, string utilityNetworkLayerPath);

    long GetNetworkSchemaGenerationFromPath(int projectID, string baseNetworkLayerPath);

    /// <summary>
    /// This and GetIsPathTraceSupported return bools as VARIANT_BOOL retvals, mapped to true and
    /// false by the marshaler.
    /// </summary>
    bool GetIsFilterBarrierSupported(int projectID, int viewerID, string utilityNetworkLayerPath);

    bool GetIsPathTraceSupported(int projectID, int viewerID, string utilityNetworkLayerPath);

    bool SetUtilityNetworkDisplayFilters(int projectID, string mapPath, bool enable, string[] layerPaths);

    string GetSubnetworksTable(int projectID, string utilityNetworkLayerPath);

    /// <summary>
    /// viewerID and maxRecordCount are 64-bit here, while most calls take a 32-bit viewerID. Each
    /// declared width must match the unmanaged method, or the following arguments are read at the
    /// wrong offsets.
    /// </summary>
    object[,] GetSubnetworksInMap(int projectID, string mapPath, string utilityNetworkLayerPath, long viewerID, bool useMapExtent, long maxRecordCount);

    object[,] GetSubnetworksInSubnetworksTable(int projectID, string utilityNetworkLayerPath, string queryExpression, long maxRecordCount);

    /// <summary>
    /// backgroundTransparencyValue is a plain int whose range is not checked here. This call names
    /// the subnetwork by Guid; the next names it by string.
    /// </summary>
    void RenderSubnetworkFeatures(int projectID, string mapPath, string utilityNetworkLayerPath, Guid subnetworkID, int backgroundTransparencyValue);

    void RenderSubnetworkFeaturesFromName(int projectID, string mapPath, string utilityNetworkLayerPath, string subnetworkName, int backgroundTransparencyValue);

    bool ResetActiveSubnetworkRenderer(int projectID, string mapPath, string utilityNetworkLayerPath);

    string GetActiveSubnetwork(int projectID, string mapPath, string utilityNetworkLayerPath);

    /// <summary>
    /// subnetwork is [In, Out] ref, so the SubnetworkInfo the caller passes may come back updated;
    /// zoom, pan and selectOnMap are independent flags.
    /// </summary>
    bool FindSubnetworkLineFeature(int projectID, int viewerID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref SubnetworkInfo subnetwork, bool zoom, bool pan, bool selectOnMap);

    /// <summary>
    /// The only member that takes no projectID. Its object IDs are 32-bit ints, unlike the 64-bit
    /// OIDs used elsewhere.
    /// </summary>
    void InvalidateFeatures(string mapPath, int layerID,
      int[] featureOIDs);

    object[,] GetContainerInfoFromSelection(int projectID, string mapPath, string utilityNetworkLayerPath);

    void AddContainerContent(int projectID, int mapID, string utilityNetworkPath, [In, Out] ref AssociatedMapFeature pContainer, string contentLayerPath, Guid contentID);

    string[] GetUtilityNetworkFeatureLayerPaths(int projectID, string mapPath, string sourceLayerPath, bool includeSubnetlineLayers, bool includeSubLayers);

    /// <summary>
    /// Returns an int and updates pContainerFeature in place through the [In, Out] ref.
    /// </summary>
    int SetContainerMapExtent(int projectID, int viewerID, [In, Out] ref AssociatedMapFeature pContainerFeature);

    object[,] GetSubnetworkNameSuggestions(int projectID, string utilityNetworkLayerPath, int networkSourceID, string[] tierNames);

    bool DoesFeatureExist(int projectID, string layerPath, long featureOID);

    /// <summary>
    /// drawExtent goes by value and settings by ref. The association count and four graphics come
    /// back through [In, Out] refs, each string as a BSTR, and the return value is an int array.
    /// </summary>
    int[] DrawAssociations(int projectID, int viewerID, string utilityNetworkLayerPath, WKSEnvelope drawExtent, ref ViewAssociationsSettings settings, [In, Out] ref int numberOfAssociations, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string containerAssociationGraphic, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string connectivityAssociationGraphic, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string attachmentAssociationGraphic, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string boundingBoxGraphic);

    /// <summary>
    /// The three symbols go in as BSTRs with a useDefault flag; the getter below returns them
    /// through three [In, Out] ref strings.
    /// </summary>
    void SetUtilityNetworkAssociationSymbols(int projectID, string mapPath, string utilityNetworkLayerPath, string containerAssociationSymbol, string connectivityAssociationSymbol, string attachmentAssociationSymbol, bool useDefault);

    void GetUtilityNetworkAssociationSymbols(int projectID, string mapPath, string utilityNetworkLayerPath, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string containerAssociationSymbol, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string connectivityAssociationSymbol, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string attachmentAssociationSymbol);

    void UpdateAssociationSymbolGraphics(int projectID, int viewerID, int containerGraphicID, int connectivityGraphicID, int attachmentGraphicID, string containerAssociationGraphic, string connectivityAssociationGraphic, string attachmentAssociationGraphic);

    /// <summary>
    /// extentXml and rendererXml cross as BSTRs, featuresCount is a plain input, and
    /// foundAdditionalEdges comes back as a VARIANT_BOOL out parameter next to the BSTR result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string AddBaseNetworkFlowDirectionLayerToMap(int projectID, string mapPath, int mapViewerId, string baseNetworkLayerPath, string extentXml,
                                                 string rendererXml, int featuresCount, out bool foundAdditionalEdges);

    object[,] GetTraceConfigurations(int projectID, string baseNetworkLayerPath, esriBaseNetworkLayerType baseNetworkLayerType);

    /// <summary>
    /// Gets the named trace configurations from network.
    /// </summary>
    /// <param name="projectID">The project ID.</param>
    /// <param name="baseNetworkLayerPath">The network layer path.</param>
    /// <param name="baseNetworkLayerType">Type of the base network layer (esriBaseNetworkLayerType).</param>
    /// <param name="pTraceConfigurations">The trace configurations.</param>
    /// <param name="isNamedConfigurationSupported">if set to <c>true</c> [named trace configurations supported].</param>
    void GetNamedTraceConfigurations(int projectID, string baseNetworkLayerPath, esriBaseNetworkLayerType baseNetworkLayerType,
      [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[,] pTraceConfigurations,
      out bool isNamedConfigurationSupported);

    /// <summary>
    /// The active configurations go in only, as a SAFEARRAY; the next member takes the same
    /// project, path and type and returns a table.
    /// </summary>
    void SetActiveTraceConfigurations(int projectID, string baseNetworkLayerPath, esriBaseNetworkLayerType baseNetworkLayerType,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[,] pActiveTraceConfigurations);

    object[,] GetActiveTraceConfigurations(int projectID, string baseNetworkLayerPath, esriBaseNetworkLayerType baseNetworkLayerType);

    /// <summary>
    /// The SubnetworkInfo goes by value, so the callee's edits to it do not return; the int result
    /// is the only output.
    /// </summary>
    int UpdateSubnetwork(int projectID, string mapPath, string utilityNetworkLayerPath, bool isFGDBOrMGDB, SubnetworkInfo subnetwork);

    void RefreshMap(int projectID, string mapPath, string utilityNetworkLayerPath);

    bool TraceSubnetworkFromFindSubnetworkPane(int projectID, string mapPath, string utilityNetworkLayerPath, string domainNetworkName, string tierName, string subnetworkName, bool validateConsistency);

    /// <summary>
    /// success, warningMessage and pFunctionResults all return to the caller, the last two through
    /// [In, Out] refs that may be replaced. traceType is a plain int here, not an enum.
    /// </summary>
    void TraceWithNamedConfigurationFromTracePane(int projectID, string mapPath, int mapViewerID, string networkLayerPath, bool isUtilityNetwork, Guid namedTraceConfigurationGUID, int traceType, bool hasFunctions, bool includeAggregatedGeometry, bool clearAllPreviousResult, string traceName, string aggregatedMultipointPath, string aggregatedLinePath, string aggregatedPolygonPath, out bool success, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string warningMessage, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[,] pFunctionResults);

    /// <summary>
    /// The short[] result crosses as a SAFEARRAY of 16-bit integers.
    /// </summary>
    short[] AreTraceLocationsGroupInfoValid(int projectID, string utilityNetworkLayerPath,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
      object[,] pTraceLocations);

    object[,] GetCircuits(int projectID, string utilityNetworkLayerPath, string telecomDomainNetworkName, string whereClause);

    object[,] GetCircuitsWithLargeCircuitOptionCount(int projectID, string utilityNetworkLayerPath, string telecomDomainNetworkName, string statusAndFilterTextWhereClause, string[] circuitOptionNames);

    /// <summary>
    /// circuitNames is out only, so any array the caller held is not sent and is replaced on
    /// return.
    /// </summary>
    void GetCircuitNamesFromCircuitOption(int projectID, string utilityNetworkLayerPath, string telecomDomainNetworkName, string mapMemberPath, long objectID, int circuitOption, out string[] circuitNames);

    void SelectCircuitInMap(int projectID, string mapPath, string utilityNetworkLayerPath, string telecomDomainNetworkName, string circuitName);

    int GetCircuitStandaloneTableID(int projectID, string mapPath, string utilityNetworkLayerPath, string telecomDomainNetworkName);

    string GetCircuitTableDataConnection(int projectID, string utilityNetworkLayerPath, string telecomDomainNetworkName);

    /// <summary>
    /// Every result is an out parameter: ten in all, covering the type, the sectioned flag, the two
    /// locations, the tables and the section-order string. The caller must supply a variable for
    /// each.
    /// </summary>
    void GetCircuitPropertiesForModify(int projectID,
      string mapPath,
      string utilityNetworkLayerPath,
      string telecomDomainNetworkName,
      string circuitName,
      out int circuitType,
      out bool isSectioned,
      out TracingMapFeature circuitStartLocation,
      out TracingMapFeature circuitStopLocation,
      out object[,] circuitSectionProperties,
      out string sectionOrderJSONString,
      out object[,] subcircuitProperties,
      out object[,] circuitUserFields,
      out object[,] circuitSectionUserFields,
      out object[,] subcircuitUserFields);

    /// <summary>
    /// Returns the same three user-field tables as GetCircuitPropertiesForModify, but takes an
    /// array of telecom domain network names and no circuit name.
    /// </summary>
    void GetCircuitUserFields(int projectID, string mapPath, string utilityNetworkLayerPath, string[] telecomDomainNetworkNames,
      out object[,] circuitUserFields,
      out object[,] circuitSectionUserFields,
      out object[,] subcircuitUserFields);

    /// <summary>
    /// nint is pointer-sized, 4 bytes in a 32-bit process and 8 in a 64-bit one, so the handle
    /// crosses as a raw native value. codeValues, min and max arrive as VARIANTs boxed into
    /// objects.
    /// </summary>
    void GetDomainValues(nint domainHandle,
      out string[] codeNames,
      out object[] codeValues,
      out object min,
      out object max);

    string[] GetTelecomDomainNetworkNames(int projectID, string utilityNetworkLayerPath);

    void TraceCircuit(int projectID, string mapPath, string utilityNetworkLayerPath, string telecomDomainNetworkName, string circuitName);

    /// <summary>
    /// startLocation and stopLocation go by value as inputs; the inferred locations come back only
    /// through the two out tables.
    /// </summary>
    void TraceCircuitLocations(int projectID, string mapPath,
      string utilityNetworkLayerPath,
      string telecomDomainNetworkName,
      TracingMapFeature startLocation,
      TracingMapFeature stopLocation,
      bool isPhysicalCircuitOrSection,
      bool inferConnectivity,
      out object[,] inferredStartLocations,
      out object[,] inferredStopLocations);

    void TraceCircuitSections(int projectID, string mapPath, string utilityNetworkLayerPath, string telecomDomainNetworkName, object[,] circuitSectionProperties);

    void SelectVirtualCircuitSection(int projectID, string mapPath, string utilityNetworkLayerPath, string telecomDomainNetworkName,
      TracingMapFeature startLocation,
      TracingMapFeature stopLocation);

    /// <summary>
    /// The two input arrays name circuits by name and by ID; the three outputs come back as new
    /// arrays.
    /// </summary>
    void GetCircuitSubcircuitPairs(int projectID, string utilityNetworkLayerPath, string telecomDomainNetworkName,
      string[] inputCircuitNames,
      string[] inputCircuitIDs,
      out string[] outputCircuitNames,
      out string[] subcircuitNames,
      out string[] subcircuitIDs);

    /// <summary>
    /// One call carries every circuit field, with isCreateOperation as a plain flag. Nothing
    /// returns except a failing HRESULT, which the runtime raises as an exception.
    /// </summary>
    void EditCircuit(int projectID,
            string utilityNetworkLayerPath,
            string telecomDomainNetworkName,
            bool isCreateOperation,
            string circuitName,
            Guid circuitGlobalID,
            int circuitType,
            bool isSectioned,
            TracingMapFeature startLocation,
            TracingMapFeature stopLocation,
            object[,] circuitAttributeProperties,
            object[,] circuitSectionProperties,
            object[,] subcircuitProperties,
            string sectionOrderJSONString);

    void DeleteCircuit(int projectID, string utilityNetworkLayerPath, string telecomDomainNetworkName, string circuitName);

    /// <summary>
    /// All results come through out parameters: an int code, a BSTR message and the isDeleted flag.
    /// </summary>
    void VerifyCircuit(int projectID, string utilityNetworkLayerPath, string telecomDomainNetworkName, string circuitName, out int errorCode, out string errorMessage, out bool isDeleted);

    string[] GetDisplayNames(int projectID, string mapPath, string[] arrayOfSelectedLayerPaths, string[] arrayOfCommaSeparatedObjectIDLists);

    /// <summary>
    /// pUnitInfo and every array are plain refs, in and out by default, so the callee may replace
    /// each one.
    /// </summary>
    void QueryUnitIdentifiable(int projectID, string mapPath, string utilityNetworkPath,
                               ref UnitInfo pUnitInfo,
                               ref int[] gapStartUnitIds, ref int[] gapEndUnitIds,
                               ref int[] sourceIds,
                               ref string[] globalIds,
                               ref long[] oids,
                               ref int[] firstUnits, ref int[] numUnits,
                               ref string[] tableNames,
                               ref int[] layerIds);

    /// <summary>
    /// The reservation bounds are shorts, so neither can exceed 32767; unitInfo is a ref and may
    /// come back changed.
    /// </summary>
    void ReserveUnitID(int projectID, int mapID, string utilityNetworkPath, ref UnitInfo unitInfo, short reservationFirstUnit, short reservationNumUnits);

    /// <summary>
    /// Unlike ReserveUnitID, this takes only the new unit count, again as a short.
    /// </summary>
    void ResizeUnitID(int projectID, int mapID, string utilityNetworkPath, ref UnitInfo unitInfo, short resizedNumUnits);

    void ResetUnitID(int projectID, int mapID, string utilityNetworkPath, ref UnitInfo unitInfo);

    object[,] GetUnitInfoFromSelection(int projectID, string mapPath, string utilityNetworkPath);

    /// <summary>
    /// colorSchemeID is a short, and colorLabels is a ref string array the callee can fill or
    /// replace.
    /// </summary>
    void GetColorLabels(int projectID, string utilityNetworkLayerPath, int sourceID, Guid globalID, short colorSchemeID, ref string[] colorLabels);

    bool IsUtilityNetworkLayerConnectedAsDefaultVersion(int projectID, string utilityNetworkLayerPath);

    bool SelectSubnetworkControllersFromSubnetwork(int projectID, string mapPath, string utilityNetworkLayerPath, string subnetworkName);

    bool PurgeSubnetworkFromSubnetworkPane(int projectID, string mapPath, string utilityNetworkLayerPath, string domainNetworkName, string tierName, string subnetworkName);

    bool OpenSubnetworkDiagramFromSubnetworkPane(int projectID, string mapPath, string utilityNetworkPath, string diagramName);

    bool IsNetworkTopologyEnabledFromSubnetworkPane(int projectID, string mapPath, string utilityNetworkPath);

    // The calls below follow the ones above in the table, in the order the module's source,
    // terminal and device passages came to call them.

    int AddFacilityController(int projectID, string layerName, int layerID, int controllerSourceID, int sourceType, int subtype, int controllerType,
      Guid globalID, int oid, string displayName, int terminalCount, int[] terminalIDs, int[] oids, int[] sourceIDs);

    /// <summary>
    /// Takes the same parameter list as AddFacilityController; both return an int as the retval.
    /// </summary>
    int UpdateFacilityController(int projectID, string layerName, int layerID, int controllerSourceID, int sourceType, int subtype, int controllerType,
      Guid globalID, int oid, string displayName, int terminalCount, int[] terminalIDs, int[] oids, int[] sourceIDs);

    /// <summary>
    /// The only member whose first parameter is not projectID: a NetworkSourceMapFeature passed by
    /// value leads.
    /// </summary>
    void DeleteSource(NetworkSourceMapFeature source, int projectID, int controllerSourceID, int sourceType, Guid globalID, int oid, string displayName);

    /// <summary>
    /// The terminal, object id, downstream terminal and source id arrays are parallel, totalCount
    /// long.
    /// </summary>
    void ModifyTerminalPaths(int projectID, string layerName, int layerID, int terminalID, string displayName, int totalCount,
      int[] terminalIDs, int[] oids, int[] downstreamTerminalIDs, int[] terminalSourceIDs);

    /// <summary>
    /// lineOID and deviceOID are 64-bit here, while the controller and terminal-path calls above
    /// take 32-bit oids.
    /// </summary>
    void ModifyTerminalConnections(int projectID, string lineLayerName, string deviceLayerName, int deviceSourceID, long lineOID, long deviceOID,
      string[] terminalNames, int[] terminalIDs, int connectionCount);

    /// <summary>
    /// This overload returns the removed line through an out struct; the marshaler copies its BSTR
    /// fields into managed strings.
    /// </summary>
    void RemoveTerminalConnections(int projectID, string lineLayerName, string deviceLayerName, int deviceSourceID, long lineOID, long deviceOID,
      string[] terminalNames, int[] terminalIDs, int connectionCount, out LineMapFeature removedConnectionLineFeature);

    /// <summary>
    /// Both structs are [In, Out] ref, so the caller seeds them and reads the callee's values back
    /// along with the returned table.
    /// </summary>
    object[,] GetDeviceInfoFromSelection(int projectID, int viewerID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref LineMapFeature lineFeature, [In, Out] ref DeviceMapFeature deviceFeature);

    /// <summary>
    /// Takes the same includeRowSelection flag as GetAllTerminalInfoFromSelection, but fills a
    /// single TerminalMapFeature instead of a second table.
    /// </summary>
    object[,] GetTerminalInfoFromSelection(int projectID, int viewerID, string mapPath, string utilityNetworkLayerPath, bool includeRowSelection, [In, Out] ref TerminalMapFeature feature);

    /// <summary>
    /// This is the last slot, so any member added to the unmanaged table later belongs after it.
    /// </summary>
    void UpdateTerminalConfiguration(int projectID, string mapPath, string utilityNetworkLayerPath, [In, Out] ref TerminalMapFeature feature);
  }

  /// <summary>
  /// C# structs default to sequential layout, so field order and types define the unmanaged record;
  /// strings cross as BSTRs and the Guid as 16 bytes.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct LineMapFeature
  {
    public int layerID;
    [MarshalAs(UnmanagedType.BStr)] public string layerName;
    public int networkSourceID;
    public int subtype;
    public int assetType;
    public Guid globalID;
    public long OID; //oid is long, not System.UInt32, for COM compat.
    [MarshalAs(UnmanagedType.BStr)] public string displayName;
    /// <summary>
    /// The two terminal IDs close the record; Equals compares them, but the hash leaves them out.
    /// </summary>
    public int fromTerminalID;
    public int toTerminalID;

    // A line is the same line when every field is; a lifted comparison with null is always unequal.
    public static bool operator ==(LineMapFeature left, LineMapFeature right) => left.Equals(right);
    public static bool operator !=(LineMapFeature left, LineMapFeature right) => !left.Equals(right);
    /// <summary>
    /// Compares all ten fields. Strings use ordinal, case-sensitive equality, so display names
    /// differing only in case make two lines unequal, and two default structs, whose strings are
    /// both null, compare equal.
    /// </summary>
    public override bool Equals(object obj) => obj is LineMapFeature other && layerID == other.layerID && layerName == other.layerName
      && networkSourceID == other.networkSourceID && subtype == other.subtype && assetType == other.assetType && globalID == other.globalID
      && OID == other.OID && displayName == other.displayName && fromTerminalID == other.fromTerminalID && toTerminalID == other.toTerminalID;
    /// <summary>
    /// Hashes only layerID, globalID and OID, a subset of the fields Equals checks, so equal lines
    /// always hash alike, while lines differing only in names or terminals collide.
    /// HashCode.Combine is seeded per process, so these hashes must not be stored or sent across
    /// processes.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(layerID, globalID, OID);
  }

  /// <summary>
  /// Passed by ref to FindSubnetworkLineFeature and by value to UpdateSubnetwork; sequential layout
  /// fixes its unmanaged field order.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct SubnetworkInfo
  {
    public Guid globalID;
    public long OID;
    public int status;
    [MarshalAs(UnmanagedType.BStr)] public string subnetworkName;
    [MarshalAs(UnmanagedType.BStr)] public string tierName;
    public int tierID;
    [MarshalAs(UnmanagedType.BStr)] public string domainNetworkName;
    public int layerID;
    public int tierRank;
    /// <summary>
    /// lastUpdate and lastExportAcknowledged are carried as BSTR strings, not date values.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)] public string lastUpdate;
    [MarshalAs(UnmanagedType.BStr)] public string lastExportAcknowledged;
    /// <summary>
    /// deleted is an int, not a bool.
    /// </summary>
    public int deleted;
  }

  /// <summary>
  /// A bool field in a marshaled struct defaults to a 4-byte Win32 BOOL, not the 2-byte
  /// VARIANT_BOOL used for bool method parameters, so isDefault takes four bytes in the record.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct TerminalConfigurationInfo
  {
    [MarshalAs(UnmanagedType.BStr)] public string name;
    [MarshalAs(UnmanagedType.BStr)] public string description;
    public bool isDefault;
  }

  /// <summary>
  /// Holds a BSTR name, an int id and two bools, each marshaled as a 4-byte BOOL.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct TerminalInfo
  {
    [MarshalAs(UnmanagedType.BStr)] public string name;
    public int id;
    public bool isSingleTerminal;
    public bool isValid;
  }

  /// <summary>
  /// Shares LineMapFeature's identity fields except layerName, then adds configuration and path
  /// names and one terminalID. It defines no equality, so == does not compile for it, and Equals
  /// falls back to ValueType's field-by-field comparison.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct TerminalMapFeature
  {
    public int layerID;
    public int networkSourceID;
    public int subtype;
    public int assetType;
    public Guid globalID;
    public long OID; //oid is long, not System.UInt32, for COM compat.
    [MarshalAs(UnmanagedType.BStr)] public string displayName;
    [MarshalAs(UnmanagedType.BStr)] public string terminalConfigName;
    [MarshalAs(UnmanagedType.BStr)] public string terminalPathName;
    public int terminalID;
  }

  /// <summary>
  /// UpdateTerminalPath passes this by value with [In], so the path and its arrays go in only.
  /// </summary>
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct TerminalPathInfo
  {
    [MarshalAs(UnmanagedType.BStr)] public string name;
    [MarshalAs(UnmanagedType.BStr)] public string description;
    [MarshalAs(UnmanagedType.BStr)] public string terminalConfigurationName;
    public bool isDefault;
    public bool isValid;
    // The path's terminals as the modify call sends them: the layer, then parallel arrays
    // totalCount long.
    [MarshalAs(UnmanagedType.BStr)] public string layerName;
    public int layerID;
    public int totalCount;
    public int[] terminalIDs;
    public int[] OIDs;
    public int[] downstreamTerminalIDs;
    public int[] terminalSourceIDs;
  }

  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct TraceConfigurationInfo
  {
    /// <summary>
    /// The fields, in order, are a Guid, a bool, three BSTRs, a double, an enum and two more bools,
    /// making up the unmanaged record.
    /// </summary>
    public Guid globalID;
    public bool isActive;
    [MarshalAs(UnmanagedType.BStr)] public string name;
    [MarshalAs(UnmanagedType.BStr)] public string description;
    [MarshalAs(UnmanagedType.BStr)] public string creator;
    public Double createdDateTime;
    public esriUtilityNetworkTraceType traceType;
    public bool includeAggregatedGeometry;
    public bool hasFunctions;
  }

  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct TraceFunctionResult
  {
    /// <summary>
    /// filterValue is carried as a string beside the filterOperator enum, and functionResult as a
    /// double.
    /// </summary>
    public esriTraceFunctionType functionType;
    [MarshalAs(UnmanagedType.BStr)] public string networkAttributeName;
    [MarshalAs(UnmanagedType.BStr)] public string filterName;
    public esriTraceOperator filterOperator;
    [MarshalAs(UnmanagedType.BStr)] public string filterValue;
    public double functionResult;
    [MarshalAs(UnmanagedType.BStr)] public string functionName;
  }
}
