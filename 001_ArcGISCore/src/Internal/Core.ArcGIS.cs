/*
 * Declares the COM interop contracts through which managed code drives native utility-network
 * tracing, geodatabase version management and version-string translation, along with the interop
 * structs and enums those layers pass around. Native objects cross the boundary only as IntPtr
 * handles. Each call takes the handle it works on and returns data or further handles.
 * Trace-configuration handles come from UtilityNetworkTracer_CreateTraceConfiguration or
 * UtilityNetworkTracer_GetTraceConfiguration and feed every Specify and Get configuration method.
 * Tracer handles feed the location, trace and result calls, and version-manager calls hand out the
 * version handles that IVersionIOP methods take. The later namespaces add an Arcade property
 * contract, a binary serialization contract, and enums that XmlSerializer writes by member name.
 */
namespace ArcGIS.Core.Internal
{
    /// <summary>
    /// ComImport with InterfaceIsIUnknown means the runtime calls these methods by vtable slot in
    /// declaration order, with no IDispatch lookup by name. Reordering, inserting or removing a
    /// member shifts every later slot, and calls then land on the wrong native function. Casting a
    /// COM object to this interface issues QueryInterface with the Guid given here. EditorBrowsable
    /// Never only hides the type from IntelliSense; it does not restrict access.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.Guid("6A74D611-65A0-485D-B92D-D0B8B90172DB"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUtilityNetworkTracerIOP
    {
        /// <summary>
        /// Takes four kinds of trace input: starting locations, barriers, filter barriers and
        /// stopping locations. Each kind is split into a junction group and an edge group, giving
        /// eight groups of four arrays after the handle. Junction groups carry an int terminal ID
        /// where edge groups carry a double percent along length. Global IDs travel as strings
        /// rather than Guid, so callers format them before the call.
        /// </summary>
        void UtilityNetworkTracer_SetTraceLocationsAndBarriers(System.IntPtr utilityNetworkTracerHandle, string[] junctionStartingLocationGlobalIDs, int[] junctionStartingLocationTerminalIDs, short[] junctionStartingLocationFirstUnits, short[] junctionStartingLocationLastUnits, string[] edgeStartingLocationGlobalIDs, double[] edgeStartingLocationPercentAlongLengths, short[] edgeStartingLocationFirstUnits, short[] edgeStartingLocationLastUnits, string[] junctionBarrierGlobalIDs, int[] junctionBarrierTerminalIDs, short[] junctionBarrierFirstUnits, short[] junctionBarrierLastUnits, string[] edgeBarrierGlobalIDs, double[] edgeBarrierPercentAlongLengths, short[] edgeBarrierFirstUnits, short[] edgeBarrierLastUnits, string[] junctionFilterBarrierGlobalIDs, int[] junctionFilterBarrierTerminalIDs, short[] junctionFilterBarrierFirstUnits, short[] junctionFilterBarrierLastUnits, string[] edgeFilterBarrierGlobalIDs, double[] edgeFilterBarrierPercentAlongLengths, short[] edgeFilterBarriersFirstUnits, short[] edgeFilterBarrierLastUnits, string[] junctionStoppingLocationGlobalIDs, int[] junctionStoppingLocationTerminalIDs, short[] junctionStoppingLocationFirstUnits, short[] junctionStoppingLocationLastUnits, string[] edgeStoppingLocationGlobalIDs, double[] edgeStoppingLocationPercentAlongLengths, short[] edgeStoppingLocationFirstUnits, short[] edgeStoppingLocationLastUnits);
        /// <summary>
        /// Because PreserveSig is not set, a failing HRESULT from this void method surfaces as an
        /// exception and every out array is left unassigned. Results come back as one array per
        /// property. Plain element arrays are followed by fe-prefixed feature-element arrays, which
        /// add geometry handles and six arrays of handles per element for attribute and field
        /// names, values and descriptions. Those six handle arrays have the same shape as the
        /// inputs of UtilityNetworkTracer_GetFeatureNetworkAttributeAndFieldValues. Edges report
        /// position-from and position-to doubles where junctions report terminal IDs.
        /// </summary>
        void UtilityNetworkTracer_Trace(System.IntPtr utilityNetworkTracerHandle, System.IntPtr utilityNetworkHandle, ArcGIS.Core.Data.UtilityNetwork.Trace.TraceType traceType, bool asynchronous, out int[] junctionNetworkSourceIDs, out string[] junctionGlobalIDs, out long[] junctionObjectIDs, out int[] junctionTerminalIDs, out int[] junctionAssetGroupCodes, out int[] junctionAssetTypeCodes, out int[] edgeNetworkSourceIDs, out string[] edgeGlobalIDs, out long[] edgeObjectIDs, out int[] edgeAssetGroupCodes, out int[] edgeAssetTypeCodes, out double[] edgePositionFroms, out double[] edgePositionTos, out int[] feJunctionNetworkSourceIDs, out string[] feJunctionGlobalIDs, out long[] feJunctionObjectIDs, out int[] feJunctionTerminalIDs, out int[] feJunctionAssetGroupCodes, out int[] feJunctionAssetTypeCodes, out System.IntPtr[] feJunctionGeometries, out System.IntPtr[] feJunctionNetworkAttributeNames, out System.IntPtr[] feJunctionNetworkAttributeValues, out System.IntPtr[] feJunctionNetworkAttributeDescriptions, out System.IntPtr[] feJunctionFieldNames, out System.IntPtr[] feJunctionFieldValues, out System.IntPtr[] feJunctionFieldValueDescriptions, out int[] feEdgeNetworkSourceIDs, out string[] feEdgeGlobalIDs, out long[] feEdgeObjectIDs, out int[] feEdgeAssetGroupCodes, out int[] feEdgeAssetTypeCodes, out double[] feEdgePositionFroms, out double[] feEdgePositionTos, out System.IntPtr[] feEdgeGeometries, out System.IntPtr[] feEdgeNetworkAttributeNames, out System.IntPtr[] feEdgeNetworkAttributeValues, out System.IntPtr[] feEdgeNetworkAttributeDescriptions, out System.IntPtr[] feEdgeFieldNames, out System.IntPtr[] feEdgeFieldValues, out System.IntPtr[] feEdgeFieldValueDescriptions, out bool kFeaturesForKNNFound, out System.IntPtr aggregatedPointGeometry, out System.IntPtr aggregatedLineGeometry, out System.IntPtr aggregatedPolygonGeometry, out bool hasPathsResult, out bool hasCircuitsResult);
        /// <summary>
        /// Writes the trace output to the file at outputJsonPath and returns nothing through out
        /// parameters. Callers of this variant therefore read results from that file rather than
        /// from arrays.
        /// </summary>
        void UtilityNetworkTracer_TraceWithExport(System.IntPtr utilityNetworkTracerHandle, System.IntPtr utilityNetworkHandle, ArcGIS.Core.Data.UtilityNetwork.Trace.TraceType traceType, string outputJsonPath, bool includeDomainDescriptions, bool asynchronous);
        void UtilityNetworkTracer_ResetNativeTracer(System.IntPtr utilityNetworkTracerHandle);
        /// <summary>
        /// Returns a new configuration handle, which reaches a tracer only through
        /// UtilityNetworkTracer_SetTraceConfiguration.
        /// </summary>
        System.IntPtr UtilityNetworkTracer_CreateTraceConfiguration();
        void UtilityNetworkTracer_SetTraceConfiguration(System.IntPtr utilityNetworkTracerHandle, System.IntPtr traceConfigurationHandle);
        System.IntPtr UtilityNetworkTracer_GetTraceConfiguration(System.IntPtr utilityNetworkTracerHandle);
        /// <summary>
        /// A condition list is passed as six arrays: name, condition type, operator,
        /// type-specific-value flag, value and combine-using-OR flag. Values are object, so each
        /// element is marshaled as a VARIANT and may hold any type the native side accepts. Each
        /// Specify method here takes the same six arrays that its matching Get returns, so a list
        /// read with Get can be passed back unchanged.
        /// </summary>
        void UtilityNetworkTracer_SpecifyTraversabilityBarriers(System.IntPtr traceConfigurationHandle, string[] arrayOfNames, ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, bool[] arrayOfIsTypeSpecificValue, object[] arrayOfValues, bool[] arrayOfIsCombineUsingOr);
        void UtilityNetworkTracer_GetTraversabilityBarriers(System.IntPtr traceConfigurationHandle, out string[] arrayOfNames, out ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, out ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, out bool[] arrayOfIsTypeSpecificValue, out object[] arrayOfValues, out bool[] arrayOfIsCombineUsingOr);
        /// <summary>
        /// Unlike its neighbors, takes a handle to a condition list rather than a configuration.
        /// Such handles are what UtilityNetworkTracer_GetFunctions returns in
        /// networkAttributeConditionHandles, so reading a function's conditions takes these two
        /// calls in order.
        /// </summary>
        void UtilityNetworkTracer_GetConditions(System.IntPtr arrayOfConditionsHandle, out string[] arrayOfNames, out ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, out ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, out bool[] arrayOfIsTypeSpecificValue, out object[] arrayOfValues, out bool[] arrayOfIsCombineUsingOr);
        void UtilityNetworkTracer_SpecifyFilterBarriers(System.IntPtr traceConfigurationHandle, string[] arrayOfNames, ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, bool[] arrayOfIsTypeSpecificValue, object[] arrayOfValues, bool[] arrayOfIsCombineUsingOr);
        void UtilityNetworkTracer_GetFilterBarriers(System.IntPtr traceConfigurationHandle, out string[] arrayOfNames, out ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, out ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, out bool[] arrayOfIsTypeSpecificValue, out object[] arrayOfValues, out bool[] arrayOfIsCombineUsingOr);
        /// <summary>
        /// Sets one function per call, with its type, network attribute, subnet-line attribute and
        /// an optional condition list in the same six-array form as the barrier methods.
        /// </summary>
        void UtilityNetworkTracer_SpecifyFunction(System.IntPtr traceConfigurationHandle, ArcGIS.Core.Data.UtilityNetwork.Trace.TraceFunctionType traceFunctionType, string networkAttributeName, string subnetLineAttributeName, string[] arrayOfNames, ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, bool[] arrayOfIsTypeSpecificValue, object[] arrayOfValues, bool[] arrayOfIsCombineUsingOr);
        /// <summary>
        /// Returns functions as parallel arrays of type, name, condition-list handle and
        /// subnet-line attribute name. Conditions are not expanded inline; each handle must be
        /// passed to UtilityNetworkTracer_GetConditions.
        /// </summary>
        void UtilityNetworkTracer_GetFunctions(System.IntPtr traceConfigurationHandle, out ArcGIS.Core.Data.UtilityNetwork.Trace.TraceFunctionType[] arrayOfFunctionTypes, out string[] arrayOfNames, out System.IntPtr[] networkAttributeConditionHandles, out string[] arrayOfSubnetLineAttributeNames);
        /// <summary>
        /// Function barriers use five arrays with no condition-type array. The trailing bool array
        /// is named useLocalValues rather than combine-using-OR.
        /// </summary>
        void UtilityNetworkTracer_SpecifyTraversabilityFunctionBarriers(System.IntPtr traceConfigurationHandle, ArcGIS.Core.Data.UtilityNetwork.Trace.TraceFunctionType[] arrayOfFunctionTypes, string[] arrayOfNames, ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, object[] arrayOfValues, bool[] arrayOfUseLocalValues);
        void UtilityNetworkTracer_GetTraversabilityFunctionBarriers(System.IntPtr traceConfigurationHandle, out ArcGIS.Core.Data.UtilityNetwork.Trace.TraceFunctionType[] arrayOfFunctionTypes, out string[] arrayOfNames, out ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, out object[] arrayOfValues, out bool[] arrayOfUseLocalValues);
        void UtilityNetworkTracer_SpecifyFilterFunctionBarriers(System.IntPtr traceConfigurationHandle, ArcGIS.Core.Data.UtilityNetwork.Trace.TraceFunctionType[] arrayOfFunctionTypes, string[] arrayOfNames, ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, object[] arrayOfValues, bool[] arrayOfUseLocalValues);
        void UtilityNetworkTracer_GetFilterFunctionBarriers(System.IntPtr traceConfigurationHandle, out ArcGIS.Core.Data.UtilityNetwork.Trace.TraceFunctionType[] arrayOfFunctionTypes, out string[] arrayOfNames, out ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, out object[] arrayOfValues, out bool[] arrayOfUseLocalValues);
        /// <summary>
        /// Takes a cost attribute name and a count, then asset filters given as a category array
        /// and network source, asset group and asset type code arrays.
        /// </summary>
        void UtilityNetworkTracer_SpecifyNearestNeighbor(System.IntPtr traceConfigurationHandle, string costNetworkAttributeName, int nearestCount, string[] arrayOfNearestCategories, int[] arrayOfNearestNetworkSourceIDs, int[] arrayOfNearestAssetGroupCodes, int[] arrayOfNearestAssetTypeCodes);
        void UtilityNetworkTracer_GetNearestNeighbor(System.IntPtr traceConfigurationHandle, out string costNetworkAttributeName, out int nearestCount, out string[] arrayOfNearestCategories, out int[] arrayOfNearestNetworkSourceIDs, out int[] arrayOfNearestAssetGroupCodes, out int[] arrayOfNearestAssetTypeCodes);
        void UtilityNetworkTracer_SpecifyOutputConditions(System.IntPtr traceConfigurationHandle, string[] arrayOfNames, ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, bool[] arrayOfIsTypeSpecificValue, object[] arrayOfValues, bool[] arrayOfIsCombineUsingOr);
        void UtilityNetworkTracer_GetOutputConditions(System.IntPtr traceConfigurationHandle, out string[] arrayOfNames, out ArcGIS.Core.Data.UtilityNetwork.Trace.ConditionType[] arrayOfConditionTypes, out ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, out bool[] arrayOfIsTypeSpecificValue, out object[] arrayOfValues, out bool[] arrayOfIsCombineUsingOr);
        /// <summary>
        /// An output asset type is given by three int arrays of network source IDs, asset group
        /// codes and asset type codes.
        /// </summary>
        void UtilityNetworkTracer_SpecifyOutputAssetTypes(System.IntPtr traceConfigurationHandle, int[] arrayOfNetworkSourceIDs, int[] arrayOfAssetGroupCodes, int[] arrayOfAssetTypeCodes);
        void UtilityNetworkTracer_GetOutputAssetTypes(System.IntPtr traceConfigurationHandle, out int[] arrayOfNetworkSourceIDs, out int[] arrayOfAssetGroupCodes, out int[] arrayOfAssetTypeCodes);
        /// <summary>
        /// The two propagator calls are not mirror images. Specify takes persisted field names,
        /// while UtilityNetworkTracer_GetPropagators has no such array and instead returns
        /// propagated attribute names after the substitution names. A propagator read back
        /// therefore cannot be passed straight into Specify.
        /// </summary>
        void UtilityNetworkTracer_SpecifyPropagators(System.IntPtr traceConfigurationHandle, string[] arrayOfNetworkAttributeNames, string[] arrayOfPersistedFieldNames, ArcGIS.Core.Data.UtilityNetwork.Trace.PropagatorFunction[] arrayOfPropagatorFunctions, ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, object[] arrayOfValues, string[] arrayOfSubstitutionAttributeNames);
        void UtilityNetworkTracer_GetPropagators(System.IntPtr traceConfigurationHandle, out string[] arrayOfNetworkAttributeNames, out ArcGIS.Core.Data.UtilityNetwork.Trace.PropagatorFunction[] arrayOfPropagatorFunctions, out ArcGIS.Core.Data.UtilityNetwork.Trace.Operator[] arrayOfOperators, out object[] arrayOfValues, out string[] arrayOfSubstitutionAttributeNames, out string[] arrayOfPropagatedAttributeNames);
        /// <summary>
        /// Holds every scalar trace setting in one call, so changing any one of them means passing
        /// all of them again. Strings marshal as BSTR and bools as VARIANT_BOOL by default on COM
        /// interfaces.
        /// </summary>
        void UtilityNetworkTracer_SpecifyOthers(System.IntPtr traceConfigurationHandle, bool includeContainers, bool includeContent, bool includeStructures, bool includeBarriersWithResults, ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope traversabilityScope, ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope filterScope, string domainNetworkName, string sourceTierName, string targetTierName, string subnetworkName, string bitsetNetworkAttributeName, string shortestPathNetworkAttributeName, bool validateConsistency, bool includeIsolatedFeatures, bool ignoreBarriersAtStartingPoints, bool allowIndeterminateFlow, bool includeUpToFirstSpatialContainer, bool validateLocatability, bool useDigitizedDirection, int numPaths, int maxHops, bool inferConnectivity, bool synthesizeGeometries, string circuitName);
        /// <summary>
        /// Returns the same settings in the same order as UtilityNetworkTracer_SpecifyOthers,
        /// except that subnetworkName has no out counterpart. Every other out parameter must stay
        /// at the same position as its Specify input.
        /// </summary>
        void UtilityNetworkTracer_GetOthers(System.IntPtr traceConfigurationHandle, out bool includeContainers, out bool includeContent, out bool includeStructures, out bool includeBarriersWithResults, out ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope traversabilityScope, out ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope filterScope, out string domainNetworkName, out string sourceTierName, out string targetTierName, out string bitsetNetworkAttributeName, out string shortestPathNetworkAttributeName, out bool validateConsistency, out bool includeIsolatedFeatures, out bool ignoreBarriersAtStartingPoints, out bool allowIndeterminateFlow, out bool includeUpToFirstSpatialContainer, out bool validateLocatability, out bool useDigitizedDirection, out int numPaths, out int maxHops, out bool inferConnectivity, out bool synthesizeGeometries, out string circuitName);
        void UtilityNetworkTracer_GetGlobalFunctionResults(System.IntPtr utilityNetworkTracerHandle, out object[] arrayOfGlobalFunctionValues);
        /// <summary>
        /// Propagated values are keyed by long element IDs rather than global IDs, with junction
        /// and edge results in separate EID/value array pairs of doubles.
        /// </summary>
        void UtilityNetworkTracer_GetPropagatedValues(System.IntPtr utilityNetworkTracerHandle, string networkAttributeName, ArcGIS.Core.Data.UtilityNetwork.Trace.PropagatorFunction propagatorFunction, out long[] junctionEIDs, out double[] junctionPropagatedValues, out long[] edgeEIDs, out double[] edgePropagatedValues);
        /// <summary>
        /// Takes both the tracer and the utility-network handle, like UtilityNetworkTracer_Trace.
        /// Result types are plain ints, and the include flags control which extra data is gathered.
        /// </summary>
        void UtilityNetworkTracer_SetResultTypes(System.IntPtr utilityNetworkTracerHandle, System.IntPtr utilityNetworkHandle, bool includeDomainDescriptions, bool includeGeometry, bool includeFlowDirections, bool includePropagatedValues, int[] traceResultTypes, string[] networkAttributeNames, string[] resultTypeFields);
        /// <summary>
        /// Expands the six handle arrays attached to one feature element into managed arrays of
        /// names, object values and descriptions for network attributes and for fields.
        /// </summary>
        void UtilityNetworkTracer_GetFeatureNetworkAttributeAndFieldValues(System.IntPtr networkAttributeNamesArray, System.IntPtr networkAttributeValuesArray, System.IntPtr networkAttributeDescriptionsArray, System.IntPtr fieldNamesArray, System.IntPtr fieldValuesArray, System.IntPtr fieldValueDescriptionsArray, out string[] networkAttributeNames, out object[] networkAttributeValues, out string[] networkAttributeDescriptions, out string[] fieldNames, out object[] fieldValues, out string[] fieldValueDescriptions);
        /// <summary>
        /// Each path is described by parallel arrays: path and order IDs, a full start location and
        /// a full stop location in the same form as trace inputs, a connectivity string and a
        /// geometry handle.
        /// </summary>
        void UtilityNetworkTracer_GetPathsResult(System.IntPtr utilityNetworkTracerHandle, out int[] pathIDs, out int[] orderIDs, out int[] startSourceIDs, out string[] startGlobalIDs, out int[] startTerminalIDs, out double[] startPercentAlongs, out short[] startFirstUnits, out short[] startLastUnits, out int[] stopSourceIDs, out string[] stopGlobalIDs, out int[] stopTerminalIDs, out double[] stopPercentAlongs, out short[] stopFirstUnits, out short[] stopLastUnits, out string[] pathConnectivityStrings, out System.IntPtr[] geometryHandles);
        /// <summary>
        /// Returns one handle per circuit, plus path arrays in the same layout as
        /// UtilityNetworkTracer_GetPathsResult and separate geometry handle arrays for paths and
        /// for whole circuits.
        /// </summary>
        void UtilityNetworkTracer_GetCircuitsResult(System.IntPtr utilityNetworkTracerHandle, out System.IntPtr[] circuitHandles, out int[] pathStartSourceIDs, out string[] pathStartGlobalIDs, out int[] pathStartTerminalIDs, out double[] pathStartPercentAlongs, out short[] pathStartFirstUnits, out short[] pathStartLastUnits, out int[] pathStopSourceIDs, out string[] pathStopGlobalIDs, out int[] pathStopTerminalIDs, out double[] pathStopPercentAlongs, out short[] pathStopFirstUnits, out short[] pathStopLastUnits, out string[] pathConnectivityStrings, out System.IntPtr[] pathGeometryHandles, out System.IntPtr[] circuitGeometryHandles);
        /// <summary>
        /// Reads one circuit section from its handle as scalars. Global IDs come back here as Guid
        /// values, unlike the string arrays used by the other tracer calls.
        /// </summary>
        void UtilityNetworkTracer_GetCircuitSectionPath(System.IntPtr circuitSectionHandle, out int circuitSectionID, out int startSourceID, out System.Guid startGlobalID, out int startTerminalID, out double startPercentAlong, out short startFirstUnit, out short startLastUnit, out int stopSourceID, out System.Guid stopGlobalID, out int stopTerminalID, out double stopPercentAlong, out short stopFirstUnit, out short stopLastUnit, out string pathConnectivitiesString, out System.IntPtr geometryHandle);
    }

