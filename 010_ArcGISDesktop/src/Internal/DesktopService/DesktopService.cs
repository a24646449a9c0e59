/*
 * Declares two COM interfaces that managed code uses to call a native desktop item service. The
 * first covers item info, metadata, thumbnails, catalog crawling, portal item types, dataset
 * properties, replicas and CAD/BIM file data. The second registers and looks up item type
 * extensions. Neither holds any logic: each call goes through the native object's vtable, and most
 * data travels in an ItemInfoValue passed by reference or in an INativePropertySet. Declaring them
 * as ComImport with PreserveSig left at its default means a failing HRESULT surfaces as a
 * COMException, and a C# return value maps to the native method's trailing retval parameter.
 */
namespace ArcGIS.Desktop.Internal.DesktopService {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;
    using System.ComponentModel;
    using ESRI.ArcGIS.ItemIndex;
    
    
    /// <summary>
    /// The Guid is the interface IID: casting a native object to this interface triggers
    /// QueryInterface for exactly this value, so it must match the native definition or the cast
    /// fails. InterfaceIsIUnknown makes calls bind by vtable slot, counted in declaration order
    /// after the three IUnknown slots, so inserting, removing or reordering a member shifts every
    /// later call onto the wrong native function.
    /// </summary>
    [Guid("4101B320-C35E-4FA7-81CC-28EF06B9C80B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport()]
    public interface IItemInfoService {
        
        /// <summary>
        /// Has no return value; the native side writes its result into the caller's itemInfoValue,
        /// and string arguments cross as BSTRs, the default for COM interop.
        /// </summary>
        void GetItemInfo(int projectID, string uri, string typeID, string indexFolder, ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Same shape as GetItemInfo with indexFolder replaced by a flag; a bool parameter on a COM
        /// interface marshals as VARIANT_BOOL by default.
        /// </summary>
        void GetItemInfo2(int projectID, string uri, string typeID, bool bCheckDatasetType, ref ItemInfoValue itemInfoValue);
        
        void GetItemInfoForSharing(int projectID, string uri, string typeID, string indexFolder, ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Write-side counterpart of GetItemInfo with an identical parameter list; itemInfoValue is
        /// still passed by ref, so the callee can also change it.
        /// </summary>
        void PutItemInfo(int projectID, string uri, string typeID, string indexFolder, ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Together with DeserializeItemInfo this forms a string round trip: the serialized text
        /// returned here is the kind of input DeserializeItemInfo takes as itemInfoXml.
        /// </summary>
        string SerializeItemInfo(ref ItemInfoValue iiv);
        
        /// <summary>
        /// Fills iiv from the XML text; nothing is returned, so a parse failure can only show up as
        /// an exception.
        /// </summary>
        void DeserializeItemInfo(string itemInfoXml, ref ItemInfoValue iiv);
        
        void UpdateTypeInfo(ref ItemInfoValue iiv);
        
        /// <summary>
        /// bSync is passed through untouched; how it changes the update is decided natively.
        /// </summary>
        void UpdateItemInfoByMetadata(ref ItemInfoValue iiv, string mdXML, bool bSync);
        
        void ItemInfoToMetadata(ref ItemInfoValue iiv, ref MetadataInfo md);
        
        string TransformMetadata(string inputXML);
        
        /// <summary>
        /// Two ways of naming an item recur through this interface: a catalogPath plus typeID pair,
        /// or an ItemInfoValue. The numbered variants GetMetadata2, PutMetadata2 and Synchronize2
        /// take the ItemInfoValue in place of the pair.
        /// </summary>
        MetadataInfo GetMetadata(int projectID, string catalogPath, string typeID);
        
        MetadataInfo GetMetadata2(int projectID, ref ItemInfoValue iiv);
        
        void PutMetadata(int projectID, string catalogPath, string typeID, string indexFolder, string mdXML);
        
        void PutMetadata2(int projectID, ref ItemInfoValue iiv, string indexFolder, ref MetadataInfo md);
        
        /// <summary>
        /// syncAction and internval are plain 32-bit integers with no enum type here, so valid
        /// values are fixed by the native side; the result comes back as a string.
        /// </summary>
        string Synchronize(int projectID, string catalogPath, string typeID, int syncAction, int internval);
        
        string Synchronize2(int projectID, ref ItemInfoValue iiv, int syncAction, int internval);
        
        /// <summary>
        /// VariantBool tells the marshaler the native retval is a VARIANT_BOOL, 0 for false and -1
        /// for true, which it converts to bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetUseSourceMetadata(int projectID, string layerUri);
        
        /// <summary>
        /// Setter paired with GetUseSourceMetadata, though this one names its string uri rather
        /// than layerUri.
        /// </summary>
        void PutUseSourceMetadata(int projectID, string uri, bool vbUseSourceMetadata);
        
        string GetMapMemberMetadata(int projectID, string mmUri, bool SourceMD);
        
        string UpdateMapMemberItemInfo(int projectID, ref ItemInfoValue iiv);
        
        void ImportLayerSourceMetadata(int projectID, string layerUri, ref ItemInfoValue sourceIIV);
        
        /// <summary>
        /// The source is a single string that can be a catalog path or a metadata URI; the
        /// ArcGIS.Desktop.Core option enums cross as their underlying integers.
        /// </summary>
        void ImportMetadata(
                    int projectID, 
                    ref ItemInfoValue iiv, 
                    string catalogPathOrMDUri, 
                    ArcGIS.Desktop.Core.MDImportExportOption importType, 
                    string styleSheetPath);
        
        /// <summary>
        /// Variant of ImportMetadata that takes the source as a second ItemInfoValue, srcIIV,
        /// instead of a path string; both values are passed by ref.
        /// </summary>
        void ImportMetadata2(
                    int projectID, 
                    ref ItemInfoValue desIIV, 
                    ref ItemInfoValue srcIIV, 
                    ArcGIS.Desktop.Core.MDImportExportOption importType, 
                    string styleSheetPath);
        
        /// <summary>
        /// Writes to outputFilePath on the native side; exportType and removalOption are separate
        /// enums, so they are chosen independently.
        /// </summary>
        void ExportMetadata(
                    int projectID, 
                    ref ItemInfoValue iiv, 
                    string outputFilePath, 
                    ArcGIS.Desktop.Core.MDImportExportOption exportType, 
                    ArcGIS.Desktop.Core.MDExportRemovalOption removalOption, 
                    string styleSheetPath);
        
        void SaveMetadataAsXML(
                    int projectID, 
                    ref ItemInfoValue iiv, 
                    string outputFilePath, 
                    ArcGIS.Desktop.Core.MDSaveAsXMLOption outputType);
        
        /// <summary>
        /// Unlike SaveMetadataAsXML, the output form comes from the XSLT file at customXSLTFilePath
        /// instead of an option enum.
        /// </summary>
        void SaveMetadataAsUsingCustomXSLT(
                    int projectID, 
                    ref ItemInfoValue iiv, 
                    string customXSLTFilePath, 
                    string outputFilePath);
        
        void UpgradeMetadata(int projectID, ref ItemInfoValue iiv, ArcGIS.Desktop.Core.MDUpgradeOption upgradeOption);
        
        void DeleteMetadataContent(
                    int projectID, 
                    ref ItemInfoValue iiv, 
                    ArcGIS.Desktop.Core.MDDeleteContentOption deleteOption);
        
        /// <summary>
        /// One of three sanitize entry points: this one takes and returns a plain string,
        /// SanitizeItemInfoValue rewrites an ItemInfoValue in place, and SanitizeMetadataXML
        /// returns a new XML string.
        /// </summary>
        string SanitizeMetadataString(string input);
        
        void SanitizeItemInfoValue(ref ItemInfoValue iiv);
        
        string SanitizeMetadataXML(string xml);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetHasThumbnail(int projectID, string catalogPath, string typeID);
        
        /// <summary>
        /// bUpdateIndex is forwarded as a VARIANT_BOOL; the method returns nothing, so success is
        /// only the absence of an exception.
        /// </summary>
        void ImportThumbnail(
                    int projectID, 
                    string catalogPath, 
                    string typeID, 
                    string thumbnailUri, 
                    bool bUpdateIndex);
        
        void GenerateThumbnail(
                    int projectID, 
                    string catalogPath, 
                    string typeID, 
                    bool bProjectItem, 
                    bool bSync);
        
        string GenerateThumbnailInFile(int projectID, int viewerID, string mapPath, string layerPath);
        
        /// <summary>
        /// Takes paths, a viewer ID and three flags and returns a VARIANT_BOOL result;
        /// mapPathsAndViewerIDs is one string, and its inner layout is defined by the native
        /// implementation.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GenerateThumbnailFromView(
                    int projectID, 
                    string projectPath, 
                    int activeViewerID, 
                    string mapPathsAndViewerIDs, 
                    string projectThumbnailPath, 
                    string indexPath, 
                    bool bGetMetadata, 
                    bool bSave, 
                    bool bUpdateMetadata);
        
        /// <summary>
        /// Result is written back into iiv instead of being returned, unlike the
        /// GenerateThumbnailInFile methods, which return a string.
        /// </summary>
        void GenerateThumbnailFromPreview(int projectID, int viewerID, ref ItemInfoValue iiv);
        
        string GenerateThumbnailInFileFromView(int projectID, int viewerID);
        
        string GenerateThumbnailInFileFromLayout(int projectID, string catalogPath);
        
        string SaveThumbnail(string inMetadataXML, string thumbnailPath);
        
        string GetThumbnailURI(string metadataXML);
        
        /// <summary>
        /// Returns nothing; the only channels back to the caller are crawlingOptions, passed by
        /// ref, and an exception. token is forwarded as a string.
        /// </summary>
        void GetChildren(int projectID, string catalogPath, string typeID, string token, ref CrawlingOptions crawlingOptions);
        
        /// <summary>
        /// Same pattern as GetChildren without a projectID.
        /// </summary>
        void GetMosaics(string catalogPath, string typeID, string token, ref CrawlingOptions crawlingOptions);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsSkippableFolder(string catalogPath);
        
        void RemoveCache(string catalogPath);
        
        /// <summary>
        /// Portal type helpers run in both directions: GetPortalItemType maps a typeID to a portal
        /// type string, and GetPortalItemTypeID maps a name, type and typeKeywords back to a
        /// typeID.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsKnownPortalItemType(string typeID);
        
        string GetPortalItemType(string typeID);
        
        string GetPortalItemTypeID(string name, string type, string typeKeywords);
        
        void UpdatePortalItem(ref ItemInfoValue iiv, string name);
        
        /// <summary>
        /// dataConnectionXml is a ref string, so the caller's variable can be replaced with a new
        /// BSTR from the native side.
        /// </summary>
        void GetDataConnectionFromItemInfo(ref ItemInfoValue itemInfoValue, ref string dataConnectionXml);
        
        /// <summary>
        /// Each out string[] marshals by default as a SAFEARRAY of BSTRs allocated natively; the
        /// signature sets no relation between the lengths of the three arrays.
        /// </summary>
        void GetVersionReasonsFromItemInfo(
                    ref ItemInfoValue itemInfoValue, 
                    ref string dataConnectionXml, 
                    out string[] reasons, 
                    out string[] proVersions, 
                    out string[] enterpriseVersions);
        
        void GetStandardDataConnectionFromItemInfoForQueryTable(
                    ref ItemInfoValue itemInfoValue, 
                    ref string dataConnectionXml);
        
        void GetDataConnectionOrStandardDataConnectionForQueryTableFromItemInfo(
                    ref ItemInfoValue itemInfoValue, 
                    ref string dataConnectionXml);
        
        /// <summary>
        /// Returns an interface pointer, which the runtime wraps in a runtime callable wrapper; the
        /// Get...PropertiesFromItemInfo methods below share this shape.
        /// </summary>
        INativePropertySet GetDataSourceDisplayPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        string GetObjectIDBitValue(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetIndexPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetDefinitionPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);

        INativePropertySet GetRelationshipDisplayPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);

        INativePropertySet GetRelationshipsDisplayPropertiesCollectionFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// The only relationship-properties method here that reads a data connection XML string
        /// instead of an ItemInfoValue.
        /// </summary>
        INativePropertySet GetRelationshipsDisplayPropertiesCollectionFromDataConnectionXML(string dataConnectionXml);

        INativePropertySet GetRelationshipRulesPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);

        INativePropertySet GetTopologyDisplayPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetTopologyFeatureClassPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetTopologyRulesPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// File round trip with SaveTopologyRulesToFile: this one reads a rules set from path, and
        /// the other writes an INativePropertySet to path.
        /// </summary>
        INativePropertySet LoadTopologyRulesFromFile(string path);
        
        void SaveTopologyRulesToFile(string path, INativePropertySet rulesSet);
        
        INativePropertySet GetTopologyErrorsPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Reports outcome two ways: the bool return and an error text in the out parameter.
        /// </summary>
        bool ModifyTopologyFeatureClassRank(
                    ref ItemInfoValue itemInfoValue, 
                    string featureClassName, 
                    int xyRank, 
                    int zRank, 
                    out string error);
        
        INativePropertySet GetFeatureDatasetPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetFeatureDatasetDisplayPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetFeatureDatasetEnvelopFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetManageDatasetPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Yields an INativePropertySet from the native side, the type that
        /// UpdateItemInfoProperties and UpdateItemInfoExtentProperties take as pModifiedProps and
        /// SaveTopologyRulesToFile takes as rulesSet.
        /// </summary>
        INativePropertySet CreateNativePropertySet();
        
        void UpdateItemInfoProperties(ref ItemInfoValue itemInfoValue, INativePropertySet pModifiedProps);
        
        void UpdateItemInfoExtentProperties(ref ItemInfoValue itemInfoValue, INativePropertySet pModifiedProps);
        
        string GetTableFromDataConnection(string dataConnectionXml);
        
        string GetWorkspaceConnectionFromDataConnection(string dataConnectionXml);
        
        void PutExtensionModified(bool bModified);
        
        void OnItemRemoved(ref ItemInfoValue itemInfoValue);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetUserHasSelectPriviledge(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetConnectionPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Get and set pair for privileges: both carry an out errorMessage, and the setter also
        /// reports a VARIANT_BOOL.
        /// </summary>
        INativePropertySet GetSdeDatasetPrivileges(ref ItemInfoValue itemInfoValue, out string errorMessage);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SetSdeDatasetPrivileges(
                    ref ItemInfoValue pIIV, 
                    INativePropertySet pPrivileges, 
                    out string errorMessage);
        
        INativePropertySet GetManageFeatureDatasetProperties(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetManageFileGDBProperties(ref ItemInfoValue itemInfoValue);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsView(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// The result comes through an out parameter of type esriSQLiteType, not a return value.
        /// </summary>
        void GetSqliteType(ref ItemInfoValue itemInfoValue, out esriSQLiteType sqliteType);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsRegisteredTable(ref ItemInfoValue itemInfoValue);
        
        string DiscoverUnknownGeometryType(ref ItemInfoValue itemInfoValue);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsAttributedRelationshipClass(ref ItemInfoValue itemInfoValue, string relationshipClassName);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsMxNRelationshipClass(ref ItemInfoValue itemInfoValue, string relationshipClassName);
        
        /// <summary>
        /// Returned as IntPtr, so the marshaler does no conversion or wrapping; how the pointer is
        /// interpreted and released is left to the caller.
        /// </summary>
        IntPtr GetDatasetFromItemInfo(ref ItemInfoValue itemInfoValue);

        IntPtr GetKGNamedObjectTypeFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool DatasetItemCanDelete(ref ItemInfoValue itemInfoValue);
        
        string GetWorkspaceConnectionFromItemInfo(ref ItemInfoValue itemInfoValue);

        INativePropertySet GetDiagramPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// The out int[] arrives as a SAFEARRAY; the meaning of each position is set natively.
        /// </summary>
        void GetMosaicDatasetProperties(ref ItemInfoValue itemInfoValue, out int[] properties);
        
        string[] GetWorkspaceKeywords(ref ItemInfoValue itemInfoValue);
        
        void GetDataConnectionFromURL(string url, ref string dataConnectionXml);
        
        INativePropertySet GetFieldSetFromItemInfo(ref ItemInfoValue itemInfoValue);

        bool GetIsNameUniqueFromPeers(ref ItemInfoValue itemInfoValue, string proposedName);

        bool GetIsTopologyNameUnique(ref ItemInfoValue itemInfoValue, string proposedName);

        /// <summary>
        /// One property set plus three string arrays, all as out parameters.
        /// </summary>
        void GetParcelDatasetDisplayPropertiesFromItemInfo(
                    ref ItemInfoValue itemInfoValue, 
                    out INativePropertySet ipParcelDatasetDisplayProperties, 
                    out string[] editableProperties, 
                    out string[] propertyOriginalNames, 
                    out string[] propertyLocaleNames);
        
        INativePropertySet GetParcelFeatureClassesPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        void GetIsParcelTopologyEnabled(ref ItemInfoValue itemInfoValue, out bool isTopologyEnabled);
        
        /// <summary>
        /// Two results through out parameters: an int version and a bool flag.
        /// </summary>
        void GetParcelSchemaVersion(ref ItemInfoValue itemInfoValue, out int version, out bool isCurrentVersionGeneration);
        
        /// <summary>
        /// Takes projectID after the item, the reverse of the order most methods here use.
        /// </summary>
        bool UpdateParcelDatasetSchemaFromItemInfo(ref ItemInfoValue itemInfoValue, int projectID, INativePropertySet schemaProps);
        
        string[] AddReplicaDatasetsToMap(ref ItemInfoValue itemInfoValue, string replicaGUID, string mapUri, int projectID);

        INativePropertySet FetchReplicaAdvancedInfoFromItemInfo(ref ItemInfoValue itemInfoValue, string replicaGUID);

        INativePropertySet FetchReplicaLogItemsFromItemInfo(ref ItemInfoValue itemInfoValue, string replicaGUID);
        
        INativePropertySet GetGeodatabaseReplicasFromItemInfo(ref ItemInfoValue itemInfoValue);

        INativePropertySet FetchReplicatedDatasFromItemInfo(ref ItemInfoValue itemInfoValue, string replicaGUID);

        INativePropertySet FetchReplicatedLayersFromItemInfo(ref ItemInfoValue itemInfoValue, string replicaGUID);

        string GetSibConnectionStringFromItemInfo(ref ItemInfoValue itemInfoValue);

        /// <summary>
        /// Despite the suffix, the declared return is INativePropertySet rather than a Task, so the
        /// managed call waits until the native method returns; GetReplicaLogErrorReportAsync
        /// behaves the same way.
        /// </summary>
        INativePropertySet GetReplicaDatasetFilterInfoAsync(
            ref ItemInfoValue itemInfoValue,
            string replicaGUID,
            string datasetName,
            ArcGIS.Core.CIM.esriDatasetType datasetType);

        INativePropertySet GetReplicaLogErrorReportAsync(
            ref ItemInfoValue itemInfoValue, 
            string replicaGUID,
            long logId);

        INativePropertySet RefreshReplicaFromItemInfo(ref ItemInfoValue itemInfoValue, string replicaGUID);

        /// <summary>
        /// Takes two ItemInfoValues by ref, one for the replica and one for the connection, plus a
        /// flag for persisting the name and password.
        /// </summary>
        void SetRelativeReplicaConnection(
            ref ItemInfoValue replicaItemInfoValue,
            string replicaGuid,
            ref ItemInfoValue connectionItemInfoValue,
            string connectionPath,
            bool persistNamePassword);

        bool UnregisterFromReplicaWithName(
            ref ItemInfoValue itemInfoValue,
            string replicaGUID,
            string datasetName,
            ArcGIS.Core.CIM.esriDatasetType datasetType);

        void UnregisterReplicaFromItemInfo(ref ItemInfoValue itemInfoValue, string replicaGUID);

        INativePropertySet ValidateReplicaSchemaFromItemInfo(ref ItemInfoValue itemInfoValue, string replicaGUID);

        /// <summary>
        /// Takes no arguments and acts on state held by the native service, not on a particular
        /// item.
        /// </summary>
        void ResetReplicaLoggingProperties();

        INativePropertySet GetFeatureServiceReplicasFromItemInfo(ref ItemInfoValue itemInfoValue);

        bool RenameReplicaFromItemInfo(ref ItemInfoValue pIIV, string replicaGUID, string newName);

        /// <summary>
        /// ItemInfoValue is passed here without ref, unlike most methods in this interface;
        /// ClosePinnedOpenTable uses the same parameter list.
        /// </summary>
        void PinTableOpen(string connectionXML, ItemInfoValue itemInfoValue);

        void ClosePinnedOpenTable(string connectionXML, ItemInfoValue itemInfoValue);

        void CreateDataset(string parentPath, string typeId, ref ItemInfoValue itemInfoValue);

        INativePropertySet GetDataSourcesFileDisplayPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);

        INativePropertySet GetDataSourcesGeolocationPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);

        /// <summary>
        /// Fills a property set and a CadModel array, both as out parameters.
        /// </summary>
        void GetDataSourcesFileModelPropertiesFromItemInfo(
                    ref ItemInfoValue itemInfoValue, 
                    out INativePropertySet nativePropertySet, 
                    out CadModel[] cadModels);
        
        void GetCadLayersVisibility(ref ItemInfoValue itemInfoValue, out CadLayerVisibility[] cadLayers);
        
        void SetCadLayersVisibility(ref ItemInfoValue itemInfoValue, CadLayerVisibility[] cadLayers);
        
        string[] GetDataSourcesFileExternalReferencesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        void GetBuildingLevelProperties(ref ItemInfoValue itemInfoValue, out BuildingLevel[] buildingLevels);
        
        INativePropertySet GetDisplayPropertiesFromBIMCloudItem(string projectID, string itemID);
        
        /// <summary>
        /// spatialReference and expectedLocationPoint come back as raw IntPtrs, and the I4
        /// MarshalAs makes the CadUnitSystem cross as a 32-bit integer.
        /// </summary>
        void GetDataSourcesFileValidatePositionPropertiesFromItemInfo(
                    ref ItemInfoValue itemInfo, 
                    out IntPtr spatialReference, 
                    out string expectedLocation, 
                    [MarshalAs(UnmanagedType.I4)] out CadUnitSystem expectedUnitSystem, 
                    out IntPtr expectedLocationPoint, 
                    out double distance, 
                    out string unitName);
        
        /// <summary>
        /// Setter counterpart: the unit system goes in explicitly as a 32-bit integer, and the
        /// point is passed as a raw IntPtr.
        /// </summary>
        void SetDataSourcesFileValidatePositionPropertiesOnItemInfo(
                    ref ItemInfoValue itemInfoValue, 
                    string expectedLocation, 
                    [In, MarshalAs(UnmanagedType.I4)] CadUnitSystem expectedUnitSystem, 
                    IntPtr expectedLocationPoint);
        
        void GetBuildingPhaseProperties(ref ItemInfoValue itemInfoValue, out BuildingPhase[] buildingPhases);
        
        void GetBuildingDesignOptionProperties(ref ItemInfoValue itemInfoValue, out BuildingDesignOption[] designOptions);
        
        void GetWorkspacePropertiesFromItemInfo(
                    ref ItemInfoValue itemInfoValue, 
                    out string[] domains, 
                    out string[] invalidDataTypes);
        
        INativePropertySet GetOrientedImageryPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        void GetCadColorProperties(ref ItemInfoValue itemInfoValue, out CadColor[] cadColors);
        
        void GetCadExternalLayerProperties(ref ItemInfoValue itemInfoValue, out CadExternalLayer[] cadExternalLayers);
        
        /// <summary>
        /// Reads the XML at xmlPath and returns two string arrays, nameMappings and existingNames.
        /// </summary>
        void GetNameMappings(
                    ref ItemInfoValue itemInfoValue, 
                    string xmlPath, 
                    out string[] nameMappings, 
                    out string[] existingNames);
        
        /// <summary>
        /// Takes the same xmlPath plus caller-supplied targetNames and configKeywords arrays, which
        /// go in as SAFEARRAYs.
        /// </summary>
        void ImportWorkspaceXMLDocument(
                    ref ItemInfoValue itemInfoValue, 
                    string xmlPath, 
                    bool importSchemaOnly, 
                    string[] targetNames, 
                    string[] configKeywords);
        
        INativePropertySet GetGnMigrationGeometricNetworkPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        INativePropertySet GetGnMigrationTablePropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Without the IUnknown MarshalAs an object would marshal as a VARIANT; here the native
        /// side receives a bare IUnknown pointer.
        /// </summary>
        void RegisterWorkspaceFactoryObserver([MarshalAs(UnmanagedType.IUnknown)] object observer);

        void ResetCanceledConnectionProperties(string factoryID);
        
        /// <summary>
        /// Unlike UpdateParcelDatasetSchemaFromItemInfo, this schema update returns nothing, so
        /// failure can only appear as an exception.
        /// </summary>
        void UpdateNetworkDatasetSchemaFromItemInfo(ref ItemInfoValue itemInfoValue, int projectID, INativePropertySet schemaProps);
        
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetNetworkDatasetSummaryFromDataConnection(string dataConnectionXml);
        
        INativePropertySet GetNetworkDatasetDisplayPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        
        /// <summary>
        /// Returns a BSTR and also fills a property set and an array of INDSchemaSourceInterop
        /// through out parameters.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDENetworkDatasetFromItemInfo(
                    ref ItemInfoValue itemInfoValue, 
                    int projectID, 
                    out INativePropertySet schemaProps, 
                    out INDSchemaSourceInterop[] ndSchemaSourceInterops);

        /// <summary>
        /// Takes no input and returns three arrays through out parameters.
        /// </summary>
        void GetNetworkAttributeUnitsDescriptions(out int[] unitKeys, out string[] unitNames, out string[] unitAbbreviations);

        /// <summary>
        /// The traffic feed service comes as its XML; the feed URL is returned and the error
        /// message comes back through the out parameter.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfo(string trafficFeedGPServiceXml, [MarshalAs(UnmanagedType.BStr)] out string errorMessage);

        /// <summary>
        /// The three strings are passed through as given; the returned array is built natively.
        /// </summary>
        NDTrafficFeedGPServiceAuthorizationPortal[] GetNDTrafficFeedGPServiceAuthorizationPortals(string usedPortalUrl, string usedTaskName, string hintTaskName);

        /// <summary>
        /// The parcel dataset's rules, one property set a rule, keyed by rule name (read by the catalog's parcel dataset
        /// properties). Added last so that the slots above keep their places.
        /// </summary>
        INativePropertySet GetParcelRulesPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
    }

    /// <summary>
    /// DesktopService.idl : Interface IItemInfoTypeExtensionService
    /// </summary>
    [Guid("9B217456-DBCE-4931-B5D3-8856DDD6648A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport()]
    public interface IItemInfoTypeExtensionService {
        /// <summary>
        /// Both checks return VARIANT_BOOL: one looks up by type ID string, the other by a whole
        /// ItemInfoTypeExtensionValue.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetTypeIDExists(string typeID);
        
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetExtensionExists(ref ItemInfoTypeExtensionValue iitExt);
        
        /// <summary>
        /// Gives a count of registered extensions, which pairs with GetExtensionByIndex for walking
        /// them by position.
        /// </summary>
        int GetExtensionsCount();
        
        /// <summary>
        /// Writes the extension at the given position into extType, which the caller supplies by
        /// ref.
        /// </summary>
        void GetExtensionByIndex(int index, ref ItemInfoTypeExtensionValue extType);
        
        void GetExtensionByTypeID(string typeID, ref ItemInfoTypeExtensionValue extType);
        
        /// <summary>
        /// Looks up by workspace factory ID or, on the next method, by file extension; both write
        /// into extType.
        /// </summary>
        void GetExtensionByWorkspaceFactoryID(string wksFactID, ref ItemInfoTypeExtensionValue extType);
        
        void GetExtensionByFileExtension(string fileExt, ref ItemInfoTypeExtensionValue extType);
        
        /// <summary>
        /// Registration takes the full extension value, while Unregister needs only its typeID.
        /// </summary>
        void Register(ref ItemInfoTypeExtensionValue extType);
        
        void Unregister(string typeID);
    }
}
