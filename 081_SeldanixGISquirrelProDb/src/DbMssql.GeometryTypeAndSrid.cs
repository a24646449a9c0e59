/*
 * Works out the geometry type, Z/M flags and spatial reference id of SQL Server spatial data,
 * computes the next object id for a table or view, and maps Esri field types to SQL Server type
 * names. The table methods find the geometry column in INFORMATION_SCHEMA.COLUMNS, then try to
 * read the answer from a CHECK constraint on that column. If they can't, they fall back to the
 * row-set methods, which wrap a query in a CTE and scan the distinct values of the column. Each
 * database method records the connection state on entry and opens the connection. In finally it
 * closes the connection only if it was closed on entry, so a caller that already holds an open
 * connection keeps it open, even across the nested fallback calls. Exceptions are swallowed and
 * reported as false, null or GeometryType.Unknown.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <summary>
        /// Reads the geometry type, HasZ, HasM and STSrid of the query's geometry column in a
        /// single round trip. geometryColumn is in/out: when empty it is detected from the query,
        /// otherwise it is unquoted, and in both cases the caller gets back the bare name. Returns
        /// true only when a row with a non-null type is found. Empty sql, a missing connection, no
        /// usable rows or any exception all leave every output null and return false.
        /// </summary>
        public override bool TryGetRowsetGeometryType(string sql, ref string geometryColumn, out GeometryType? geometryType, out bool? hasZ, out bool? hasM, out int? srid)
        {
            if (!string.IsNullOrEmpty(sql) && Connection != null)
            {
                // Captured so the finally block can tell whether this call opened the connection
                // and must therefore close it again.
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // The command starts with the caller's SQL so GeometryColumn can inspect its
                    // result shape. Its text is replaced further down.
                    using var getGeometryType = CreateCommand(out bool succeeded, false, sql);
                    if (string.IsNullOrEmpty(geometryColumn))
                    {
                        // The detected column name is kept so the typed query below can run.
                        geometryColumn = GeometryColumn(getGeometryType);
                    }
                    else
                    {
                        // Stored bare so the QuoteIdentifier calls below add exactly one layer of
                        // quoting, whether or not the caller passed a quoted name.
                        geometryColumn = UnquoteIdentifier(geometryColumn);
                    }
                    if (!string.IsNullOrEmpty(geometryColumn))
                    {
                        // The caller's SQL runs unchanged inside cte, and cte1 collects the
                        // distinct type/Z/M/SRID combinations of non-null geometries. The outer
                        // SELECT folds every '%LineString' type into 'Polyline' and every
                        // '%Polygon' type into 'Polygon'. For example, a column mixing LineString
                        // and MultiLineString with the same Z, M and SRID yields the single row
                        // 'Polyline'. Point and MultiPoint stay separate rows.
                        getGeometryType.CommandText = $"WITH cte AS ({sql})," +
                            $"cte1 AS (SELECT DISTINCT {QuoteIdentifier(geometryColumn)}.STGeometryType() AS geometryType," +
                            $"{QuoteIdentifier(geometryColumn)}.HasZ AS hasZ ," +
                            $"{QuoteIdentifier(geometryColumn)}.HasM AS hasM ," +
                            $"{QuoteIdentifier(geometryColumn)}.STSrid AS srid " +
                            $"FROM cte WHERE {QuoteIdentifier(geometryColumn)} IS NOT NULL) " +
                            $"SELECT DISTINCT CASE WHEN [geometryType] LIKE N'%LineString' THEN N'Polyline' WHEN [geometryType] LIKE N'%Polygon' THEN N'Polygon' ELSE [geometryType] END AS [geometryType],hasZ,hasM,srid " +
                            $"FROM cte1";
                        using var gtReader = getGeometryType.ExecuteReader();
                        // Only the first row with a non-null type is used. If the column mixes
                        // kinds, such as Point and Polygon, the returned kind depends on the row
                        // order the server chooses.
                        while (gtReader.Read())
                        {
                            if (!gtReader.IsDBNull(0))
                            {
                                // The string is either an OGC type name or one of the folded
                                // labels 'Polyline' and 'Polygon' built in the query.
                                geometryType = Extensions.OgcGeometryTypeStringToGeometryType(gtReader.GetString(0));
                                hasZ = gtReader.SafeGetBoolean(1);
                                hasM = gtReader.SafeGetBoolean(2);
                                srid = gtReader.SafeGetInt(3);
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs on every exit, including the early return inside the loop, after the
                    // reader and command have been disposed.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        // The state is rechecked because opening may have failed, in which case
                        // there is nothing to close.
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                // A failure while closing is ignored so it cannot replace a result
                                // that has already been decided.
                                CloseConnection();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // Reached on empty sql, a missing connection, no row with a non-null type, or a
            // swallowed exception.
            geometryType = null;
            hasZ = null;
            hasM = null;
            srid = null;
            return false;
        }

        /// <summary>
        /// Resolves a table column's geometry type. Names are unquoted, the schema defaults to
        /// UserDefaultSchema, and a missing column name is replaced by the lowest-ordinal column
        /// whose DATA_TYPE equals GeometryFieldType. Exactly one recognised STGeometryType CHECK
        /// constraint on that column decides the type. Otherwise the stored rows are scanned
        /// through RowSetGeometryType, unless fromConstraintOnly asks for Unknown instead.
        /// geometryColumn returns the bare column name that was used.
        /// </summary>
        public override GeometryType TableGeometryType(string tableName, ref string geometryColumn, string tableSchema = null, bool fromConstraintOnly = false)
        {
            if (Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using var getGeometryType = CreateCommand(out bool succeeded, false, null);
                    tableName = UnquoteIdentifier(tableName);
                    if (string.IsNullOrEmpty(tableSchema))
                    {
                        tableSchema = UserDefaultSchema;
                    }
                    else
                    {
                        tableSchema = UnquoteIdentifier(tableSchema);
                    }
                    // Schema and table go in as parameters, so they are compared as values. Both
                    // parameters stay on the command and are reused by the constraint query below.
                    var pSchema = new SqlParameter(ParameterName("tableSchema"), tableSchema);
                    var pTable = new SqlParameter(ParameterName("tableName"), tableName);
                    getGeometryType.Parameters.Add(pSchema);
                    getGeometryType.Parameters.Add(pTable);
                    if (string.IsNullOrEmpty(geometryColumn))
                    {
                        var pGeomType = new SqlParameter(ParameterName("geomType"), GeometryFieldType);
                        getGeometryType.Parameters.Add(pGeomType);
                        getGeometryType.CommandText =
                            "SELECT TOP 1 t1.[COLUMN_NAME] " +
                            "FROM [INFORMATION_SCHEMA].[COLUMNS] t1 " +
                            $"WHERE t1.[TABLE_SCHEMA] = {pSchema.ParameterName} " +
                            $"AND t1.[TABLE_NAME] = {pTable.ParameterName} " +
                            $"AND t1.[DATA_TYPE] = {pGeomType.ParameterName} " +
                            "ORDER BY t1.[ORDINAL_POSITION]";
                        // ExecuteScalar yields null when no column matches, so a table without a
                        // geometry column returns Unknown without scanning any rows.
                        var oGeom = getGeometryType.ExecuteScalar();
                        // Removed because the constraint query that reuses this command does not
                        // reference it.
                        getGeometryType.Parameters.Remove(pGeomType);
                        if (oGeom != null)
                        {
                            geometryColumn = oGeom.ToString();
                        }
                        else
                        {
                            return GeometryType.Unknown;
                        }
                    }
                    else
                    {
                        geometryColumn = UnquoteIdentifier(geometryColumn);
                    }
                    var pColumn = new SqlParameter(ParameterName("columnName"), geometryColumn);
                    getGeometryType.Parameters.Add(pColumn);
                    // Each CHECK_CLAUSE is compared with exact text built around the column name,
                    // such as ([shape].[STGeometryType]()='Point'). The Point form has no spaces
                    // around '=' while the other forms do, and a constraint written any other way
                    // maps to NULL. The PATINDEX filter keeps only clauses that mention
                    // [column].[STGeometryType](), with '[[]' escaping the bracket in the pattern.
                    // The joins tie each constraint to this table and this column.
                    getGeometryType.CommandText =
                        $"SELECT CASE WHEN t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]()=''Point'')' THEN 'Point' " +
                        $"WHEN t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]() = ''MultiPoint'')' THEN 'MultiPoint' " +
                        $"WHEN t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]() LIKE ''%LineString'')' " +
                        $"OR t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]() = ''LineString'')' " +
                        $"OR t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]() = ''MultiLineString'')' THEN 'Polyline' " +
                        $"WHEN t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]() LIKE ''%Polygon'')' " +
                        $"OR t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]() = ''Polygon'')' " +
                        $"OR t1.[CHECK_CLAUSE] = '([' + {pColumn.ParameterName} + '].[STGeometryType]() = ''MultiPolygon'')' THEN 'Polygon' " +
                        $"ELSE NULL " +
                        "END AS [geometryType] " +
                        "FROM [INFORMATION_SCHEMA].[CHECK_CONSTRAINTS] t1 " +
                        "INNER JOIN [INFORMATION_SCHEMA].[CONSTRAINT_TABLE_USAGE] t2 ON t1.[CONSTRAINT_SCHEMA] = t2.[CONSTRAINT_SCHEMA] AND t1.[CONSTRAINT_NAME] = t2.[CONSTRAINT_NAME] " +
                        "INNER JOIN [INFORMATION_SCHEMA].[CONSTRAINT_COLUMN_USAGE] t3 ON t2.[TABLE_SCHEMA] = t3.[TABLE_SCHEMA] AND t2.[TABLE_NAME] = t3.[TABLE_NAME] " +
                        $"AND t1.[CONSTRAINT_SCHEMA] = t3.[CONSTRAINT_SCHEMA] AND t1.[CONSTRAINT_NAME] = t3.[CONSTRAINT_NAME] " +
                        $"WHERE t2.[TABLE_SCHEMA] = {pSchema.ParameterName} AND t2.[TABLE_NAME] = {pTable.ParameterName} AND t3.[COLUMN_NAME] = {pColumn.ParameterName} AND PATINDEX('%[[]' + {pColumn.ParameterName} + '].[[]STGeometryType]()%', t1.[CHECK_CLAUSE]) <> 0";
                    int count = 0;
                    string geomType = null;
                    using (var ct = getGeometryType.ExecuteReader())
                    {
                        while (ct.Read())
                        {
                            if (!ct.IsDBNull(0))
                            {
                                // Stops at the second non-null match. count is then 2, which marks
                                // the constraints as ambiguous without reading further rows.
                                if (count++ != 0)
                                {
                                    break;
                                }
                                geomType = ct.GetString(0);
                            }
                        }
                    }
                    // Zero matches (no recognised constraint) and several matches (for example
                    // separate Point and Polygon constraints, giving count 2) both leave the
                    // constraints unable to decide.
                    if (count != 1)
                    {
                        if (fromConstraintOnly)
                        {
                            return GeometryType.Unknown;
                        }
                        // The nested call finds the connection already open, so it leaves it open.
                        // This method's finally block does the closing. geometryColumn is bare
                        // here, so quoting it once is enough.
                        return RowSetGeometryType($"SELECT {QuoteIdentifier(geometryColumn)} FROM {QualifyTableName(tableSchema, tableName)}", ref geometryColumn);
                    }
                    // geomType can only be 'Point', 'MultiPoint', 'Polyline' or 'Polygon', as
                    // produced by the CASE above.
                    return Extensions.GeometryTypeStringToGeometryType(geomType);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The connection is closed only when it was closed on entry and is open now.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            return GeometryType.Unknown;
        }
        /// <summary>
        /// Returns the geometry type found in a query's geometry column, or Unknown. It uses the
        /// same folding as TryGetRowsetGeometryType but reads only the type. When no column name is
        /// given, the caller's SQL is executed once so GeometryColumn can inspect the reader.
        /// </summary>
        public override GeometryType RowSetGeometryType(string sql, ref string geometryColumn)
        {
            if (!string.IsNullOrEmpty(sql) && Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using var getGeometryType = CreateCommand(out bool succeeded, false, sql);
                    if (string.IsNullOrEmpty(geometryColumn))
                    {
                        // This reader is disposed when the if block ends, before the command
                        // executes again below. That matters because a connection without multiple
                        // active result sets allows only one open reader.
                        using var gtReader = getGeometryType.ExecuteReader();
                        geometryColumn = GeometryColumn(gtReader);
                    }
                    else
                    {
                        geometryColumn = UnquoteIdentifier(geometryColumn);
                    }
                    if (!string.IsNullOrEmpty(geometryColumn))
                    {
                        // The outer SELECT maps every '%LineString' type to 'Polyline' and every
                        // '%Polygon' type to 'Polygon', so MultiPolygon and Polygon rows collapse
                        // into one. NULL geometries are excluded.
                        getGeometryType.CommandText = $"WITH cte AS ({sql})," +
                            $"cte1 AS (SELECT DISTINCT {QuoteIdentifier(geometryColumn)}.STGeometryType() AS [geometryType] " +
                            $"FROM cte WHERE {QuoteIdentifier(geometryColumn)} IS NOT NULL) " +
                            $"SELECT DISTINCT CASE WHEN [geometryType] LIKE N'%LineString' THEN N'Polyline' WHEN [geometryType] LIKE N'%Polygon' THEN N'Polygon' ELSE [geometryType] END AS [geometryType] " +
                            $"FROM cte1";
                        using var gtReader = getGeometryType.ExecuteReader();
                        int count = 0;
                        // The first non-null row returns at once, so a result that mixes kinds
                        // yields whichever row the server sends first.
                        while (gtReader.Read())
                        {
                            if (!gtReader.IsDBNull(0))
                            {
                                if (count++ == 0)
                                {
                                    return Extensions.GeometryTypeStringToGeometryType(gtReader.GetString(0));
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            return GeometryType.Unknown;
        }
        /// <summary>
        /// Resolves a table column's SRID the same way TableGeometryType resolves its type. It
        /// first looks for a single CHECK constraint on [column].[STSrid] and reads the number from
        /// its text. Otherwise it scans the rows through RowSetSrid, unless fromConstraintOnly asks
        /// for null instead. Null also means no geometry column was found, or an exception
        /// occurred.
        /// </summary>
        public override int? TableSrid(string tableName, ref string geometryColumn, string tableSchema = null, bool fromConstraintOnly = false)
        {
            if (Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using var getSrid = CreateCommand(out bool succeeded, false, null);
                    OpenConnectionInternal();
                    tableName = UnquoteIdentifier(tableName);
                    if (string.IsNullOrEmpty(tableSchema))
                    {
                        tableSchema = UserDefaultSchema;
                    }
                    else
                    {
                        tableSchema = UnquoteIdentifier(tableSchema);
                    }
                    var pSchema = new SqlParameter(ParameterName("tableSchema"), tableSchema);
                    var pTable = new SqlParameter(ParameterName("tableName"), tableName);
                    getSrid.Parameters.Add(pSchema);
                    getSrid.Parameters.Add(pTable);
                    if (string.IsNullOrEmpty(geometryColumn))
                    {
                        var pGeomType = new SqlParameter(ParameterName("geomType"), GeometryFieldType);
                        getSrid.Parameters.Add(pGeomType);
                        getSrid.CommandText =
                            "SELECT TOP 1 t1.[COLUMN_NAME] " +
                            "FROM [INFORMATION_SCHEMA].[COLUMNS] t1 " +
                            $"WHERE t1.[TABLE_SCHEMA] = {pSchema.ParameterName} " +
                            $"AND t1.[TABLE_NAME] = {pTable.ParameterName} " +
                            $"AND t1.[DATA_TYPE] = {pGeomType.ParameterName} " +
                            "ORDER BY t1.[ORDINAL_POSITION]";
                        var oGeom = getSrid.ExecuteScalar();
                        getSrid.Parameters.Remove(pGeomType);
                        if (oGeom != null)
                        {
                            geometryColumn = oGeom.ToString();
                        }
                        else
                        {
                            // No column of GeometryFieldType exists on the table, so there is no
                            // SRID to report.
                            return null;
                        }
                    }
                    else
                    {
                        geometryColumn = UnquoteIdentifier(geometryColumn);
                    }
                    var pColumn = new SqlParameter(ParameterName("columnName"), geometryColumn);
                    getSrid.Parameters.Add(pColumn);
                    // The SRID is the text between '=(' and '))', cast to int. Trace for
                    // ([g].[STSrid]=(1234)): '=(' starts at position 14, so SUBSTRING begins at
                    // 16. '))' is at 20, so the length is 20-14-2 = 4, giving '1234'. The PATINDEX
                    // filter keeps only clauses that mention [column].[STSrid].
                    getSrid.CommandText = "SELECT CAST(SUBSTRING(t1.[CHECK_CLAUSE],PATINDEX('%=(%',t1.[CHECK_CLAUSE])+2,PATINDEX('%))%',t1.[CHECK_CLAUSE])-PATINDEX('%=(%',t1.[CHECK_CLAUSE])-2) AS int) AS [srid] " +
                        "FROM [INFORMATION_SCHEMA].[CHECK_CONSTRAINTS] t1 " +
                        "INNER JOIN [INFORMATION_SCHEMA].[CONSTRAINT_TABLE_USAGE] t2 ON t1.[CONSTRAINT_SCHEMA] = t2.[CONSTRAINT_SCHEMA] AND t1.[CONSTRAINT_NAME] = t2.[CONSTRAINT_NAME] " +
                        "INNER JOIN [INFORMATION_SCHEMA].[CONSTRAINT_COLUMN_USAGE] t3 ON t2.[TABLE_SCHEMA] = t3.[TABLE_SCHEMA] AND t2.[TABLE_NAME] = t3.[TABLE_NAME] " +
                        $"AND t1.[CONSTRAINT_SCHEMA] = t3.[CONSTRAINT_SCHEMA] AND t1.[CONSTRAINT_NAME] = t3.[CONSTRAINT_NAME] " +
                        $"WHERE t2.[TABLE_SCHEMA] = {pSchema.ParameterName} AND t2.[TABLE_NAME] = {pTable.ParameterName} AND t3.[COLUMN_NAME] = {pColumn.ParameterName} AND PATINDEX('%[[]' + {pColumn.ParameterName} + '].[[]STSrid]%', t1.[CHECK_CLAUSE]) <> 0";
                    int count = 0;
                    int? srid = null;
                    using (var ct = getSrid.ExecuteReader())
                    {
                        while (ct.Read())
                        {
                            // A NULL value ends the loop. If it is the first row, count stays 0
                            // and the rows are scanned instead.
                            if (ct.IsDBNull(0))
                            {
                                break;
                            }
                            if (count++ != 0)
                            {
                                break;
                            }
                            srid = ct.GetInt32(0);
                        }
                    }
                    // Falls back when there is no constraint, more than one constraint, a null
                    // value, or a non-positive SRID such as 0.
                    if (count != 1 || !srid.HasValue || srid.Value <= 0)
                    {
                        if (fromConstraintOnly)
                        {
                            return null;
                        }
                        // The nested call leaves the connection open, because it was already open
                        // when that call began.
                        return RowSetSrid($"SELECT {QuoteIdentifier(geometryColumn)} FROM {QualifyTableName(tableSchema, tableName)}", ref geometryColumn);
                    }
                    return srid;
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the STSrid of the first non-null geometry among the distinct SRIDs in the
        /// query's geometry column, or null. If geometryColumn is empty, it is detected by
        /// executing the query once. When geometries with different SRIDs are mixed, whichever
        /// distinct value the server sends first is returned.
        /// </summary>
        public override int? RowSetSrid(string sql, ref string geometryColumn)
        {
            if (Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using var getSrid = CreateCommand(out bool succeeded, false, sql);
                    if (string.IsNullOrEmpty(geometryColumn))
                    {
                        // Disposed at the end of this block, so no reader is open when the command
                        // runs again with the SRID query.
                        using var gtReader = getSrid.ExecuteReader();
                        geometryColumn = GeometryColumn(gtReader);
                    }
                    else
                    {
                        geometryColumn = UnquoteIdentifier(geometryColumn);
                    }
                    if (!string.IsNullOrEmpty(geometryColumn))
                    {
                        // DISTINCT reduces the scan to one row per SRID value. NULL geometries are
                        // skipped, since they have no SRID.
                        getSrid.CommandText = $"WITH cte AS ({sql}) " +
                            $"SELECT DISTINCT {QuoteIdentifier(geometryColumn)}.[STSrid] " +
                            $"FROM cte WHERE {QuoteIdentifier(geometryColumn)} IS NOT NULL";
                        using var gtReader = getSrid.ExecuteReader();
                        int count = 0;
                        while (gtReader.Read())
                        {
                            if (!gtReader.IsDBNull(0))
                            {
                                if (count++ == 0)
                                {
                                    return gtReader.GetInt32(0);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Computes the next object id as MAX(IdColumn)+1, but only when the id column is not an
        /// identity column. For an identity column the server assigns ids, so null is returned. For
        /// a view, the base table behind the id column is found first, following views built on
        /// other views. The tuple holds the next id, or null, together with the resolved base table
        /// info, which stays null for non-view sources.
        /// </summary>
        public override async Task<Tuple<long?, GISquirrelTableInfo>> NextOid(GISquirrelTableInfo tableInfo)
        {
            GISquirrelTableInfo baseTableInfo = null;
            GISquirrelTableInfo tbiCount = null;
            if (tableInfo != null && Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    if (tableInfo.DataSourceType == DataSourceType.View)
                    {
                        // The view schema and view name parameters are overwritten inside the loop
                        // below to step down a chain of views.
                        var pView = CreatePositionalParameter(SqlDbType.NVarChar, 1, "nspname", tableInfo.DataSourceSchema);
                        var pTable = CreatePositionalParameter(SqlDbType.NVarChar, 2, "relname", tableInfo.DataSource);
                        var pColumn = CreatePositionalParameter(SqlDbType.NVarChar, 3, "attname", tableInfo.IdColumn);
                        // For the view's id column, returns the catalog, schema and name of the
                        // object the column comes from, whether that column is an identity, and
                        // whether that object is itself a view.
                        using var cmd = CreateCommand(out bool succeeded, false, "SELECT vcu.[TABLE_CATALOG],vcu.[TABLE_SCHEMA],vcu.[TABLE_NAME],c.[is_identity],OBJECTPROPERTY(OBJECT_ID(QUOTENAME(vcu.[TABLE_SCHEMA]) + '.' + QUOTENAME(vcu.[TABLE_NAME])), 'IsView') AS is_view " +
                            "FROM [INFORMATION_SCHEMA].[VIEW_COLUMN_USAGE] vcu " +
                            "JOIN [sys].[columns] c ON OBJECT_ID(QUOTENAME(vcu.[TABLE_SCHEMA]) + '.' + QUOTENAME(vcu.[TABLE_NAME])) = c.[object_id] AND vcu.[COLUMN_NAME] = c.[name] " +
                            $"WHERE vcu.VIEW_SCHEMA = {pView.ParameterName} AND vcu.VIEW_NAME = {pTable.ParameterName} AND vcu.COLUMN_NAME = {pColumn.ParameterName}");
                        cmd.Parameters.AddRange(new SqlParameter[] { pView, pTable, pColumn });
                        // Each pass reads only the first row. If the source is another view, the
                        // parameters are retargeted to it and the query runs again, after the
                        // previous reader has been disposed at the end of the loop body. Otherwise
                        // the base table is recorded. The break also ends the loop when no row is
                        // found.
                        while (baseTableInfo == null)
                        {
                            using var reader = cmd.ExecuteReader();
                            if (reader.Read())
                            {
                                // An is_view value of 1 means the id column comes from another
                                // view, so the next pass queries that view.
                                if (reader.SafeGetShort(4) == 1)
                                {
                                    pView.Value = reader.SafeGetString(1);
                                    pTable.Value = reader.SafeGetString(2);
                                    continue;
                                }
                                baseTableInfo = new GISquirrelTableInfo()
                                {
                                    DataSourceCatalog = reader.SafeGetString(0),
                                    DataSourceSchema = reader.SafeGetString(1),
                                    DataSource = reader.SafeGetString(2),
                                    IdColumn = tableInfo.IdColumn
                                };
                                // A non-identity base column needs MAX+1. For an identity column,
                                // tbiCount stays null, so the id is null while baseTableInfo is
                                // still returned.
                                if (reader.SafeGetShort(3) == 0)
                                {
                                    tbiCount = baseTableInfo;
                                }
                            }
                            break;
                        }
                    }
                    else
                    {
                        // The schema-qualified table name is passed so OBJECT_ID can resolve it on
                        // the server.
                        var pSequence = CreatePositionalParameter(SqlDbType.NVarChar, 1, "sequence", QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource));
                        var pColumnSeq = CreatePositionalParameter(SqlDbType.NVarChar, 4, "attname", tableInfo.IdColumn);
                        // Counts non-identity columns with this name on the table. A non-zero count
                        // makes the method compute MAX+1. That means the id column exists and is
                        // not an identity column.
                        using var cmd = CreateCommand(out bool success, false, "SELECT COUNT(*) AS N FROM [sys].[objects] o JOIN [sys].[columns] c ON o.[object_id] = c.[object_id] WHERE c.[is_identity] <> 1 AND o.[object_id] = OBJECT_ID(" +
                            $"{pSequence.ParameterName}) AND c.[name] = {pColumnSeq.ParameterName}");
                        cmd.Parameters.AddRange(new SqlParameter[] { pSequence, pColumnSeq });
                        if (Convert.ToInt32(await cmd.ExecuteScalarAsync()) != 0)
                        {
                            tbiCount = tableInfo;
                        }
                    }
                    if (tbiCount != null)
                    {
                        // The quoted id column serves as both the aggregated expression and the
                        // result alias.
                        var oSeq = QuoteIdentifier(tableInfo.IdColumn);
                        using var cl = CreateCommand(out bool commandCreated, false, $"SELECT COALESCE(MAX({oSeq}), 0) + 1 AS {oSeq} " +
                            $"FROM {QualifyTableName(tbiCount.DataSourceSchema, tbiCount.DataSource)}");
                        // An empty table makes MAX return NULL, which is treated as 0 so the
                        // first id is 1. For a table whose highest id is 41, the result is 42.
                        return Tuple.Create<long?, GISquirrelTableInfo>(Convert.ToInt64(await cl.ExecuteScalarAsync()), baseTableInfo);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The connection is closed only if this call opened it, including after the
                    // early return above.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                CloseConnection();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // Reached for identity columns, unresolved views, tables without a matching id column,
            // or swallowed exceptions. For views, baseTableInfo may still be filled in.
            return Tuple.Create<long?, GISquirrelTableInfo>(null, baseTableInfo);
        }

        /// <summary>
        /// Maps an Esri field type to a SQL Server column type name. An empty string means there is
        /// no mapping: Blob, Raster, unlisted types, and strings whose TextFieldType has no length
        /// part. Double and Single both map to float, and OID maps to int. Exceptions, for example
        /// from a non-numeric length, reach the caller.
        /// </summary>
        public override string EsriToDbFieldType(FieldType fieldType, int fieldLength = 0)
        {
            try
            {
                switch (fieldType)
                {
                    case FieldType.Blob:
                    case FieldType.Raster:
                        return string.Empty;
                    case FieldType.GUID:
                    case FieldType.GlobalID:
                        return "uniqueidentifier";
                    case FieldType.Date:
                        return "datetime2";
                    case FieldType.Double:
                        return "float";
                    case FieldType.Single:
                        return "float";
                    case FieldType.Geometry:
                        return GeometryFieldType;
                    case FieldType.Integer:
                        return "int";
                    case FieldType.SmallInteger:
                        return "smallint";
                    case FieldType.OID:
                        return "int";
                    case FieldType.String:
                        {
                            // A zero or negative length keeps TextFieldType exactly as configured.
                            if (fieldLength <= 0)
                            {
                                return TextFieldType;
                            }
                            // The base type is the text before the character that precedes the
                            // captured length, trimmed and upper-cased. For instance, if the
                            // length group captured 'max' in 'nvarchar(max)', the base type would
                            // be 'NVARCHAR'.
                            var match = _textFieldTypeSplitRegex.Match(TextFieldType);
                            if (match.Groups["length"].Success)
                            {
                                var t = TextFieldType.Substring(0, match.Groups["length"].Index - 1).Trim().ToUpper();
                                var l = match.Groups["length"].Value;
                                if (l.ToUpper() == "MAX")
                                {
                                    // Lengths beyond the sized limit (4000 for NVARCHAR, 8000 for
                                    // VARCHAR) keep the MAX type below 2^31 characters and become
                                    // NTEXT from there on. For example, 5000 with NVARCHAR(MAX)
                                    // returns TextFieldType unchanged, while 255 returns 'NVARCHAR
                                    // (255)'. Other base types always get the sized form.
                                    if ((t == "NVARCHAR" && fieldLength > 4000) || (t == "VARCHAR" && fieldLength > 8000))
                                    {
                                        return fieldLength < Math.Pow(2, 31) ? TextFieldType : "NTEXT";
                                    }
                                    return $"{t} ({fieldLength})";
                                }
                                _ = Convert.ToInt32(l);
                                // With a numeric length, requests up to that length get the sized
                                // form and longer ones become NTEXT. For example, with a
                                // configured length of 500, 300 gives 'T (300)' with the base type
                                // in place of T, and 600 gives NTEXT.
                                return fieldLength <= Convert.ToInt32(l) ? $"{t} ({fieldLength})" : "NTEXT";
                            }
                            // Without a length group the switch is left, and the method returns an
                            // empty string.
                            break;
                        }
                    case FieldType.XML:
                        return XMLDataType;
                    default:
                        break;
                }
                return string.Empty;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
