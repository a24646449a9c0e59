/*
 * Declares two COM interfaces through which managed code calls into the native knowledge graph
 * layer. IKnowledgeGraphService carries the requests: opening and creating investigations, reading
 * data models and capabilities, storing load, query, find-path, DMV and type configs, and running
 * display expressions and centrality. IKnowledgeGraphSync declares calls named for investigation
 * opening and renaming, data model updates, load progress and edit completion. Most members take a
 * repository or project id plus an investigation URI or a data connection XML string that
 * identifies the target.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using esriDataSourcesGDB;
using mitaDor;
using quaraRel;
using ArcGIS.Core.Data.Knowledge.Analytics;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// ComImport with InterfaceIsIUnknown binds each member to a vtable slot by its order in this
    /// declaration, so inserting, removing or reordering a member shifts every later slot and sends
    /// calls to the wrong native method; the Guid is the interface id used to query the native
    /// object.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("7C90316C-7211-4B69-991C-BF3D202898D3")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IKnowledgeGraphService
    {
        /// <summary>
        /// Because PreserveSig is not set, each member maps to an HRESULT-returning native method:
        /// a failing HRESULT surfaces as a managed exception, and the declared return value is the
        /// native out-value.
        /// </summary>
        void OpenInvestigation(int projectID, string name);
        string CreateInvestigation(int projectID, string name, string url, string invName, bool autoOpenView);
        /// <summary>
        /// MarshalAs I1 marshals the bool as a single byte rather than the default interop boolean
        /// size, so the native return must also be one byte; the same attribute recurs on the bool
        /// returns below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool SetDataConnection(int repoID, string investigationURI, string dataConnectionXml);
        [return: MarshalAs(UnmanagedType.I1)]
        bool SetInvestigationName(int repoID, string investigationURI, string name);
        IDEGraphDataModel GetDataModel(string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryKnowledgeGraphDataConnection(string serviceURI);
        [return: MarshalAs(UnmanagedType.I1)]
        bool MapContainsKnowledgeLayer(int projectID, string mapURI);
        /// <summary>
        /// All three arrays are passed by ref, so the native side can hand back arrays of its own;
        /// read the variables after the call, not the arrays passed in.
        /// </summary>
        void AllKnowledgeLayerNamesDCsURIsInMap(int projectID, string mapURI, ref string[] kgLayerNames,
            ref string[] kgLayerDCs, ref string[] kgLayerURIs);
        string GetDataConnection(int projectID, string cimPath);
        [return: MarshalAs(UnmanagedType.I1)]
        bool CanAccessWorkspace(string dataConnectionXML);
        void GetAllNamesOIDsFromKGLayer(int repoID, string kgLayerURI, string dataconnectionXML, bool selectedOIDsOnly, ref string[] entityTypeNames,
        ref string[] relationshipTypeNames, ref long[] encodedOIDs_ent, ref long[] encodedOIDs_rel);
        IKnowledgeGraphIdSetInterop GetLayerIDSetFromKGLayer(int repoID, string mapUri, string kgLayerUri);
        /// <summary>
        /// The parameter struct is passed by ref, so the native side reads it and can write fields
        /// back; dataSetName and serviceURL come back the same way.
        /// </summary>
        void CreateKGService(int repoID, ref CreateKGServiceParams serviceParams, ref string dataSetName, ref string serviceURL);
        void CreateServiceAndInvestigation(int repoID, ref CreateServiceInvestigationParams wizardData);
        void GetTableDefinitionFromPath(string catalogPath, out string DETableXML);
        string GetKnowledgeGraphDataConnectionFromWorkspaceConnection(string wrkspConnXML);
        string GetWorkspaceConnectionFromURIorPath(string uri_or_path);
        /// <summary>
        /// Returns the geometry type from mitaDor, not the CIM enum of the same name used in
        /// GetSupportedGeometryTypesAndCapabilities.
        /// </summary>
        mitaDor.mitaDorType GetGeometryInfoFromGraphProperty(ref IGraphProperty graphProperty);
        void UpdateLayerIdSets(int repoID, IKnowledgeGraphIdSetInterop additions, IKnowledgeGraphIdSetInterop subtractions);
        string[] GetAllLoadDataConfigNames(int repoID, string investigationURI);
        string GetLoadDataConfigXML(int repoID, string investigationURI, string loadDataConfigName);
        [return: MarshalAs(UnmanagedType.I1)]
        bool AddLoadDataConfig(int repoID, string investigationURI, string loadDataConfigXML);
        [return: MarshalAs(UnmanagedType.I1)]
        bool UpdateLoadDataConfig(int repoID, string investigationURI, string loadDataConfigXML);
        [return: MarshalAs(UnmanagedType.I1)]
        bool RemoveLoadDataConfig(int repoID, string investigationURI, string loadDataConfigName);
        [return: MarshalAs(UnmanagedType.I1)]
        bool AddQueryDefinition(int repoID, string investigationURI, string queryDefinitionXML);
        string[] GetAllQueryDefinitionNames(int repoID, string investigationURI);
        [return: MarshalAs(UnmanagedType.I1)]
        bool RemoveQueryDefinition(int repoID, string investigationURI, string queryDefinitionName);
        string GetQueryDefinitionXML(int repoID, string investigationURI, string queryDefinitionName);
        /// <summary>
        /// Takes the names wanted, while GetAllQueryDefinitionXMLs, declared next, takes no name
        /// list.
        /// </summary>
        string[] GetQueryDefinitionXMLs(int repoID, string investigationURI, string[] queryDefinitionNames);
        string[] GetAllQueryDefinitionXMLs(int repoID, string investigationURI);
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsSqlKeywordForInvestigationWorkspace(int repoID, string investigationURI, string name);
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsSqlKeyword(string name);
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsServiceNameUnique(string url, string name);
        [return: MarshalAs(UnmanagedType.I1)]
        bool ForceDataModelRefresh(int repoID, string dataConnectionXML);
        string DownloadFile(string extension, string url);
        string GetFilename(string uri);
        [return: MarshalAs(UnmanagedType.I1)]
        bool SupportsSearch(string dataConnectionXML);
        uint GetSupportedSearchTargets(string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetSupportsProvenance(string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetSupportsEditorTracking(string dataConnectionXML);
        /// <summary>
        /// The full ArcGIS.Core.CIM qualification is needed because both that namespace and mitaDor
        /// are imported and each declares a type of this name, so the bare name would be ambiguous.
        /// </summary>
        void GetSupportedGeometryTypesAndCapabilities(string dataConnectionXML,
            ref ArcGIS.Core.CIM.mitaDorType[] geomTypes, ref bool supportsZ, ref bool supportsM);
        void GetSupportedIndexInfo(string dataConnectionXML, ref SupportedIndexInfo supportedIndexInfo);
        esriGraphStoredProcedure[] SupportedStoredProcedures(string dataConnectionXML);
        ISyncDataModelResults SyncDataModel(int repoID, string dataConnectionXML);
        /// <summary>
        /// SyncDataModel returns its results from one call; the _Async members split the same work
        /// into a capability check, a start call returning a status key, GetAsyncStatus called with
        /// that key, and a result call that takes a separate IAsyncResultKey.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool SupportsSyncDataModel_Async(string dataConnectionXML);
        IAsyncStatusKey SyncDataModel_AsyncStart(int repoID, string dataConnectionXML);
        ISyncDataModelResults SyncDataModel_AsyncResult(int repoID, string dataConnectionXML, IAsyncResultKey resultKey);
        IAsyncStatus GetAsyncStatus(int repoID, string dataConnectionXML, IAsyncStatusKey statusKey);
        [return: MarshalAs(UnmanagedType.I1)]
        bool CurrentPortalSupportsCustomDocumentGeometryName();
        void RefreshAll(int repoID, string dataConnectionXML);
        /// <summary>
        /// oids goes in as an array while hasSelfRelationship and relationshipEndsGIDs are ref
        /// outputs; GetLCMergeInfo adds a link chart URI and also returns a type name, its oids and
        /// an entity-type flag.
        /// </summary>
        void GetMergeRelationshipInfo(string dataConnectionXML, string typeName, long[] oids,
            ref bool hasSelfRelationship, ref string[] relationshipEndsGIDs);
        void GetLCMergeInfo(string dataConnectionXML, string typeName, long[] oids, string linkChartURI,
            ref string kgTypeName, ref long[] kgOIDs, ref bool isEntityType, ref bool hasSelfRelationship, ref string[] relationshipEndsGIDs);
        [return: MarshalAs(UnmanagedType.I1)]
        bool DeleteWorkspaceCache(string dataConnectionXML);
        string GetPortalURL(string dataConnectionXML);
        string EscapeStringForOpenCypher(string raw);
        /// <summary>
        /// scm chooses, through the SelectionCombinationMethod enum, how the given type names and
        /// encoded oids combine with the layer's existing selection.
        /// </summary>
        void SelectTypeEncodedOIDsInKGLayerInMap(int repoID, string layerURI, string[] typeNames,
            long[] encodedOIDs, SelectionCombinationMethod scm);
        [return: MarshalAs(UnmanagedType.I1)]
        bool UserCanEdit(string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.I1)]
        bool ServerVersionSupported(string dataConnectionXML);
        void UpdateLinkChartKGLSublayers(int repoID, string linkChartURI);
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsExternalDataSore(string portalUrl, string userName, string itemID);
        string[] GetIDFieldNames(string dataConnectionXML);
        /// <summary>
        /// Gets the type names (index 0) relevant to this KG Layer and their correspding layer uris (index 1)
        /// </summary>
        void GetLCLayerURIsAndTypeNames(int repoID, string kgLayerURI, out string[] typeNames, out string[] layerURIs);

        /// <summary>
        /// The FilteredFindPaths, DMV and TypeInfo groups follow the LoadData and QueryDefinition
        /// shape: list names, fetch serialized configs, then add, update or remove, with each
        /// change returning a one-byte success flag; DMV configs travel as JSON, the rest as XML.
        /// </summary>
        string[] GetAllFilteredFindPathsConfigNames(int repoID, string investigationURI);

        string GetFilteredFindPathsConfigXML(int repoID, string investigationURI, string filteredFindPathsConfigName);

        string[] GetFilteredFindPathsConfigXMLs(int repoID, string investigationURI,
            string[] filteredFindPathsConfigNames);

        string[] GetAllFilteredFindPathsConfigXMLs(int repoID, string investigationURI);

        [return: MarshalAs(UnmanagedType.I1)]
        bool AddFilteredFindPathsConfig(int repoID, string investigationURI, string filteredFindPathsConfigXML);

        [return: MarshalAs(UnmanagedType.I1)]
        bool UpdateFilteredFindPathsConfig(int repoID, string investigationURI, string filteredFindPathsConfigXML);

        [return: MarshalAs(UnmanagedType.I1)]
        bool RemoveFilteredFindPathsConfig(int repoID, string investigationURI, string filteredFindPathsConfigName);

        string[] GetAllDMVConfigNames(int repoID, string investigationURI);

        string GetDMVConfigJSON(int repoID, string investigationURI, string dmvConfigName);

        [return: MarshalAs(UnmanagedType.I1)]
        bool AddDMVConfig(int repoID, string investigationURI, string dmvConfigJSON);

        [return: MarshalAs(UnmanagedType.I1)]
        bool UpdateDMVConfig(int repoID, string investigationURI, string dmvConfigJSON);

        [return: MarshalAs(UnmanagedType.I1)]
        bool RemoveDMVConfig(int repoID, string investigationURI, string dmvConfigName);

        void CIMXmlToJson(string cimAsXml, bool formatted, out string cimAsJson);

        string GetServiceNameFromDataConnection(string dataConnectionXML);

        string GetTypeInfoXML(int repoID, string investigationURI, string typeName);

        [return: MarshalAs(UnmanagedType.I1)]
        bool AddTypeInfo(int repoID, string investigationURI, string typeInfoXML);

        [return: MarshalAs(UnmanagedType.I1)]
        bool UpdateTypeInfo(int repoID, string investigationURI, string typeInfoXML);

        /// <summary>
        /// Takes an array of type names, while every other removal in this interface takes a single
        /// name.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool DeleteTypeInfo(int repoID, string investigationURI, string[] typeNames);

        void SaveDefaultLayerProps(int repoID, string mapURI, string[] mapMemberURIs);

        void SaveDefaultInvestigationProps(int iD, string investigationCimPath, string[] typeNames);

        /// <summary>
        /// Client data is addressed by string keys: GetAllClientDataKeys lists them, and the delete
        /// and fetch calls each take an array of keys.
        /// </summary>
        string[] GetAllClientDataKeys(string dataConnectionXML);

        void DeleteClientData(string dataConnectionXML, string[] keys);

        IClientDataFetchResults GetClientData(string dataConnectionXML, string[] keys);

        string[] GetAllTypeInfoNames(int repoID, string investigationURI);

        /// <summary>
        /// ExecuteDisplayExpression and DeleteDisplayExpressionEngine take the same long cookie
        /// this call takes and returns, so a caller keeps that value to address the engine later.
        /// </summary>
        long CreateOrUpdateDisplayExpressionEngine(long cookieID, string expressionStr, string dataConnectionXML,
            string typeName);

        string ExecuteDisplayExpression(long cookieID, IGraphNamedObjectValue graphNamedObjectValue);

        void DeleteDisplayExpressionEngine(long cookieID);

        string GetInvestigationName(int repoID, string investigationURI);

        bool FileKnowledgeGraphIsLicensed();

        bool CreateNewFileKnowledgeGraph(string folderPath, string fileName, string jsonProperties);

        void CloseAllFKGConnections();

        /// <summary>
        /// Returns nothing directly: the filter syntax error text, the subgraph entities and the
        /// entity scores all come back through out parameters, while the measures requested go in
        /// as a CentralityMeasure array.
        /// </summary>
        void ComputeCentrality(string serviceUrl, ICIMPayload centralityConfig, ICIMPayload subGraph,
            CentralityMeasure[] centralityMeasures,
            out string propertyFilterSyntaxError, out GraphElementsWithExternalIndex subGraphEntities,
            out double[] entityScores);

        /// <summary>
        /// A property of the service at the URI, by name (e.g. "ServiceOwner").
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPropertyValue(int repoID, string serviceURI, string propertyName);
    }

    /// <summary>
    /// Uses the same COM attributes as IKnowledgeGraphService, so the same rule holds: member order
    /// here must match the native vtable slot order.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("5F625BF3-2E38-41BE-81BC-0A31DA63A127")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IKnowledgeGraphSync
    {
        void OnInvestigationOpening(int projectID, string investigationPath, bool isNew);
        void OnDataModelUpdating(string workspaceConnectionString);
        /// <summary>
        /// Progress arrives as rowsProcessed out of totalRows, both long, for the load identified
        /// by the investigation URI and the uint ID, with a string of errors since the previous
        /// call.
        /// </summary>
        void OnLoadTableUpdate(string investigationURI, uint ID, long rowsProcessed, long totalRows, string errorsSinceLastCall);
        void OnInvestigationRenamed(int projectID, string investigationXml, string newName);
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnLoadTableConfirmNamesAndContinue(string investigationURI, uint ID, object[] columns, string[] values,
            string[] names);
        int GetCurrentOpenProjectID();
        bool SetAddingMapMemberViaOperationOnMap(string mapURI, bool addingMapMemberViaOperation);
        void OnBeginConsolidateDataEditingEvents();
        void OnEndConsolidateDataEditingEvents();
        void OnDataEditsCompleted(string workspaceConnectionXML, IKnowledgeGraphEdits KGEdits);
    }

}
