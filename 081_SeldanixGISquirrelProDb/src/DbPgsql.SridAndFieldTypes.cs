/*
 * Looks up geometry metadata and id values in a PostgreSQL/PostGIS database, and maps ArcGIS field
 * types to Npgsql types, SQL type names and .NET types. RowSetGeometryType, RowSetSrid and
 * TableSrid build SQL in one of two ways: they wrap the caller's query in a CTE, or they query
 * pg_catalog tables. TableSrid falls back to RowSetSrid when the catalog answer is missing or
 * ambiguous. NextOid walks view dependencies down to a base table and computes MAX+1 when no
 * sequence supplies ids. DeleteTable drops a table and its metadata row. Each of these database
 * methods records the connection state on entry and closes the connection in finally only if it
 * was closed before, so nested calls share one open connection, and exceptions are caught and
 * turned into null, Unknown or an empty result rather than thrown.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ICSharpCode.SharpZipLib.Zip;
using Npgsql;
using Npgsql.PostgresTypes;
using Npgsql.Schema;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Xml;
using System.Text;
using System.Threading.Tasks;
using NetTopologySuite.Geometries;
using NetTopologySuite.Utilities;
using NetTopologySuite.Algorithm;
using NetTopologySuite.IO;
using GeometryType = ArcGIS.Core.Geometry.GeometryType;
using Oid = System.Int64;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        #region Override members.
        /// <summary>
        /// Returns the geometry type of a query's result set. With no geometryColumn given, it
        /// finds the column and type itself and writes the column name back through the ref
        /// parameter. With a column given, it asks the server for the distinct geometry types in
        /// that column. Any exception, or a result with no non-null geometry, gives
        /// GeometryType.Unknown.
        /// </summary>
        public override GeometryType RowSetGeometryType(string sql, ref string geometryColumn)
        {
            // A null or empty query, or no connection, skips all database work and goes straight
            // to returning Unknown.
            if (!string.IsNullOrEmpty(sql) && this?.Connection != null)
            {
                // The state on entry decides in finally whether this call closes the connection,
                // so a caller that already had the connection open keeps it open afterwards.
                ConnectionState previousConnectionState = this.Connection.State;

                try
                {
                    this.OpenConnectionInternal();

                    // The transactional flag from CreateCommand is discarded, so this method never
                    // commits or rolls back anything of its own.
                    using (NpgsqlCommand command = CreateCommand(out bool _))
                    {
                        if (string.IsNullOrEmpty(geometryColumn))
                        {
                            // Wrapping the caller's SQL in a CTE with LIMIT 1 hands
                            // FindGeometryColumn a command that returns at most one row. The
                            // caller's query must therefore be a single statement that is valid
                            // inside WITH ... AS (...).
                            command.CommandText = $"WITH cte AS ({sql}) SELECT * FROM cte LIMIT 1";
                            // FindGeometryColumn supplies both the column name, stored back into
                            // the ref parameter, and the geometry type; its other two outputs are
                            // not used here.
                            geometryColumn = FindGeometryColumn(command, out GeometryType geometryType, out _, out _);

                            return geometryType;
                        }
                        else
                        {
                            // The ref parameter is replaced by its unquoted form, even if the
                            // query below then fails, and the name is re-quoted with
                            // QuoteIdentifier wherever it appears in SQL.
                            geometryColumn = UnquoteIdentifier(geometryColumn);
                            // The server folds type names into ArcGIS families. Anything ending in
                            // LineString, such as ST_LineString or ST_MultiLineString, becomes
                            // 'Polyline', and anything ending in Polygon becomes 'Polygon'. Other
                            // names, such as ST_Point, pass through unchanged for
                            // GeometryTypeStringToGeometryType to convert. NULL geometries are
                            // filtered out, so a column holding only NULLs yields no rows.
                            command.CommandText = $"WITH cte AS ({sql}),cte1 AS (SELECT DISTINCT ST_GeometryType({QuoteIdentifier(geometryColumn)}) AS geometryType " +
                                $"FROM cte WHERE {QuoteIdentifier(geometryColumn)} IS NOT NULL) " +
                                $"SELECT DISTINCT CASE WHEN geometryType LIKE '%LineString' THEN 'Polyline' " +
                                $"WHEN geometryType LIKE '%Polygon' THEN 'Polygon' ELSE geometryType END AS geometryType FROM cte1";

                            using (NpgsqlDataReader dataReader = command.ExecuteReader(CommandBehavior.Default))
                            {
                                // Only the first non-null row matters, because it returns at once.
                                // When the set holds several distinct types, the one returned
                                // depends on row order, which the query does not fix.
                                for (int nRow = 0; (dataReader.Read());)
                                {
                                    if (!dataReader.IsDBNull(0))
                                    {
                                        if (nRow++ == 0)
                                        {
                                            return dataReader.GetString(0).GeometryTypeStringToGeometryType();
                                        }
                                    }
                                }
                            }
                        }
                    }   // using...
                }
                catch (Exception)
                {
                }   // try...catch...
                finally
                {
                    // Only a connection this call opened is closed. The close is wrapped so that
                    // an error while closing cannot replace the value the method is returning.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                this.CloseConnection();
                            }
                            catch
                            {
                            }
                        }
                    }
                }   // try...catch...finally...
            }

            // Reached when input is missing, when an exception was swallowed above, or when the
            // distinct-type query returned no non-null row.
            return GeometryType.Unknown;
        }   // RowSetGeometryType().
            /// <summary>
            /// Get SRID property defined in a database table using DBMS specific SQL queries.
            /// </summary>
            /// <param name="tableName">Name of the table.</param>
            /// <param name="geometryColumn">Name of the column holding geometry data.</param>
            /// <param name="tableSchema">Name of the schema or owner to which the table belongs.</param>
            /// <param name="fromConstraintOnly">If true then attempt to determine SRID from database constraint only.</param>
            /// <returns>Database table SRID property or null on error.</returns>
        public override int? TableSrid(string tableName, ref string geometryColumn, string tableSchema = null, bool fromConstraintOnly = false)
        {
            // Looks up the SRID of a table's geometry column in the system catalogs, first finding
            // the column when none is named. Unless fromConstraintOnly is set, it falls back to
            // reading the stored geometries through RowSetSrid. The result is null when there is
            // no connection, no matching geometry column, an exception, or no usable SRID.
            if (Connection != null)
            {
                // This uses the same open/close bookkeeping as RowSetGeometryType. The nested
                // RowSetSrid call below sees the connection already open, so it leaves closing to
                // this method's finally block.
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    using (NpgsqlCommand command = CreateCommand(out bool _))
                    {
                        // Names are unquoted because they are bound as parameters and compared
                        // with catalog columns such as pg_class.relname and pg_namespace.nspname,
                        // which hold bare names.
                        tableName = UnquoteIdentifier(tableName);

                        if (String.IsNullOrEmpty(tableSchema))
                        {
                            // With no schema given, the user's default schema is used, both for
                            // the catalog filters and for the qualified table name in the fallback
                            // query.
                            tableSchema = UserDefaultSchema;
                        }
                        else
                        {
                            tableSchema = UnquoteIdentifier(tableSchema);
                        }   // if...else...

                        // The geometry type name comes from EsriToDbFieldType, which returns
                        // GeometryFieldType for geometry fields.
                        string geomType = EsriToDbFieldType(FieldType.Geometry, 0);

                        // Builds a regular expression that accepts the type name with or without
                        // an ST_ prefix. For example, geometry becomes (ST_)*geometry, and
                        // ST_Geometry or st_geometry has its three-character prefix removed and
                        // becomes (ST_)*Geometry or (ST_)*geometry.
                        if (!geomType.StartsWith("ST_", StringComparison.InvariantCultureIgnoreCase))
                        {
                            geomType = $"(ST_)*{geomType}";
                        }
                        else
                        {
                            geomType = $"(ST_)*{geomType.Remove(0, 3)}";
                        }

                        // All three parameters are created up front. The schema and table
                        // parameters serve both the column lookup and the SRID queries that
                        // follow.
                        var tableSchemaParameter = CreateParameter("tableSchema", NpgsqlDbType.Varchar, tableSchema);
                        var tableNameParameter = CreateParameter("tableName", NpgsqlDbType.Varchar, tableName);
                        var geomTypeParameter = CreateParameter("geomType", NpgsqlDbType.Varchar, geomType);

                        command.Parameters.AddRange(new NpgsqlParameter[]
                        {
                            tableSchemaParameter,
                            tableNameParameter,
                            geomTypeParameter
                        });

                        // Without a column name, the method takes the first non-dropped column of
                        // the table whose type name matches the pattern; ~* is PostgreSQL's
                        // case-insensitive regular-expression match.
                        if (string.IsNullOrEmpty(geometryColumn))
                        {
                            command.CommandText = "SELECT a.attname FROM pg_attribute a " +
                                "JOIN pg_class c ON a.attrelid = c.oid " +
                                "JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                "JOIN pg_type t ON a.atttypid = t.oid " +
                                $"WHERE t.typname ~* {geomTypeParameter.ParameterName} " +
                                $"AND NOT a.attisdropped " +
                                $"AND n.nspname = {tableSchemaParameter.ParameterName} " +
                                $"AND c.relname = {tableNameParameter.ParameterName} " +
                                "LIMIT 1";

                            // ExecuteScalar gives null when the table has no column of a matching
                            // type, and that ends the method with null.
                            object result = command.ExecuteScalar();

                            // The pattern parameter is taken off the command before the SRID
                            // queries, which reference only the schema, table and column
                            // parameters.
                            command.Parameters.Remove(geomTypeParameter);

                            if (result != null)
                            {
                                // The found name is written back through the ref parameter, so the
                                // caller learns which column was used.
                                geometryColumn = result.ToString();
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            geometryColumn = UnquoteIdentifier(geometryColumn);
                        }

                        // Both paths leave geometryColumn unquoted at this point, ready to bind as
                        // the columnName parameter.
                        var columnNameParameter = CreateParameter("columnName", NpgsqlDbType.Varchar, geometryColumn);

                        command.Parameters.Add(columnNameParameter);

                        // For PostGIS major version 2 and later, two sources are combined. cte1
                        // reads the SRID from the column's type modifier with postgis_typmod_srid.
                        // cte2 takes the first run of digits in a check constraint whose
                        // definition mentions srid; for example, a definition ending in = 4326
                        // yields 4326. UNION removes duplicates, so sources that agree give a
                        // single row.
                        if (_postGisVersionMajor >= 2)
                        {
                            command.CommandText =
                                "WITH cte1 AS (" +
                                    "SELECT postgis_typmod_srid(a.atttypmod) AS srid FROM pg_attribute a " +
                                    "JOIN pg_class c ON a.attrelid = c.oid " +
                                    "JOIN pg_namespace nsp ON c.relnamespace = nsp.oid " +
                                    $"WHERE nsp.nspname = {tableSchemaParameter.ParameterName} " +
                                    $"AND c.relname = {tableNameParameter.ParameterName} " +
                                    $"AND a.attname = {columnNameParameter.ParameterName} " +
                                    "ORDER BY a.attnum " +
                                    "LIMIT 1" +
                                $"),cte2 AS (" +
                                    "SELECT substring(l.consrc FROM '\\d+')::integer AS srid " +
                                    "FROM pg_constraint cons " +
                                    "JOIN pg_class c ON cons.conrelid = c.oid " +
                                    "JOIN pg_namespace nsp ON c.relnamespace = nsp.oid " +
                                    "JOIN pg_attribute a ON c.oid = a.attrelid AND cons.conkey[1] = a.attnum," +
                                    "LATERAL (SELECT pg_get_constraintdef(cons.oid) AS consrc) l " +
                                    "WHERE cons.contype = 'c' AND l.consrc ~* 'srid' " +
                                    $"AND nsp.nspname = {tableSchemaParameter.ParameterName} " +
                                    $"AND c.relname = {tableNameParameter.ParameterName} " +
                                    $"AND a.attname = {columnNameParameter.ParameterName} " +
                                    "ORDER BY a.attnum " +
                                    "LIMIT 1" +
                                ") " +
                                $"SELECT cte1.srid FROM cte1 UNION SELECT cte2.srid FROM cte2";
                        }
                        else
                        {
                            // Older versions have no SRID in the type modifier, so only a check
                            // constraint mentioning srid is consulted.
                            command.CommandText =
                                "SELECT substring(l.consrc FROM '\\d+')::integer AS srid " +
                                "FROM pg_constraint cons " +
                                "JOIN pg_class c ON cons.conrelid = c.oid " +
                                "JOIN pg_namespace nsp ON c.relnamespace = nsp.oid " +
                                "JOIN pg_attribute a ON c.oid = a.attrelid AND cons.conkey[1] = a.attnum," +
                                "LATERAL (SELECT pg_get_constraintdef(cons.oid) AS consrc) l " +
                                "WHERE cons.contype = 'c' AND l.consrc ~* 'srid' " +
                                $"AND nsp.nspname = {tableSchemaParameter.ParameterName} " +
                                $"AND c.relname = {tableNameParameter.ParameterName} " +
                                $"AND a.attname = {columnNameParameter.ParameterName} " +
                                "ORDER BY a.attnum " +
                                "LIMIT 1";
                        }

                        // nRow counts the non-null SRID rows, and srid keeps the first value read.
                        int nRow = 0;
                        int? srid = null;

                        using (NpgsqlDataReader dataReader = command.ExecuteReader(CommandBehavior.Default))
                        {
                            while (dataReader.Read())
                            {
                                if (!dataReader.IsDBNull(0))
                                {
                                    // A second non-null row ends the loop with nRow at 2, which
                                    // marks the catalog answer as ambiguous.
                                    if (nRow++ != 0)
                                    {
                                        break;
                                    }

                                    srid = dataReader.GetInt32(0);
                                }
                            }
                        }

                        // The catalog answer is used only when exactly one positive SRID came
                        // back. For example, typmod 4326 and a constraint of 4326 union into one
                        // row, and 4326 is returned. Typmod 0 with no constraint gives one row of
                        // 0, and typmod 0 with a 4326 constraint gives two rows; both of these
                        // cases fall through.
                        if ((nRow != 1) || (!srid.HasValue) || (srid <= 0))
                        {
                            // With fromConstraintOnly set, the method reports null instead of
                            // reading any table data.
                            if (fromConstraintOnly)
                            {
                                return null;
                            }

                            // Falls back to the SRID of the stored geometries themselves,
                            // selecting only the geometry column from the schema-qualified table;
                            // geometryColumn is passed along so RowSetSrid does not search for a
                            // column again.
                            return RowSetSrid($"SELECT {QuoteIdentifier(geometryColumn)} " + $"FROM {QualifyTableName(tableSchema, tableName)}", ref geometryColumn);
                        }

                        return srid;
                    }   // using...
                }
                catch (Exception)
                {
                }   // try...catch...
                finally
                {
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
                }   // try...catch...finally...
            }

            // Reached when there is no connection or an exception was swallowed above.
            return null;
        }   // TableSrid()

        /// <summary>
        /// Returns the SRID of the geometries in a query's result set. With no column named,
        /// FindGeometryColumn reports the SRID. Otherwise the distinct ST_Srid values of the
        /// non-null geometries are read, and the first one is returned. The result is null when
        /// there is no connection, no such row, or an exception was swallowed.
        /// </summary>
        public override int? RowSetSrid(string sql, ref string geometryColumn)
        {
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // The command carries the caller's SQL unchanged, without the LIMIT 1 wrapper
                    // that RowSetGeometryType adds, and that is the command handed to
                    // FindGeometryColumn.
                    using (NpgsqlCommand command = CreateCommand(out bool _, false, sql))
                    {
                        if (string.IsNullOrEmpty(geometryColumn))
                        {
                            // Only the SRID output is kept; the geometry type and the nullable
                            // flag are discarded, and geometryColumn is left as it was.
                            FindGeometryColumn(command, out GeometryType _, out bool? _, out int? srid);

                            return srid;
                        }
                        else
                        {
                            // DISTINCT over ST_Srid gives one row per SRID present. NULL
                            // geometries are filtered out so they cannot add a NULL SRID row.
                            command.CommandText = $"WITH cte AS ({sql}) " +
                                $"SELECT DISTINCT ST_Srid({QuoteIdentifier(geometryColumn)}) " +
                                $"FROM cte WHERE {QuoteIdentifier(geometryColumn)} IS NOT NULL";

                            using (NpgsqlDataReader dataReader = command.ExecuteReader(CommandBehavior.Default))
                            {
                                // As in RowSetGeometryType, the first non-null row returns
                                // immediately. With mixed SRIDs, which one comes first is not
                                // fixed by the query.
                                for (int nRow = 0; (dataReader.Read());)
                                {
                                    if (!dataReader.IsDBNull(0))
                                    {
                                        if (nRow++ == 0)
                                        {
                                            return dataReader.GetInt32(0);
                                        }
                                    }
                                }
                            }
                        }
                    }   // using...
                }
                catch (Exception)
                {
                }   // try...catch...
                finally
                {
                    // A connection that was already open on entry, as when TableSrid calls this
                    // method, is left open for the caller.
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
                }   // try...catch...finally...
            }

            return null;
        }   // RowSetSrid()

        /// <summary>
        /// Get next read-only oid of a source dataset.
        /// </summary>
        /// <param name="tableInfo">Source dataset.</param>
        /// <returns>Read-only next oid of the specified dataset.</returns>
        public override async Task<Tuple<long?, GISquirrelTableInfo>> NextOid(GISquirrelTableInfo tableInfo)
        {
            // baseTableInfo is filled only on the view path and is returned with the id, so the
            // caller learns which table lies beneath the view. tbiCount names the table whose
            // maximum id is read, and it stays null when a sequence supplies the ids.
            GISquirrelTableInfo baseTableInfo = null;
            GISquirrelTableInfo tbiCount = null;

            if ((tableInfo != null) && (Connection != null))
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // For a view, the id column is traced through
                    // information_schema.view_column_usage to the relation it comes from,
                    // repeating while that relation is itself a view.
                    if (tableInfo.DataSourceType == DataSourceType.View)
                    {
                        // The positional parameters are numbered 1 to 3 in the same order in which
                        // they appear in the SQL and are added to the collection.
                        NpgsqlParameter schema = CreatePositionalParameter(NpgsqlDbType.Name, 1, "nspname", tableInfo.DataSourceSchema);
                        NpgsqlParameter relname = CreatePositionalParameter(NpgsqlDbType.Name, 2, "relname", tableInfo.DataSource);
                        NpgsqlParameter attname = CreatePositionalParameter(NpgsqlDbType.Name, 3, "attname", tableInfo.IdColumn);
                        // The columns come back in this order: catalog, schema, table, whether
                        // pg_get_serial_sequence finds a sequence for the source column on the
                        // quoted schema.table name, and whether the source relation's relkind is
                        // 'v'.
                        string lastViewColumnsSql = $"SELECT vcu.table_catalog,vcu.table_schema,vcu.table_name," +
                            $"pg_get_serial_sequence(concat_ws('.', quote_ident(vcu.table_schema), quote_ident(vcu.table_name)), vcu.column_name) IS NOT NULL AS is_identity," +
                            $"c.relkind = 'v' AS is_view " +
                            $"FROM information_schema.view_column_usage vcu " +
                            $"JOIN pg_namespace n ON vcu.table_schema = n.nspname " +
                            $"JOIN pg_class c ON c.relnamespace = n.oid AND vcu.table_name = c.relname " +
                            $"WHERE vcu.view_schema = {schema.ParameterName} " +
                            $"AND vcu.view_name = {relname.ParameterName} " +
                            $"AND vcu.column_name = {attname.ParameterName}";

                        using (NpgsqlCommand command = CreateCommand(out bool _, false, lastViewColumnsSql))
                        {
                            command.Parameters.AddRange(new NpgsqlParameter[]
                            {
                                schema,
                                relname,
                                attname
                            });

                            // Each pass reruns the same command with the current schema and
                            // relation values. For example, with view v1 over view v2 over table
                            // t, the first pass finds v2, rebinds the parameters and loops; the
                            // second pass finds t and fills baseTableInfo, which ends the loop.
                            while (baseTableInfo == null)
                            {

                                using (NpgsqlDataReader dataReader = command.ExecuteReader(CommandBehavior.Default))
                                {
                                    if (dataReader.Read())
                                    {
                                        // A view source rebinds schema and relation and continues,
                                        // which disposes the reader before the next pass. The
                                        // column name parameter stays the same at every level.
                                        if (dataReader.GetBoolean(4))   // is_view.
                                        {
                                            schema.Value = dataReader.SafeGetString(1);
                                            relname.Value = dataReader.SafeGetString(2);

                                            continue;
                                        }

                                        // The catalog, schema and table come from the usage row,
                                        // while the id column name is copied from the original
                                        // view.
                                        baseTableInfo = new GISquirrelTableInfo
                                        {
                                            DataSourceCatalog = dataReader.SafeGetString(0),
                                            DataSourceSchema = dataReader.SafeGetString(1),
                                            DataSource = dataReader.SafeGetString(2),
                                            IdColumn = tableInfo.IdColumn
                                        };

                                        // A sequence-backed column leaves tbiCount null. No MAX+1
                                        // is then computed, and the result carries a null id
                                        // together with the base table.
                                        if (dataReader.GetBoolean(3))   // is_identity.
                                        {
                                            break;
                                        }

                                        // Without a sequence, the base table becomes the relation
                                        // whose maximum id is read below.
                                        tbiCount = baseTableInfo;
                                    }
                                    else
                                    {
                                        // A missing usage row ends the walk with baseTableInfo
                                        // still null, which gives a null id and a null table.
                                        break;
                                    }
                                }
                            }   // while...
                        }
                    }
                    else
                    {
                        // For any source that is not a view, the qualified table name is the
                        // relation passed to pg_get_serial_sequence, and the parameters take
                        // positions 1 to 4 in SQL order.
                        NpgsqlParameter sequence = CreatePositionalParameter(NpgsqlDbType.Varchar, 1, "sequence", QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource));
                        NpgsqlParameter schema = CreatePositionalParameter(NpgsqlDbType.Name, 2, "nspname", tableInfo.DataSourceSchema);
                        NpgsqlParameter relname = CreatePositionalParameter(NpgsqlDbType.Name, 3, "relname", tableInfo.DataSource);
                        NpgsqlParameter attname = CreatePositionalParameter(NpgsqlDbType.Name, 4, "attname", tableInfo.IdColumn);
                        // count(*) is 1 when the named column exists and has a serial sequence,
                        // and 0 otherwise; attnum > 0 leaves out system columns.
                        string identityAttSql = $"SELECT count(*) AS N FROM pg_attribute a " +
                            $"JOIN pg_class c ON a.attrelid = c.oid " +
                            $"JOIN pg_namespace n ON c.relnamespace = n.oid " +
                            $"WHERE a.attnum > 0 AND NOT a.attisdropped AND " +
                            $"pg_get_serial_sequence({sequence.ParameterName}, a.attname) IS NOT NULL" +
                            $" AND n.nspname = {schema.ParameterName} " +
                            $"AND c.relname = {relname.ParameterName} " +
                            $"AND a.attname = {attname.ParameterName}";

                        using (NpgsqlCommand cmd = CreateCommand(out bool _, false, identityAttSql))
                        {
                            cmd.Parameters.AddRange(new NpgsqlParameter[]
                            {
                                sequence,
                                schema,
                                relname,
                                attname
                            });

                            // A count of 0 means no sequence generates ids for the column, so
                            // MAX+1 is computed on the table itself. A sequence-backed column
                            // returns a null id, and baseTableInfo stays null on this path.
                            if (Convert.ToInt32(await cmd.ExecuteScalarAsync()) == 0)
                            {
                                tbiCount = tableInfo;
                            }
                        }   // using...
                    }

                    if (tbiCount != null)
                    {
                        // The next oid is the current maximum id plus one. For example, ids 1, 2
                        // and 7 give 8. On an empty table MAX is NULL, which is taken as 0, so
                        // the first oid is 1.
                        using (NpgsqlCommand cmd = CreateCommand(out bool _, false, $"SELECT COALESCE(MAX({QuoteIdentifier(tbiCount.IdColumn)}), 0) + 1 AS {QuoteIdentifier(tbiCount.IdColumn)} " +
                            $"FROM {QualifyTableName(tbiCount.DataSourceSchema, tbiCount.DataSource)}"))
                        {
                            // The id is converted to long. The table part is null for tables and
                            // the underlying table for views.
                            return Tuple.Create<long?, GISquirrelTableInfo>(Convert.ToInt64(await cmd.ExecuteScalarAsync()), baseTableInfo);
                        }
                    }
                }
                catch (Exception)
                {
                }   // try...catch...
                finally
                {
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
                }   // try...catch...finally...
            }

            // Reached when a sequence supplies the ids, no base relation was found, or an
            // exception was swallowed; any base table found before that point is still returned.
            return Tuple.Create<long?, GISquirrelTableInfo>(null, baseTableInfo);
        }   // NextOid()

        /// <summary>
        /// Delete a database table using DBMS specific SQL query.
        /// </summary>
        /// <param name="schemaName">Name of schema to which the table belongs.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="cleanMetadata">True if metadata table should be cleaned up.</param>
        public override void DeleteTable(string schemaName, string tableName, bool cleanMetadata)
        {
            // Drops the table and, if cleanMetadata is set, deletes its rows from the feature
            // class metadata table, both through one command. On error, the transaction is rolled
            // back when isTransactional is set, and the rethrown exception is then swallowed by
            // the outer catch, so the caller sees no exception.
            if ((Connection != null))
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();
                    // Passing true asks for a transactional command, and isTransactional decides
                    // whether this method commits or rolls back _dbTransaction.
                    using (NpgsqlCommand command = CreateCommand(out bool isTransactional, true))
                    {
                        try
                        {
                            command.CommandText =
                                $"DROP TABLE " + QualifyTableName(schemaName, tableName);
                            // The DROP runs first. Inside a transaction it is undone together with
                            // the metadata delete if either fails, since PostgreSQL DDL is
                            // transactional.
                            command.ExecuteNonQuery();

                            if (cleanMetadata)
                            {
                                // Clean up metadata in metadata table.
                                var schemaNameParameter = CreateParameter("schema", NpgsqlDbType.Varchar, schemaName);
                                var tableNameParameter = CreateParameter("table", NpgsqlDbType.Varchar, tableName);

                                // Parameters are added only after the DROP, which uses none. They
                                // bind the schema and table names exactly as passed in and match
                                // them against the metadata table's data source schema and data
                                // source columns.
                                command.Parameters.Add(schemaNameParameter);
                                command.Parameters.Add(tableNameParameter);

                                command.CommandText =
                                    $"DELETE FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName)} " +
                                    $"WHERE {QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = {schemaNameParameter.ParameterName} " +
                                    $"AND {QuoteIdentifier(_featureClassDataSourceColumn)} = {tableNameParameter.ParameterName}";

                                command.ExecuteNonQuery();
                            }

                            if (isTransactional)
                            {
                                // Setting _dbTransaction to null after the commit keeps later
                                // commands from using the finished transaction.
                                this._dbTransaction.Commit();
                                this._dbTransaction = null;
                            }
                        }
                        catch
                        {
                            if (isTransactional)
                            {
                                // The rollback also clears _dbTransaction before the exception is
                                // rethrown to the outer catch.
                                this._dbTransaction.Rollback();
                                this._dbTransaction = null;
                            }

                            throw;
                        }   // try...catch...
                    }   // using...
                }
                catch (Exception)
                {
                }   // try...catch...
                finally
                {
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
                }   // try...catch...finally...
            }
        }   // DeleteTable().

        /// <summary>
        /// Convert ESRI data type to database data type.
        /// </summary>
        /// <param name="fieldType">ESRI data type.</param>
        /// <param name="columnInfo">Column information retrieved from metadata.</param>
        /// <returns><see cref="NpgsqlTypes.NpgsqlDbType"/> value as appropriate for the specified <see cref="ArcGIS.Core.Data.FieldType"/> value.</returns>
        public override NpgsqlDbType EsriFieldTypeToDatabaseType(FieldType fieldType, GISquirrelColumnInfo columnInfo)
        {
            // Maps an ArcGIS field type to an NpgsqlDbType, refined by the column's database type
            // name when columnInfo has one. The name is lower-cased first, and a null columnInfo
            // or type name falls to each inner switch's default. For example, Date with no column
            // info gives TimestampTz, while Date with 'DATE' gives Date.
            try
            {
                switch (fieldType)
                {
                    case FieldType.Blob:
                        return NpgsqlDbType.Bytea;
                    case FieldType.Geometry:
                        return NpgsqlDbType.Geometry;
                    case FieldType.GUID:
                    case FieldType.GlobalID:
                        return NpgsqlDbType.Uuid;
                    case FieldType.Date:
                        // Both an empty type name and any unlisted name, such as interval, give
                        // TimestampTz.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "":
                            case "timestamp with time zone":
                                return NpgsqlDbType.TimestampTz;
                            case "timestamp without time zone":
                                return NpgsqlDbType.Timestamp;
                            case "date":
                                return NpgsqlDbType.Date;
                            case "time without time zone":
                                return NpgsqlDbType.Time;
                            default:
                                return NpgsqlDbType.TimestampTz;
                        }
                    case FieldType.Double:
                        // Only numeric, money and the single-precision names change the result;
                        // float8, double precision and every other name give Double.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "numeric":
                                return NpgsqlDbType.Numeric;
                            case "money":
                                return NpgsqlDbType.Money;
                            case "float4":
                            case "real":
                                return NpgsqlDbType.Real;
                            case "float8":
                            case "double precision":
                            default:
                                return NpgsqlDbType.Double;
                        }
                    case FieldType.Single:
                        // Single maps to Numeric, in line with the numeric SQL type that
                        // EsriToDbFieldType gives for Single.
                        return NpgsqlDbType.Numeric;
                    case FieldType.Raster:
                        return NpgsqlDbType.Bytea;
                    case FieldType.OID:
                    case FieldType.Integer:
                        // OID and Integer share one mapping. A bigint or int8 column keeps Bigint
                        // so 64-bit values are not narrowed, and every other name gives Integer.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "int8":
                            case "bigint":
                                return NpgsqlDbType.Bigint;
                            default:
                                return NpgsqlDbType.Integer;
                        }
                    case FieldType.SmallInteger:
                        // A SmallInteger field backed by a bit or boolean column keeps that
                        // column's own type; any other name gives Smallint.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "bit":
                                return NpgsqlDbType.Bit;
                            case "boolean":
                                return NpgsqlDbType.Boolean;
                            default:
                                return NpgsqlDbType.Smallint;
                        }
                    case FieldType.String:
                        // The fixed-length character names give Char; bpchar is PostgreSQL's
                        // internal name for char(n). Every other name gives Varchar.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "bpchar":
                            case "char":
                            case "character":
                                return NpgsqlDbType.Char;
                            case "varchar":
                            case "character varying":
                            case "text":
                            default:
                                return NpgsqlDbType.Varchar;
                        }
                    case FieldType.XML:
                        return NpgsqlDbType.Xml;
                    // Field types with no case of their own get Unknown.
                    default:
                        return NpgsqlDbType.Unknown;
                }
            }
            catch
            {
                // The catch only rethrows, so exceptions reach the caller unchanged.
                throw;
            }   // try...catch...
        }   // EsriFieldTypeToDatabase().

        /// <summary>
        /// Convert ESRI data type to database data type.
        /// </summary>
        /// <param name="fieldType">ESRI data type.</param>
        /// <param name="fieldLength">Length specification (applicable to <see cref="ArcGIS.Core.Data.FieldType.String"/> values).</param>
        /// <returns>Database data type understood by the underlying DBMS.</returns>
        public override string EsriToDbFieldType(FieldType fieldType, int fieldLength = 0)
        {
            // Returns the SQL type name used for a column of each field type. Raster and any type
            // without a case, Blob among them, return an empty string. Geometry, text and XML
            // names come from the GeometryFieldType, TextFieldType and XMLDataType properties, and
            // the other types use fixed PostgreSQL names.
            try
            {
                switch (fieldType)
                {
                    case FieldType.Raster:
                        return String.Empty;
                    case FieldType.GUID:
                    case FieldType.GlobalID:
                        return "uuid";
                    case FieldType.Date:
                        return "timestamp with time zone";
                    case FieldType.Double:
                        return "float8";
                    case FieldType.Single:
                        return "numeric";
                    case FieldType.Geometry:
                        // TableSrid builds its type-name pattern from this case.
                        return this.GeometryFieldType;
                    case FieldType.Integer:
                        return "int4";
                    case FieldType.SmallInteger:
                        return "int2";
                    case FieldType.OID:
                        return "int4";
                    case FieldType.String:
                        // A length of zero or less gives the text type with no length.
                        if (fieldLength <= 0)
                        {
                            return _rxTextFieldTypeReplaceLength.Replace(this.TextFieldType, string.Empty);
                        }

                        // Whatever _rxTextFieldTypeReplaceLength matches is removed from
                        // TextFieldType, and the length is appended in parentheses, so a length of
                        // 50 makes the name end in (50).
                        return $"{_rxTextFieldTypeReplaceLength.Replace(this.TextFieldType, string.Empty)}({fieldLength})";
                    case FieldType.XML:
                        return this.XMLDataType;
                    default:
                        return String.Empty;
                }   // switch...
            }
            catch
            {
                throw;
            }   // try...catch...
        }   // EsriToDbFieldType().

        /// <summary>
        /// Convert ESRI data type to database data type.
        /// </summary>
        /// <param name="fieldType">ESRI data type.</param>
        /// <returns><see cref="Type"/> object as appropriate for the <see cref="ArcGIS.Core.Data.FieldType"/> value.</returns>
        public override Type EsriFieldTypeToNetType(FieldType fieldType)
        {
            // Gives the .NET type for values of each field type; Raster and types without a case
            // return null. Geometry uses the NetTopologySuite Geometry type, OID and Integer both
            // give int, and XML values are handled as string.
            try
            {
                switch (fieldType)
                {
                    case FieldType.Blob:
                        return typeof(byte[]);
                    case FieldType.Geometry:
                        return typeof(NetTopologySuite.Geometries.Geometry);
                    case FieldType.GUID:
                    case FieldType.GlobalID:
                        return typeof(Guid);
                    case FieldType.Date:
                        return typeof(DateTime);
                    case FieldType.Double:
                        return typeof(double);
                    case FieldType.Single:
                        return typeof(float);
                    case FieldType.Raster:
                        return null;
                    case FieldType.Integer:
                        return typeof(int);
                    case FieldType.SmallInteger:
                        return typeof(short);
                    case FieldType.OID:
                        return typeof(int);
                    case FieldType.String:
                        return typeof(string);
                    case FieldType.XML:
                        return typeof(string);
                    default:
                        return null;
                }   // switch...
            }
            catch (Exception)
            {
                throw;
            }   // try...catch...
        }   // EsriFieldTypeToNetType().

        /// <summary>
        /// Create named <see cref="NpgsqlParameter"/> object for a column included in a WHERE clause.
        /// </summary>
        /// <param name="columnName">Name identifying the column with which to associate this parameter.</param>
        /// <param name="columnType">ESRI data type of this parameter.</param>
        /// <param name="columnValue">Value of the parameter.</param>
        /// <param name="udtTypeName">User defined data type name if <paramref name="columnType"/>
        /// used to create this parameter was ESRI <see cref="ArcGIS.Core.Data.FieldType.Raster"/> or <see cref="ArcGIS.Core.Data.FieldType.Geometry"/>.
        /// </param>
        /// <returns><see cref="NpgsqlParameter"/> database data access object.</returns>
        public override NpgsqlParameter CreateParameter(string columnName, NpgsqlDbType columnType, object columnValue = null, string udtTypeName = null)
        {
            // Builds a named parameter with an explicit Npgsql type. ParameterName(columnName)
            // builds the name, SourceColumn ties the parameter to the column for data adapters,
            // and CastParameterValue converts the value for the given type. udtTypeName is not
            // used.
            return new NpgsqlParameter(this.ParameterName(columnName), columnType)
            {
                SourceColumn = columnName,
                Value = this.CastParameterValue(columnType, columnValue)
            };
        }   // CreateParameter().

        /// <summary>
        /// Create named <see cref="NpgsqlParameter"/> object for a column included in a WHERE clause.
        /// </summary>
        /// <param name="columnName">Name identifying the column with which to associate this parameter.</param>
        /// <param name="columnType">ESRI data type of this parameter.</param>
        /// <param name="columnValue">Value of the parameter.</param>
        /// <param name="udtTypeName">User defined data type name if <paramref name="columnType"/>
        /// used to create this parameter was ESRI <see cref="ArcGIS.Core.Data.FieldType.Raster"/> or <see cref="ArcGIS.Core.Data.FieldType.Geometry"/>.
        /// </param>
        /// <returns><see cref="NpgsqlParameter"/> database data access object.</returns>
        public override NpgsqlParameter CreateParameter(string columnName, DbType columnType, object columnValue = null, string udtTypeName = null)
        {
            // DbType variant of the overload above; Npgsql maps the DbType onto one of its own
            // types.
            return new NpgsqlParameter(this.ParameterName(columnName), columnType)
            {
                SourceColumn = columnName,
                Value = this.CastParameterValue(columnType, columnValue)
            };
        }   // CreateParameter().

        /// <summary>
        /// Create named <see cref="NpgsqlParameter"/> object for a column included in a WHERE clause.
        /// </summary>
        /// <param name="columnName">Name identifying the column with which to associate this parameter.</param>
        /// <param name="columnValue">Parameter value.</param>
        /// <param name="udtTypeName">User defined data type name if the value type is <see cref="Geometry"/>.</param>
        /// <returns><see cref="NpgsqlParameter"/> database data access object.</returns>
        public override NpgsqlParameter CreateParameter(string columnName, object columnValue, string udtTypeName = null)
        {
            // A typed call with a string or null value binds to this form: the type comes as the
            // value and the value as the type name.
            if (columnValue is NpgsqlDbType npgsqlDbType)
                return CreateParameter(columnName, npgsqlDbType, (object)udtTypeName);
            // Null and DBNull.Value are both bound as DBNull.Value. Any other value goes to the
            // NpgsqlParameter constructor, and Npgsql infers the database type from the value's
            // .NET type.
            if ((columnValue != DBNull.Value) && (columnValue != null))
            {
                return new NpgsqlParameter(this.ParameterName(columnName), columnValue)
                {
                    SourceColumn = columnName
                };
            }

            return new NpgsqlParameter(this.ParameterName(columnName), DBNull.Value)
            {
                SourceColumn = columnName
            };
        }   // CreateParameter().

        /// <summary>
        /// Create anonymous <see cref="NpgsqlParameter"/> object for a column included in a WHERE clause.
        /// </summary>
        /// <param name="columnType">ESRI data type of this parameter.</param>
        /// <param name="paramPosition">Relative position of this paramater in the <see cref="NpgsqlParameterCollection"/> where it will belong.</param>
        /// <param name="columnName">Name identifying the column with which to associate this parameter.</param>
        /// <param name="columnValue">Value of the parameter.</param>
        /// <param name="udtTypeName">User defined data type name if <paramref name="columnType"/>
        /// used to create this parameter was ESRI <see cref="ArcGIS.Core.Data.FieldType.Raster"/> or <see cref="ArcGIS.Core.Data.FieldType.Geometry"/>.
        /// </param>
        /// <returns><see cref="NpgsqlParameter"/> database data access object.</returns>
        public override NpgsqlParameter CreateParameter(NpgsqlDbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null)
        {
            // Anonymous form, where the name comes from the position through ParameterName(int);
            // for example, position 2 gives $2. SourceColumn still records the column.
            return new NpgsqlParameter(this.ParameterName(paramPosition), columnType)
            {
                SourceColumn = columnName,
                Value = this.CastParameterValue(columnType, columnValue)
            };
        }   // CreateParameter().

        /// <summary>
        /// Create anonymous <see cref="NpgsqlParameter"/> object for a column included in a WHERE clause.
        /// </summary>
        /// <param name="columnType">ESRI data type of this parameter.</param>
        /// <param name="paramPosition">Relative position of this paramater in the <see cref="NpgsqlParameterCollection"/> where it will belong.</param>
        /// <param name="columnName">Name identifying the column with which to associate this parameter.</param>
        /// <param name="columnValue">Value of the parameter.</param>
        /// <param name="udtTypeName">User defined data type name if <paramref name="columnType"/>
        /// used to create this parameter was ESRI <see cref="ArcGIS.Core.Data.FieldType.Raster"/> or <see cref="ArcGIS.Core.Data.FieldType.Geometry"/>.
        /// </param>
        /// <returns><see cref="NpgsqlParameter"/> database data access object.</returns>
        public override NpgsqlParameter CreateParameter(DbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null)
        {
            // DbType variant of the positional overload above, named the same way from the
            // position.
            return new NpgsqlParameter(this.ParameterName(paramPosition), columnType)
            {
                SourceColumn = columnName,
                Value = this.CastParameterValue(columnType, columnValue)
            };
        }   // CreateParameter().

        /// <summary>
        /// Create anonymous <see cref="NpgsqlParameter"/> object for a column included in a WHERE clause.
        /// </summary>
        /// <param name="columnName">Name identifying the column with which to associate this parameter.</param>
        /// <param name="columnValue">Value of the parameter.</param>
        /// <param name="paramPosition">Zero based position of the command parameter in parameter collection.</param>
        /// <param name="udtTypeName">User defined data type name if the value type is <see cref="Geometry"/>.</param>
        /// <returns><see cref="NpgsqlParameter"/> database data access object.</returns>
        public override NpgsqlParameter CreateParameter(string columnName, object columnValue, int paramPosition, string udtTypeName = null)
        {
            // Positional counterpart of the untyped named overload: null and DBNull become
            // DBNull.Value, and other values let Npgsql infer the type. Unlike the named form, an
            // NpgsqlDbType passed as the value gets no special handling.
            if ((columnValue != DBNull.Value) && (columnValue != null))
            {
                return new NpgsqlParameter(this.ParameterName(paramPosition), columnValue)
                {
                    SourceColumn = columnName
                };
            }

            return new NpgsqlParameter(this.ParameterName(paramPosition), DBNull.Value)
            {
                SourceColumn = columnName
            };
        }   // CreateParameter().

        /// <summary>
        /// Create anonymous <see cref="NpgsqlParameter"/> index object for a column from which query will be prepared.
        /// </summary>
        /// <param name="columnType">ESRI data type of this parameter.</param>
        /// <param name="paramPosition">Relative position of this paramater in the <see cref="NpgsqlParameterCollection"/> where it will belong.</param>
        /// <param name="columnName">Name identifying the column with which to associate this parameter.</param>
        /// <param name="columnValue">Parameter value.</param>
        /// <param name="udtTypeName">User defined data type name if <paramref name="columnType"/>
        /// used to create this parameter was ESRI <see cref="ArcGIS.Core.Data.FieldType.Raster"/> or <see cref="ArcGIS.Core.Data.FieldType.Geometry"/>.
        /// </param>
        /// <returns><see cref="NpgsqlParameter"/> database data access object.</returns>
        public override NpgsqlParameter CreatePositionalParameter(NpgsqlDbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null)
        {
            // The name comes from PositionalParameterName rather than ParameterName(int). NextOid
            // embeds each parameter's ParameterName in its SQL, so the SQL text and the collection
            // agree on the names.
            return new NpgsqlParameter(this.PositionalParameterName(paramPosition), columnType)
            {
                SourceColumn = columnName,
                Value = this.CastParameterValue(columnType, columnValue)
            };
        }   // CreatePositionalParameter().

        /// <summary>
        /// Create property name for a column.
        /// </summary>
        /// <param name="position">Zero-based position of the parameter property.</param>
        /// <returns>Column property name.</returns>
        public override string ParameterName(int position)
        {
            // Gives PostgreSQL's positional placeholder form, which is numbered from $1, so
            // position 1 gives $1.
            return $"${position}";
        }   // ParameterName().
        #endregion Override members.
    }   // DbPgsql class.
}   // Seldanix.GISquirrel.Pro.Db namespace.
