/*
 * Declares the native query table service used to recognize query tables, build and adjust query
 * layer data connections, manage materialized views, inspect tables, columns and spatial
 * references, and realize queries with bind variables. Data connections travel as XML strings, and
 * several methods return an INativePropertySet bundle instead of separate values. The interface
 * derives from IUnknown, so member order fixes vtable slots and must match the native definition.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using System.ComponentModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("E821576B-628F-49CA-A35F-9B23EDFC58EB")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IQueryTableService
  {
    /// <summary>
    /// ItemInfoValue is passed by ref, so any changes the native side makes to it are copied back
    /// into the caller's value.
    /// </summary>
    bool IsQueryTableItemInfo(ref ItemInfoValue iiv);

    /// <summary>
    /// Like IsQueryTableItemInfo, but also returns the connection XML and an extent flag through
    /// out parameters; VariantBool marshals the flag as a two-byte VARIANT_BOOL.
    /// </summary>
    bool CheckIsQueryTableItemInfo(ref ItemInfoValue iiv, out string queryConnXml, [MarshalAs(UnmanagedType.VariantBool)] out bool calculateExtent);

    /// <summary>
    /// Gives the same outputs as CheckIsQueryTableItemInfo, but takes a path string instead of an
    /// ItemInfoValue.
    /// </summary>
    bool CheckIsQueryTablePath(string path, out string queryConnXml, [MarshalAs(UnmanagedType.VariantBool)] out bool calculateExtent);

    /// <summary>
    /// Returns a native property set rather than a connection string.
    /// </summary>
    INativePropertySet CreateMaterializedView(string dataConnectionXml, string materializedViewName, string materializedViewQuery, int materializedViewExpiration);

    void DropMaterializedView(string sourceConnectionXml, string materializedViewName);

    /// <summary>
    /// Returns the connection as a BSTR plus a calculateExtent flag as a VARIANT_BOOL out
    /// parameter; the ItemInfoValue overload below repeats the same long parameter list, so both
    /// must stay aligned with their native signatures.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string BuildQueryLayerDataConnection(string workspaceConnectionXml, string name, string query, string materializedViewQuery, string oidFields, mitaDorType shapeType, int materializedViewExpiration, int srid, string spatialReferenceXml, bool isTableBased, bool userDefinedExtent, double[] extentXYArray, bool hasM, bool hasZ, [MarshalAs(UnmanagedType.VariantBool)] out bool calculateExtent);

    [return: MarshalAs(UnmanagedType.BStr)]
    string BuildQueryLayerDataConnectionForItemInfo(ref ItemInfoValue iiv, string name, string query, string materializedViewQuery, string oidFields, mitaDorType shapeType, int materializedViewExpiration, int srid, string spatialReferenceXml, bool isTableBased, bool userDefinedExtent, double[] extentXYArray, bool hasM, bool hasZ, [MarshalAs(UnmanagedType.VariantBool)] out bool calculateExtent);

    [return: MarshalAs(UnmanagedType.BStr)]
    string CalculateQueryLayerExtent(string dataConnectionXML);

    [return: MarshalAs(UnmanagedType.BStr)]
    string SetQueryLayerExtent(string dataConnectionXml, bool useSpatialReferenceExtent, double[] extentXYArray);

    [return: MarshalAs(UnmanagedType.BStr)]
    string UpdateQueryLayerExtent(string dataConnectionXML);

    bool IsCloudDataWarehouse(string dataConnectionXml);

    long GetRowCountIfNotAggregateEnabled(string dataConnectionXml);

    string GetTableNameFromQuery(string dataConnectionXml, string query);

    string[] GetTablesForQueryTableFromConnection(string connectionXml);

    INativePropertySet GetUniqueIdFieldsForQueryTableFromConnection(string connectionXml);

    INativePropertySet GetColumnsForQueryTableFromConnection(string connectionXml, string tableName);

    INativePropertySet GetMZValuesForQueryLayer(string connectionXml);

    INativePropertySet ValidateQueryAndGetPropertiesForQueryTableFromConnection(string connectionXml, string name, string query, string bindingsXml, bool includeSpatialProperties, bool createMaterializedView);

    INativePropertySet ValidateSRIDForQueryTableFromConnection(string connectionXml, string query, int srid, bool isNewQuery, bool includeSpatialProperties);

    /// <summary>
    /// Unlike the by-ref ItemInfoValue methods above, this one and
    /// GetQueryTablePropertiesFromItemInfoValue take the structure by value, so changes made by the
    /// callee are not copied back.
    /// </summary>
    INativePropertySet ValidateSRIDForQueryTableFromItemInfoValue(ItemInfoValue iiv, string query, int srid, bool isNewQuery, bool includeSpatialProperties);

    INativePropertySet GetSpatialReferenceProperties(string spatialReferenceXml, string srid);

    INativePropertySet GetQueryTablePropertiesFromItemInfoValue(ItemInfoValue iiv);

    /// <summary>
    /// Builds its BSTR result from a connection XML and a bind variables XML, while
    /// RealizeQueryWithDefaults takes a repository ID and layer URI instead.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string RealizeQuery(string sqlConnectionXML, string bindVariablesXML);

    [return: MarshalAs(UnmanagedType.BStr)]
    string RealizeQueryWithDefaults(int repositoryID, string layerURI);

    [return: MarshalAs(UnmanagedType.BStr)]
    string UpdateTimeAndRangeDefinitionsForBindings(string layerXML, string bindVariablesXML);

    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateStatisticsFieldName(esriDataStatType statisticType, string fieldName, int projectID, string layerURI);

    string[] GetMatchingDatabaseNamesPathWithItemInfos(string[] catalogPaths, string[] typeIDs, string[] names, string dataConnectionXml);

    string GetArcgisRelationalSchemaForAIAssistant(string sourceConnectionXml, string[] pTableNames);
  }
}
