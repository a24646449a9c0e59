/*
 * Works with SQL databases and query layers through workspace, table and query description
 * handles. A typical flow gets a query description for a SQL statement and asks for a unique query
 * layer name. It then opens a query class with that description and name. Getters and setters on
 * the description handle adjust shape type, object ID fields, spatial reference and SRID before
 * opening.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("DCE6FB49-BB1B-4A67-A777-DE63FC6C153A")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDatabaseIOP
  {
    /// <summary>
    /// Database routines. 
    /// </summary>
    string[] Database_GetTableNames(IntPtr sqlWorkspaceHandle, out string[] arrayOfTableNames);

    IntPtr Database_GetQueryDescription(IntPtr sqlWorkspaceHandle, string queryStatement);

    IntPtr Database_GetQueryDescriptionAssociatedWithTable(IntPtr tableHandle, string queryStatementIfTableIsQueryLayer);

    /// <summary>
    /// Produces the uniqueQueryLayerName that OpenQueryClass expects, taken from a workspace, a
    /// description and a requested name.
    /// </summary>
    string Database_GetUniqueQueryLayerName(IntPtr sqlWorkspaceHandle, IntPtr queryDescriptionHandle, string queryLayerName);

    string Database_GetQueryStatement(IntPtr queryDescriptionHandle);

    IntPtr[] Database_GetFieldsFromQueryDescription(IntPtr queryDescriptionHandle);

    /// <summary>
    /// Shape type is an int code, and the setter below takes the same code.
    /// </summary>
    int Database_GetShapeType(IntPtr queryDescriptionHandle);

    void Database_SetShapeType(IntPtr queryDescriptionHandle, int geometryType);

    bool Database_IsObjectIDMappedColumnRequired(IntPtr queryDescriptionHandle);

    bool Database_IsSpatialQuery(IntPtr queryDescriptionHandle);

    string Database_GetObjectIDFieldName(IntPtr queryDescriptionHandle);

    /// <summary>
    /// Object ID fields travel as a single string in both directions.
    /// </summary>
    string Database_GetObjectIDFields(IntPtr queryDescriptionHandle);

    void Database_SetObjectIDFields(IntPtr queryDescriptionHandle, string objectIdFields);

    string Database_GetShapeFieldName(IntPtr queryDescriptionHandle);

    /// <summary>
    /// The spatial reference is a native handle, while the SRID below is a string; each has its own
    /// setter.
    /// </summary>
    IntPtr Database_GetSpatialReference(IntPtr queryDescriptionHandle);

    void Database_SetSpatialReference(IntPtr queryDescriptionHandle, IntPtr spatialReferenceHandle);

    string Database_GetSrid(IntPtr queryDescriptionHandle);

    void Database_SetSrid(IntPtr queryDescriptionHandle, string srid);

    IntPtr Database_OpenTable(IntPtr sqlWorkspaceHandle, string tableName);

    IntPtr Database_OpenQueryClass(IntPtr sqlWorkspaceHandle, IntPtr queryDescriptionHandle, string uniqueQueryLayerName);

    /// <summary>
    /// Works on a table handle, unlike the description-based calls around it.
    /// </summary>
    void Database_SetDefaultExtentForSpatialTableIfNecessary(IntPtr tableHandle);

    void Database_CalculateExtent(IntPtr featureClassHandle);

    bool Database_IsQueryLayerDatabase(IntPtr workspaceHandle);

    bool Database_IsSQLiteDatabase(IntPtr workspaceHandle);

    string Database_GetTableName(IntPtr queryDescriptionHandle);
  }
}