    /// <summary>
    /// Every member takes a version handle, such as one returned by IVersionManagerIOP or by
    /// Version_GetParent and Version_GetChildren. Slot order follows declaration order, as for the
    /// tracer interface.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.Guid("0917549A-D176-4AB9-9DA9-93B5D37F7746"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IVersionIOP
    {
        string Version_GetName(System.IntPtr versionHandle);
        ArcGIS.Core.Data.VersionAccessType Version_GetAccessType(System.IntPtr versionHandle);
        bool Version_IsOwner(System.IntPtr versionHandle);
        string Version_GetDescription(System.IntPtr versionHandle);
        /// <summary>
        /// Returned as object so the native side can hand back a VARIANT. Under default marshaling
        /// a date VARIANT arrives as DateTime and an empty one as null, so callers must handle
        /// both.
        /// </summary>
        object Version_GetCreatedDate(System.IntPtr versionHandle);
        object Version_GetModifiedDate(System.IntPtr versionHandle);
        void Version_Refresh(System.IntPtr versionHandle);
        System.IntPtr Version_GetParent(System.IntPtr versionHandle);
        /// <summary>
        /// Returns one handle per child version; an array of length zero is distinct from a null
        /// array.
        /// </summary>
        System.IntPtr[] Version_GetChildren(System.IntPtr versionHandle);
        /// <summary>
        /// Conflicting field values are flattened into three single object arrays for ancestor,
        /// child and parent versions rather than nested per row. The rowIndexMarkers, fieldNames
        /// and fieldTypes arrays are returned alongside them.
        /// </summary>
        void Version_GetConflicts(System.IntPtr versionHandle, out string[] datasetNames, out long[] oids, out string[] globalIDs, out int[] conflictTypes, out int[] conflictCategories, out int[] rowIndexMarkers, out string[] fieldNames, out int[] fieldTypes, out object[] flattenedAncestorVersionValues, out object[] flattenedChildVersionValues, out object[] flattenedParentVersionValues);
        void Version_Delete(System.IntPtr versionHandle);
        void Version_Alter(System.IntPtr versionHandle, string newName, string newDescription, ArcGIS.Core.Data.VersionAccessType newAccessType);
        void Version_ChangeOwner(System.IntPtr versionHandle, string newOwnerName);
        /// <summary>
        /// Reconcile can also post when withPost is set, and the partial-post selection handles are
        /// passed either way. Conflicts are reported through hasConflicts rather than as a failure.
        /// </summary>
        void Version_Reconcile(System.IntPtr versionHandle, string targetVersionName, bool abortIfConflicts, bool childWins, bool columnLevel, bool asynchronous, bool withPost, System.IntPtr[] partialPostSelectionHandles, out bool hasConflicts);
        void Version_Post(System.IntPtr versionHandle, string targetVersionName, System.IntPtr[] partialPostSelectionHandles, bool asynchronous);
        /// <summary>
        /// Differs from Version_Reconcile in having no withPost flag and in adding
        /// partialPostColumnLevel after the selection handles.
        /// </summary>
        void Version_ReconcileAndPartialPost(System.IntPtr versionHandle, string targetVersionName, bool abortIfConflicts, bool childWins, bool columnLevel, bool asynchronous, System.IntPtr[] partialPostSelectionHandles, bool partialPostColumnLevel, out bool hasConflicts);
        bool Version_HasConflicts(System.IntPtr versionHandle);
        /// <summary>
        /// Container global IDs come back as strings, but Version_GetContentConflicts takes a Guid.
        /// Each string must be parsed, for example with Guid.Parse, before it can be passed on.
        /// </summary>
        string[] Version_GetContainerConflictGlobalIDs(System.IntPtr versionHandle);
        void Version_GetContentConflicts(System.IntPtr versionHandle, System.Guid containerGlobalID, out string[] datasetNames, out long[] oids, out string[] globalIDStrings, out int[] conflictTypes, out int[] conflictCategories, out int[] rowIndexMarkers, out string[] fieldNames, out int[] fieldTypes, out object[] flattenedAncestorValues, out object[] flattenedChildValues, out object[] flattenedParentValues);
        System.Guid Version_GetVersionGuid(System.IntPtr versionHandle);
    }
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.Guid("F4FA01B5-FE5F-4213-91BE-1FD5FE5B64B2"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IVersionManagerIOP
    {
        /// <summary>
        /// Every member takes the versioned-workspace handle. Handle-returning members yield
        /// version handles for the IVersionIOP calls.
        /// </summary>
        ArcGIS.Core.Data.VersionBaseType VersionManager_GetVersionBaseType(System.IntPtr versionedWorkspaceHandle);
        string[] VersionManager_GetVersionNames(System.IntPtr versionedWorkspaceHandle);
        /// <summary>
        /// Returns five parallel arrays describing every version without handing out a handle for
        /// each one; dates are VARIANT-backed objects as in Version_GetCreatedDate.
        /// </summary>
        void VersionManager_GetVersionDefinitions(System.IntPtr versionedWorkspaceHandle, out string[] names, out string[] descriptions, out ArcGIS.Core.Data.VersionAccessType[] accessTypes, out object[] createdDates, out object[] modifiedDates);
        System.IntPtr VersionManager_GetDefaultVersion(System.IntPtr versionedWorkspaceHandle);
        System.IntPtr VersionManager_GetCurrentVersion(System.IntPtr versionedWorkspaceHandle);
        System.IntPtr[] VersionManager_GetVersions(System.IntPtr versionedWorkspaceHandle);
        System.IntPtr VersionManager_GetVersion(System.IntPtr versionedWorkspaceHandle, string name);
        /// <summary>
        /// Returns the handle and also reports the marker name and time stamp through out
        /// parameters, so no second call is needed to read them.
        /// </summary>
        System.IntPtr VersionManager_GetCurrentHistoricalVersion(System.IntPtr versionedWorkspaceHandle, out string historicalVersionName, out object timeStamp);
        System.IntPtr[] VersionManager_GetHistoricalVersions(System.IntPtr versionedWorkspaceHandle, out string[] arrayOfHistoricalVersionName, out object[] arrayOfTimeStamp);
        System.IntPtr VersionManager_GetHistoricalVersionByMarkerName(System.IntPtr versionedWorkspaceHandle, string historicalVersionName, out object timeStamp);
        /// <summary>
        /// The time stamp is an object, so a DateTime or any other value the native side accepts is
        /// marshaled as a VARIANT.
        /// </summary>
        System.IntPtr VersionManager_GetHistoricalVersionByTimeStamp(System.IntPtr versionedWorkspaceHandle, object timeStamp);
        /// <summary>
        /// Named for a UTC time stamp in fractional seconds, as opposed to the object time stamp
        /// taken by VersionManager_GetHistoricalVersionByTimeStamp.
        /// </summary>
        System.IntPtr VersionManager_GetHistoricalVersionByFractionalTimeStamp(System.IntPtr versionedWorkspaceHandle, object utcTimeStampInFractionalSecond);
        /// <summary>
        /// The new version's parent is given by handle, so the parent version must be fetched
        /// first, for example with VersionManager_GetDefaultVersion.
        /// </summary>
        System.IntPtr VersionManager_CreateVersion(System.IntPtr versionedWorkspaceHandle, string name, string description, ArcGIS.Core.Data.VersionAccessType accessType, System.IntPtr parentVersionHandle);
        System.IntPtr VersionManager_CreateHistoricalVersion(System.IntPtr versionedWorkspaceHandle, string name, object timeStamp);
    }
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.Guid("A6470C8E-FD96-47A4-9078-D03EC6EF484B"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IVersionTranslatorIOP
    {
        /// <summary>
        /// Both translators take the source version as a string together with the document text,
        /// and return the translated text as a new string.
        /// </summary>
        string TranslateXML(string sourceVersion, string inXml);
        string TranslateJSON(string sourceVersion, string inJson);
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum SpatialReferenceIDs
    {
        /// <summary>
        /// These values are the well-known WKIDs, so casting a member to int yields the code a
        /// spatial reference expects: (int)WebMercator is 3857.
        /// </summary>
        WebMercator = 3857,
        WGS84 = 4326,
    }

    /// <summary>
    /// Holds only blittable int and double fields, and C# structs default to sequential layout. The
    /// declared field order is therefore the byte order seen by native code: four ints occupy the
    /// first 16 bytes, and the doubles start at offset 16. Reordering or inserting a field changes
    /// every later offset. The two trailing flags are ints, not bool, so they keep a fixed
    /// four-byte size.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct SpatialReferenceTiny
    {
        public int _wkid;
        public int _vWkid;
        public int _xyUnitID;
        public int _zUnitID;
        public double _xyTolerance;
        public double _zTolerance;
        public double _mTolerance;
        public double _xyScale;
        public double _zScale;
        public double _mScale;
        public double _falseX;
        public double _falseY;
        public double _falseZ;
        public double _falseM;
        public double _leftLongitude;
        public int _isHighPrecision;
        public int _isNotNull;
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal enum IdentifierInfoType
    {
        UNKNOWN,
        Native,
        Uniform,
    }

    /// <summary>
    /// Sequential layout fixes the field order for marshaling, and each string field is passed as a
    /// BSTR. Moving, adding or removing a field shifts every later field's position on the native
    /// side.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct KnowledgeGraphGlobalnfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string GlobalIDName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string OIDName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string LocalOIDName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string IDName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string OriginIDName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DestinationIDName;

        /// <summary>
        /// With no MarshalAs, a bool field in a marshaled struct is a four-byte Win32 BOOL, and any
        /// non-zero value reads as true. SupportsDocuments and SupportsSearch below marshal the
        /// same way.
        /// </summary>
        public bool SupportsProvenance;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenanceTableName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenanceTypeNameFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenanceInstanceIDFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenancePropertyNameFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenanceSourceTypeFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenanceSourceNameFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenanceSourceFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string ProvenanceCommentFieldName;

        public bool SupportsDocuments;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentTableName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string HasDocumentTableName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentNameFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentTextFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentUrlFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentContentTypeFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentTitleFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentFileExtensionFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentKeywordsFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentMetadataFieldName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] public string DocumentShapeFieldName;

        public bool SupportsSearch;
    }
}

namespace ArcGIS.Core.Internal.Arcade
{
    /// <summary>
    /// Exposes an object's values to Arcade as a dictionary keyed by property name. The getter
    /// returns whatever Dictionary instance the implementer provides.
    /// </summary>
    public interface IArcadeEvaluatorObject
    {
        System.Collections.Generic.Dictionary<string, object> ArcadeProperties
        {
            get;
        }
    }
}

namespace ArcGIS.Core.Internal.CIM
{
    public enum LayerEffectsMode
    {
        Layer,
        Feature,
    }

    /// <summary>
    /// BinaryReader and BinaryWriter write no field tags or lengths beyond what each call emits.
    /// Deserialize must therefore read exactly the values Serialize wrote, in the same order and
    /// with the same types. A mismatch either misreads later values or throws at end of stream.
    /// </summary>
    public interface IBinarySerializable
    {
        void Deserialize(System.IO.BinaryReader reader);
        void Serialize(System.IO.BinaryWriter writer);
    }

    /// <summary>
    /// Values are implicit, so Volume is 0 and OnSurface is 1; inserting a member before OnSurface
    /// changes its stored number.
    /// </summary>
    public enum PlumeSimulationMode
    {
        Volume,
        OnSurface,
    }

    /// <summary>
    /// The first three members take 0, 1 and 2, and every alias below shares one of those values,
    /// so comparisons by value work whichever name was used. Enum.ToString on a shared value may
    /// return any of its names, so code should not compare the resulting strings. Enum.Parse of
    /// "Any" or "Undefined" gives the same value as NoneAsError.
    /// </summary>
    public enum ReviewerMonotonicityDirection
    {
        NoneAsError,
        DecreasingValueAsError,
        IncreasingValueAsError,
        // The names the reviewer's rule view models use: no direction reported (any), or the one reported.
        Undefined = NoneAsError,
        Any = NoneAsError,
        Decreasing = DecreasingValueAsError,
        Increasing = IncreasingValueAsError,
    }

    public enum ReviewerMonotonicityEvaluationType
    {
        EvaluateNone,
        EvaluateZ,
        EvaluateM,
        /// <summary>
        /// Z and M are short aliases with the values of EvaluateZ (1) and EvaluateM (2). Like the
        /// aliases below them, they make ToString ambiguous for those values.
        /// </summary>
        Z = EvaluateZ,
        M = EvaluateM,
        // The names the reviewer's check view models use.
        Undefined = EvaluateNone,
        Invalid = EvaluateNone,
        FromZ = EvaluateZ,
        FromM = EvaluateM,
    }
}

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// XmlSerializer writes an enum by member name, not by number. Renaming a member changes the
    /// serialized text and breaks reading existing documents, while the explicit numbers only
    /// matter for casts to and from int.
    /// </summary>
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0"), System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum esriFeatureBinType : int {
        esriFeatureBinTypeUnknown = 0,
        esriFeatureBinTypeGeohash = 1,
        esriFeatureBinTypeGeohexFlat = 2,
        esriFeatureBinTypeGeosquare = 3,
        esriFeatureBinTypeGeohexPointy = 4,
        esriFeatureBinTypeTriangleFlat = 5,
        esriFeatureBinTypeTrianglePointy = 6,
    }

    /// <summary>
    /// Serialized by member name like the other schema enums here, so the names must stay exactly
    /// as they are.
    /// </summary>
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0"), System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum zalviVoExpandType : int {
        zalviVoExpandNone = 0,
        zalviVoExpandChildren = 1,
        zalviVoExpandDescendants = 2,
    }
}

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// Enum members are scoped to their own type, so normal here and normal in esriFontWeight are
    /// separate values and do not clash.
    /// </summary>
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0"), System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum esriFontStyle : int {
        normal = 0,
        italic = 1,
        oblique = 2,
    }

    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0"), System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum esriFontWeight : int {
        normal = 0,
        bold = 1,
        bolder = 2,
        lighter = 3,
    }

    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0"), System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public enum esriFontDecoration : int {
        none = 0,
        underline = 1,
        /// <summary>
        /// A hyphen cannot appear in a C# identifier, so XmlEnum maps the member linethrough to the
        /// text line-through when serializing and back when reading.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("line-through")]
        linethrough = 2,
    }
}
