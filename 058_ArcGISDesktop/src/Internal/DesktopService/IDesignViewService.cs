namespace ArcGIS.Desktop.Internal.DesktopService
{
  using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;
  using ArcGIS.Desktop.Internal.Mapping;
  using ArcGIS.Desktop.Mapping;
  using ESRI.ArcGIS.ItemIndex;
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("23D5094C-DD79-4A28-8D7F-B510839FD375"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDesignViewService
  {
    void SuspendMapUpdates();
    void ResumeMapUpdates();
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetWorkspacePathFromDataConnection([MarshalAs(UnmanagedType.BStr), In] string connectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetWorkspacePathFromWorkspaceConnection([MarshalAs(UnmanagedType.BStr), In] string connectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetWorkspaceConnectionFromItemInfo(ref ItemInfoValue itemInfoValue);
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryWorkspaceFromWorkspaceConnection(string connectionXml);
    INativePropertySet QueryWorkspaceConnectionProperties(string wkspConnectionXml);
    string[] GetWorkspaceDomainsFromConnection(string connectionXml);
    string GetWorkspaceConnection(string datasetConnectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryWorkspaceKeywords([MarshalAs(UnmanagedType.BStr), In] string connectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryWorkspaceConnectedUser([MarshalAs(UnmanagedType.BStr), In] string connectionXml, out bool isAdmin, out bool manageVersions);
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryWorkspaceConnectionDBMS([MarshalAs(UnmanagedType.BStr), In] string connectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFeatureServiceWorkspaceName([MarshalAs(UnmanagedType.BStr), In] string connectionXml);
    string[] QueryWorkspaceDEDatasets([MarshalAs(UnmanagedType.BStr), In] string wkspConnectionXml, [MarshalAs(UnmanagedType.I1), In] bool includeObjectClasses);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool CanConnectToWorkspace([MarshalAs(UnmanagedType.BStr), In] string wkspConnectionXml);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool GetIsCapabilitySupported(int projectID, int layerID, esriServerCapability capability);
    [return: MarshalAs(UnmanagedType.BStr)]
    string ReQualifyDatasetName(string wkspConnectionXML, string datasetName);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetErrorMessage(int fdoErrorCode);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTable(string connectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetRasterTableConnection(int repositoryID, string mapPath, string layerPath);
    bool IsTableEmpty(string connectionXml);
    bool IsTableReadOnly(string connectionXml);
    bool IsIndexedField(string connectionXml, string fieldName);
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryFeatureClassLengthAreaFieldName(string connectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string ReadField([MarshalAs(UnmanagedType.BStr), In] string connectionXml, [MarshalAs(UnmanagedType.BStr), In] string fieldName);
    string[] GetSystemMaintainedFieldNames(string connectionXml);
    INativePropertySet QueryRelationshipClassPropertyCollectionFromTable(string connectionXml);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFirstTableNameOfQuery(string connectionXml, string query);
    int DeleteSubtype(string connectionXml, long subtypeCode);
    int AddSubtype(string connectionXml, long subtypeCode, string subtypeName);
    int ModifySubtype(string connectionXml, int subtypeCode, string fieldName, string xmlDomain, object defaultValue, [MarshalAs(UnmanagedType.I1)] bool defaultValueIsNull);
    int ModifySubtypeField(string connectionXml, string newSubtypeFieldName);
    int ModifyDefaultSubtype(string connectionXml, long newDefaultSubtypeCode);
    int[] GetUniqueFieldValues(string connectionXml, string fieldName);
    object[] GetUniqueFieldValues2(string connectionXml, string layerName, string fieldName, [MarshalAs(UnmanagedType.VariantBool)] bool filterBySubtype, string subtypeFieldName, int subtypeCode);
    int GetRowCount(string connectionXml, string layerName);
    [return: MarshalAs(UnmanagedType.BStr)]
    string ReadDomain([MarshalAs(UnmanagedType.BStr), In] string xmlDataConnection, [MarshalAs(UnmanagedType.BStr), In] string domainName);
    int DeleteDomain(string xmlDataConnection, string domainName);
    int AddDomain(string xmlDataConnection, string xmlDomain);
    int ModifyDomain(string xmlDataConnection, string newXmlDomain, string oldDomainName);
    void FindDomainsUsage(string xmlDataConnection, string DomainName, out string[] featureClasses, out string[] subtypes, out string[] fields, out string[] subtypeCodes, out string[] dataConnections, out bool hasHiddenUsage);
    void GetVersionInfoInterops(string connectionXml, out IVersionInfoInterop[] versionInfoInterops);
    void GetDefaultVersionInfoInterop(string connectionXml, out IVersionInfoInterop versionInfoInterop);
    string GetVersionWorkspaceConnection(string connectionXml, string targetVersion);
    [return: MarshalAs(UnmanagedType.BStr)]
    string AddNewVersion(string connectionXml, string parentName, string name, string description, int accessType, out string versionGlobalID);
    void GetVersionStatus(int projectID, int layerID, out bool canPost, out bool hasConflicts, out bool isDefaultVersion);
    [return: MarshalAs(UnmanagedType.BStr)]
    string ChangeVersionOwner(string connectionXml, string versionName, string newOwner);
    [return: MarshalAs(UnmanagedType.BStr)]
    string DeleteVersion(string connectionXml, string versionName);
    [return: MarshalAs(UnmanagedType.BStr)]
    string AddHistoricalMarker([MarshalAs(UnmanagedType.BStr)] string dataConnectionXml, [MarshalAs(UnmanagedType.BStr)] string markerName, [MarshalAs(UnmanagedType.Struct)] object markerTime);
    [return: MarshalAs(UnmanagedType.BStr)]
    string RemoveHistoricalMarker(string dataConnectionXml, string markerName);
    [return: MarshalAs(UnmanagedType.BStr)]
    string ReplaceHistoricalMarker([MarshalAs(UnmanagedType.BStr)] string dataConnectionXml, [MarshalAs(UnmanagedType.BStr)] string markerName, string newMarkerName, [MarshalAs(UnmanagedType.Struct)] object markerTime);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetArchiveTableDataConnection(string dataConnectionXml, out string layerName);
    void GetAttributeRules(string connectionXml, out IAttributeRuleInterop[] attributeRuleArray);
    string[] GetAttributeRuleArcadeVersions(string connectionXML, string[] attributeRuleNames);
    IAttributeRuleInterop[] ImportAttributeRules(string connectionXml, string csvFilePath, out string errorMessage);
    string[] GetFieldsFromExpression(string connectionXML, string expression);
    void GetFieldGroups(string connectionXml, out IFieldGroupInterop[] fieldGroupArray);
    bool IsFieldGroupNameValid(string connectionXml, string inputName);
    void GetContingentValues(string connectionXml, out IContingentValueInterop[] contingentValueArray);
    string GetReviewerArcadeScriptExpression(ReviewerRuleType reviewerRuleType,
      AttributeRuleType attributeRuleType);
    string[] ImportContingentValuesFromCSV(string connectionXML, string fieldGroupsCSVPath,
      string contingentValuesCSVPath, bool isReplaced, out IFieldGroupInterop[] fieldGroupArray, out IContingentValueInterop[] contingentValueArray);
    string[] ExportContingentValuesToCSV(string connectionXML, string fieldGroupsCSVPath, string contingentValuesCSVPath);
    void GetReviewerLRSRouteTableInfo(string routeTableConnectionXML, out LRSRouteInfo oLRSRouteTableInfo);
    void GetReviewerLRSEventTableInfo(string eventTableConnectionXML, out LRSEventInfo oLRSEventTableInfo);
    INativePropertySet GetRoutes(string numericFormatXml, string connectionXML, bool isPoint, double fromMeasure, double toMeasure, string routeIdentifierFieldName, string routeFieldValue);
    string[] GetRouteFieldValues(string routeSourceDataConnection, int repositoryID, string layerPath, string fieldName);
    void GetMapProjectedPointsWithMValues(int repositoryID, int viewerID, string mapPath, string layerPath, long oid, double location, out double[] xValues, out double[] yValues, out double[] zValues);
    string GetMapProjectedLineWithMValues(int repositoryID, int viewerID, string mapPath, string layerPath, long oid, double from, double to);
    void FlashRouteLine(int repositoryID, int viewerID, string mapPath, string layerPath, long oid, double fromMeasure, double toMeasure, string symbolXml);
    void ZoomToRoute(int repositoryID, int viewerID, string mapPath, string layerPath, long oid, bool isPoint, double fromMeasure, double toMeasure);
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDataConnectionFromWorkspaceByName(string workspaceConnectionXML, string name);
    string[] CollectDomainFieldsFromTable(string tableConnectionXML);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsRegexValid([MarshalAs(UnmanagedType.BStr), In] string regex);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool HasDataReviewerVisualReviewRule(string connectionXml);
    void CollectFieldsFromSqlExpression(string sqlWhereExpression, out string[] fieldNames, out int[] fieldTypes);
    string GetIncompatibleClientErrorMessage();
  }
  #endregion
}
