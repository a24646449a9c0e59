using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// One implementation per DatabaseType; callers go through this contract, whatever the
    /// database.
    /// </summary>
    public interface IDatabase
    {
        DatabaseType DatabaseType { get; }
        string IdColumnName { get; }
        string GeometryColumnName { get; }
        string ConnectionString { get; set; }
        string DatabaseName { get; }
        string UserDefaultSchema { get; }
        string GlobalDefaultSchema { get; }
        string FullUserName { get; }
        string UserName { get; }
        bool CanBulkUpdate { get; }
        ConnectionState ConnectionState { get; }
        /// <summary>
        /// Use this comparer for schema, table and column names so that lookups agree with the
        /// database's own case rules.
        /// </summary>
        StringComparer IdentifierComparer { get; }

        #region Basic operations
        void Dispose();

        void OpenConnection();

        void CloseConnection();

        /// <summary>
        /// commitPrevious chooses whether an open transaction is committed before the new one
        /// starts.
        /// </summary>
        void BeginTransaction(IsolationLevel isolationLevel, bool commitPrevious);

        void CommitTransaction();

        void RollbackTransaction();

        List<string> DatasetNames();
        GISquirrelTableInfo DatasetDetails(string dbFeatureClassName);

        bool ObjectExists(ObjectTypes objType, string objectSchema, string objectName);

        #endregion Basic operations

        #region Dataset handling
        /// <summary>
        /// Gets a list of schemaS whithin an open database
        /// </summary>
        /// <returns>A list of schemas</returns>
        List<string> GetSchemas();

        /// <summary>
        /// Gets a list of tables within an open database
        /// </summary>
        /// <returns>A list of tables</returns>
        List<string> GetTables(string schemaName);

        DataView TableColumns(GISquirrelTableInfo tableInfo);
        List<ColumnInfo> GetColumns(string schemaName, string tableName);
        GISquirrelFieldInfo GetFieldInfo(GISquirrelTableInfo tableInfo);
        Task<GISquirrelFieldInfo> GetFieldInfoAsync(GISquirrelTableInfo tableInfo);

        /// <summary>
        /// Gets the definition of the default coded domain of the specified column in the specified table.
        /// If no such domain exists, returns null or empty string.
        /// </summary>
        string GetColumnDefault(string getSchemaDefault);

        Task<string> SetColumnDefault(string tableSchema, string tableName, Field field);

        bool TryGetTableGeometryType(GISquirrelTableInfo tableInfo);
        /// <summary>
        /// The out values stay null when the type, Z, M or SRID cannot be found from the rowset.
        /// </summary>
        bool TryGetRowsetGeometryType(string sql, ref string geometryColumn, out GeometryType? geometryType, out bool? hasZ, out bool? hasM, out int? srid);
        /// <summary>
        /// Works on both spatially enabled tables and views.  It cannot determine GeometryType.Multipatch,
        /// but can correctly determine GeometryType.MultiPoint, .MultiLineString, and .MultiPolygon
        /// </summary>
        /// <param name="fromConstraintOnly">True if only want results from spatial constraints; false if can inspect each row, but this is SLOW!</param>
        /// <returns>
        ///  GeometryType.Unknown if not spatially enabled.
        ///  For unconstrained tables, must inspect the shape column of every row--and this is slow
        /// </returns>
        GeometryType TableGeometryType(string tableName, ref string geometryColumn, string tableSchema = null, bool fromConstraintOnly = false);
        GeometryType RowSetGeometryType(string sql, ref string geometryColumn);
        /// <summary>
        /// fromConstraintOnly works as in TableGeometryType: true reads only constraints, false may
        /// scan every row.
        /// </summary>
        int? TableSrid(string tableName, ref string geometryColumn, string tableSchema = null, bool fromConstraintOnly = false);

        /// <returns>Null if the database does not support SRIDs or if constrained and there were no results</returns>
        int? RowSetSrid(string sql, ref string geometryColumn);
        /// <summary>
        /// Returns the next object id together with the table info it was computed for; the id is
        /// null when none could be found.
        /// </summary>
        Task<Tuple<long?, GISquirrelTableInfo>> NextOid(GISquirrelTableInfo tableInfo);
        Task<List<GISquirrelTableInfo>> GetFeatureClasses();
        DataSourceType GetDataSourceType(GISquirrelTableInfo tableInfo);
        int FeatureCount(GISquirrelTableInfo tableInfo);
        /// <summary>
        /// One table may hold several geometry types, so the counts are kept apart per type.
        /// </summary>
        Dictionary<GeometryType, int> FeatureCountByGeometryType(GISquirrelTableInfo tableInfo);
        /// <summary>
        /// Counts are split by SRID, as rows in one table may differ in spatial reference.
        /// </summary>
        Dictionary<int, int> FeatureCountBySrid(GISquirrelTableInfo tableInfo);
        Envelope Extent(GISquirrelTableInfo tableInfo);
        int CountFeatureClass(GISquirrelTableInfo tableInfo);
        bool InsertFeatureClass(GISquirrelTableInfo tableInfo, KeyValuePair<string, string>? layerGroup = null);
        bool UpdateFeatureClass(GISquirrelTableInfo tableInfo, string originalFeatureClassName);
        bool DeleteFeatureClass(GISquirrelTableInfo tableInfo);
        /// <summary>
        /// showMsg chooses whether the user is shown messages while the table is made.
        /// </summary>
        Task<bool> CreateSpatialTable(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool createSpatialIndex, bool showMsg = true);
        void AutoIncrementPk(GISquirrelTableInfo tableInfo, bool value);
        /// <summary>
        /// Null means whether an index exists could not be decided.
        /// </summary>
        bool? HasSpatialIndex(GISquirrelTableInfo tableInfo);
        /// <summary>
        /// Returns an envelope, so the extent used for the index comes back to the caller.
        /// </summary>
        Task<Envelope> CreateSpatialIndex(GISquirrelTableInfo tableInfo, Envelope envelope, bool showMsg = true);
        /// <summary>
        /// newFeaturesBbox gives the area of the new features, for the index rebuild after editing.
        /// </summary>
        Task<bool> RebuildSpatialIndexAfterEditing(GISquirrelTableInfo tableInfo, Envelope newFeaturesBbox, bool showMsg = true);
        /// <summary>
        /// A null filter imports every feature of fClass; the string in the tuple goes with the
        /// success flag.
        /// </summary>
        Task<Tuple<bool, string>> BulkImport(GISquirrelTableInfo tableInfo, FeatureClass fClass, QueryFilter filter = null);
        /// <summary>
        /// insertPK with pkVal writes an explicit key; ignoreErrors lets the insert go on past
        /// failures.
        /// </summary>
        Task<bool> InsertFeature(GISquirrelTableInfo tableInfo, string tableName, Feature feature, bool insertPK, object pkVal, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate, bool ignoreErrors = false);
        Task<bool> UpdateFeature(GISquirrelTableInfo tableInfo, string tableName, long id, Feature feature, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate);
        bool DeleteFeature(GISquirrelTableInfo tableInfo, long id);

        /// <summary>
        /// The three temp table names made here must be passed on to BulkUpdate.
        /// </summary>
        bool CreateBulkUpdateTables(GISquirrelTableInfo tableInfo, out string insertTmpTable, out string updateTmpTable, out string deleteTmpTable);
        /// <summary>
        /// Reads the temp tables from CreateBulkUpdateTables; unlockFeatures frees the locks on the
        /// edited features when done.
        /// </summary>
        Task<bool> BulkUpdate(GISquirrelTableInfo tableInfo, GISquirrelTableInfo baseTableInfo, string insertTmpTable, string updateTmpTable, string deleteTmpTable, Feature feature, string esriLengthField, string esriAreaField, bool unlockFeatures, bool insertLastEditedBy, bool insertLastEditedDate);
        /// <summary>
        /// fieldMap pairs field names between the source tables and the target; the result is an
        /// int count.
        /// </summary>
        Task<int> LoadData(GISquirrelTableInfo tableInfo, List<Table> sourceTables, Dictionary<string, string> fieldMap, string whereClause);
        /// <summary>
        /// Returns an int count of the lock result.
        /// </summary>
        int LockAllFeatures(GISquirrelTableInfo tableInfo);
        /// <summary>
        /// Only the given object ids are locked.
        /// </summary>
        int LockSelectedFeatures(GISquirrelTableInfo tableInfo, IEnumerable<long> selectedOids);
        /// <summary>
        /// Frees only the current user's locks on this table.
        /// </summary>
        void UnlockUsersFeatures(GISquirrelTableInfo tableInfo);

        /// <summary>
        /// This method does NOT handle geometry in any way.  Use the QueryFilter "SubFields" method to specify any special handling
        /// required by the geometry.ToJson() methods--for example: qf.SubFields = "OBJECTID,SHAPE1,SHAPE2.STAsText()";
        /// This method handles the proper twe“dl'ing of the parentheses and single quotes that enclose the function.
        /// 
        /// In this method, geometry is ignored entirely.
        /// </summary>
        /// <param name="orderBy">String containing an ORDER BY clause (including ‘ORDER BY’ phrase) that is appended after the WHERE clause created from the QueryFilter.</param>
        /// <returns>A list of indexes into resultTable that defines the return order of the columns. The length of the
        ///  value array will be the total number of columns in the query result. The i-th value in this array will
        ///  denote the position of the i-th column in the result. Value of -1 means that column is not selected, so no
        ///  point in having it in the result. For example, the values [0, 2, 3, 1, -1] indicate that the SELECT query
        ///  selected five columns and the i-th index should be read from position j in the result table.</returns>
        List<int> ExecuteQuery(QueryFilter qf, GISquirrelTableInfo tableInfo, string orderBy, DataTable resultTable, out List<string> columns);
        /// <summary>
        /// cleanMetadata also removes the table's rows from the metadata table.
        /// </summary>
        void DeleteTable(string schemaName, string tableName, bool cleanMetadata);

        #endregion Dataset handling

        #region Meta table handling
        /// <summary>
        /// showMsg chooses whether the user is told of the check result.
        /// </summary>
        bool CheckMetadataTable(bool showMsg = true);
        bool HasMetadataTable();
        void CreateMetadataTable();

        /// <summary>
        /// Creates a standard OGC Metadata table, refered to by TableMeta.DatasetKind = TableMeta.KindOGCMetadata
        /// </summary>
        void CreateMetadataTableOgc(bool silent = true);
        #endregion

        #region Domain handling
        bool HasDomainsTable();
        void CreateDomainsTable();
        /// <summary>
        /// Calls methods that store the coded domain descriptions of any domains embedded in a specfied feature class.
        /// </summary>
        Task<bool> CreateDomains(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool showMsg = true);

        /// <summary>
        /// Determines if the coded domain embedded in a field is the same as an existing domain.
        /// </summary>
        Task<Tuple<bool, string>> IsSameDomain(Field field, FeatureClass featureClass, CodedValueDomain newCodedDomain, string schemaName, string lutName, bool showMsg);

        /// <summary>
        /// The lookup table name here must match the one CreateLookupTable and IsSameDomain use.
        /// </summary>
        string LutNameFromDomainName(string domainName);
        /// <summary>
        /// Gives a name not yet used in the schema, built from tableName.
        /// </summary>
        string GetUniqueTableName(string schemaName, string tableName);
        bool CreateLookupTable(string schemaName, string lutName, Field field);
        /// <summary>
        /// Result is keyed by string, with one DomainDescription for each entry.
        /// </summary>
        Task<Dictionary<string, DomainDescription>> RestoreDomains(GISquirrelTableInfo tableInfo, Geodatabase gdb);

        #endregion Domain handling

        #region View handling
        /// <summary>
        /// Verifies syntax of a specified SQL query
        /// </summary>
        /// <returns>Error message or empty string if the SQL is valid</returns>
        string VerifySyntax(string sql);
        /// <summary>
        /// Creates a view of the specified table(s) with the specified name. Overwrites existing view definition, if any.
        /// Assumption: The specified SQL contains OBJECTID and, in the case of (Postgres) PostGIS, GEOMETRY_TYPE(GEOMETRY)
        /// columns so that the metadata table row is complete, ie. geometry type and SRID are part of the view definition.
        /// As of 2013-01-30, solution requires GEOMETRY_TYPE(GEOMETRY) to be explicitly named as GEOMETRY (capital letters).
        /// </summary>
        string CreateView(string sql, string viewSchema, string viewName);
        /// <summary>
        /// Each pair is a schema and table name used by the view.
        /// </summary>
        List<KeyValuePair<string, string>> GetViewTables(string viewSchema, string viewName);
        string GetViewDefinition(string viewSchema, string viewName);
        /// <summary>
        /// Returns false when the SQL cannot be split up; the out values are only meaningful on
        /// true.
        /// </summary>
        bool TryAnalyzeViewDefinition(string sql, out bool? isCreateStmt, out string viewSchema, out string viewName,
            out string selectStatement, out string whereClause);
        string GetViewSelectStatement(string viewSchema, string viewName);
        /// <summary>
        /// The overload that takes SQL works on text the caller supplies, not on a stored view.
        /// </summary>
        string GetViewSelectStatement(string sql);
        /// <summary>
        /// Called when needing to build a complete "CREATE OR REPLACE VIEW <name> AS" statement
        /// </summary>
        Tuple<string, bool> ComposeViewDefinition(string sql, string viewSchema, string viewName, bool newView);
        #endregion View handling
        #region SQL handling

        /// <summary>
        /// Inspects fields defined in a table's definition to invalidate view if the only non-GEOMETRY non-OBJECTID
        /// field is included in a view. 
        /// 
        /// Could be improved by actually parsing and verifying each field is included in the view; also, this doesn't
        /// really apply to views that are updatable if reason is the PK in the table is not bigserial.
        /// </summary>
        bool IsUpdatable(string schemaName, string objectName, ref string reason);
        /// <summary>
        /// Quoting and unquoting should round-trip, so that one undoes the other.
        /// </summary>
        string QuoteIdentifier(string identifier);
        string UnquoteIdentifier(string identifier);
        /// <summary>
        /// The parts are catalog, schema and object; a part missing from fullName comes out unset.
        /// </summary>
        void ParseTableName(string fullName, out string/*catalog*/ dbName, out string/*schema*/ ownerName, out string/*object*/ tableName);
        string QualifyTableName(string schema, string table, bool quote = true);
        /// <summary>
        /// sanitize decides whether the name is cleaned before it is formatted.
        /// </summary>
        string FormatTableName(string identifier, bool sanitize = true);
        string QualifyColumnName(string schema, string table, string column, bool quote = true);
        string FormatColumnName(string identifier, bool sanitize = true);
        #endregion SQL handling

        #region Datatype handling
        /// <summary>
        /// fieldLength sets the size of text columns in the returned type name.
        /// </summary>
        string EsriToDbFieldType(FieldType fieldType, int fieldLength);
        /// <summary>
        /// Null means the field type has no DbType to match it.
        /// </summary>
        DbType? EsriFieldTypeToDbType(FieldType fieldType);
        Type EsriFieldTypeToNetType(FieldType fieldType);
        #endregion Datatype handling
 
        /// <summary>
        /// Covert a SQL-Spatial formatted geometry to an ArcGIS-formatted geometry.
        /// </summary>
        /// <param name="row">The row holding the geometry value being converted into an ArcGIS Geometry value</param>
        /// <param name="tableInfo">Parameters for the table being read from</param>
        /// <param name="spatRef">For performance, passing the current spatial reference in</param>
        Geometry GetGeometry(DataRow row, GISquirrelTableInfo tableInfo, SpatialReference spatRef);
        /// <summary>
        /// Rewrites a database error message into text that can be shown.
        /// </summary>
        String MakeValidMessage(String origMsg);
    }
}
