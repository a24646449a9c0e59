/*
 * Reads PostgreSQL/PostGIS metadata for a table or query: its columns and an integer key to use as
 * object id, default-value text in both directions, and the geometry type, Z/M flags and SRID of a
 * spatial column. Each database method saves the connection's state and opens the connection. It
 * then queries the system catalogs, PostGIS functions or the rows themselves, and swallows any
 * exception. In the finally block it closes the connection only if it was closed on entry.
 * Geometry detection falls back in steps: column type modifiers, then constraints, then for
 * TryGetTableGeometryType a scan of the table's rows through TryGetRowsetGeometryType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using System.Runtime.InteropServices;
using System.Security.Claims;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db;
using NetTopologySuite.Geometries;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;
using Geometry = NetTopologySuite.Geometries.Geometry;

// ReSharper disable once CheckNamespace
namespace Seldanix.GISquirrel.Pro.Db;

public partial class DbPgsql : DatabaseClass<NpgsqlConnection, 
    NpgsqlConnectionStringBuilder, 
    NpgsqlTransaction, 
    NpgsqlCommand, 
    NpgsqlParameter, 
    NpgsqlDataReader,
    NpgsqlDataAdapter,
    NpgsqlDbColumn,
    NpgsqlDbType>
{
    #region Public Overrides
    
    /// <summary>
    /// Builds the column list from a zero-row query and picks an object-id column. The result is
    /// never null: with no table name, no connection or any exception, the caller gets whatever
    /// Columns and ObjectIdField were filled before that point, possibly nothing.
    /// </summary>
    public override async Task<GISquirrelFieldInfo> GetFieldInfoAsync(GISquirrelTableInfo tableInfo)
    {
        var returnFieldInfo = new GISquirrelFieldInfo
        {
            Columns = []
        };
        if (string.IsNullOrEmpty(tableInfo?.DataSource) || Connection == null)
        {
            return returnFieldInfo;
        }
        // Saved so the finally block closes the connection only when this method opened it; a
        // connection the caller already had open stays open.
        var previousConnectionState = Connection.State;
        try
        {
            OpenConnectionInternal();
            // LIMIT 0 returns no rows, so the reader yields only metadata. The table name goes
            // through QualifyTableName rather than a parameter because SQL identifiers cannot be
            // bound as parameters.
            var cmd = CreateCommand(out _, false, "SELECT * FROM " +
                                                QualifyTableName(tableInfo.DataSourceSchema,
                                                    tableInfo.DataSource) + " LIMIT 0");
            using (cmd)
            {
                // KeyInfo asks the provider for key information, so IsKey is filled in the column
                // schema read below.
                using (var reader = await cmd.ExecuteReaderAsync(CommandBehavior.KeyInfo))
                {
                    var tableSchema = await reader.GetColumnSchemaAsync();
                    foreach (var dbColumn in tableSchema)
                    {
                        // Alias falls back to ColumnName when no base column name is reported, and
                        // Length is 0 when the provider gives no size.
                        returnFieldInfo.Columns.Add(new CIMDBField(dbColumn)
                        {
                            ColumnName = dbColumn.ColumnName,
                            Alias = dbColumn.BaseColumnName ?? dbColumn.ColumnName,
                            ColumnDataType = dbColumn.DataType,
                            DataTypeName = dbColumn.DataTypeName,
                            Length = dbColumn.ColumnSize ?? 0
                        });
                        // Only the first key column with an int or long CLR type becomes the
                        // object id; once ObjectIdField is set, later key columns are skipped.
                        // With a composite key (a integer, b bigint), a is chosen.
                        if (dbColumn.IsKey != true || !string.IsNullOrEmpty(returnFieldInfo.ObjectIdField))
                        {
                            continue;
                        }
                        if (typeof(int).Equals(dbColumn.DataType) || typeof(long).Equals(dbColumn.DataType))
                        {
                            returnFieldInfo.ObjectIdField = dbColumn.ColumnName;
                        }
                    }

                    // The reader is closed before the same command and connection are used again
                    // for the key lookup below, since a connection serves one open reader at a
                    // time.
                    reader.Close();
                }

                // Fallback when the schema offered no suitable key column; it runs only when at
                // least one column was read.
                if (string.IsNullOrEmpty(returnFieldInfo.ObjectIdField))
                {
                    if (returnFieldInfo.Columns?.Any() ?? false)
                    {
                        var keys = GetViewKeyColumns(tableInfo, cmd);
                        if (keys?.Any() ?? false)
                        {
                            // Pairs every column with every key set from GetViewKeyColumns. A
                            // column is kept only if a key set has exactly one entry whose key
                            // matches its name under IdentifierComparer and the column is int or
                            // long, so multi-column keys never qualify. The first match in column
                            // order wins.
                            var idCol = returnFieldInfo.Columns
                                .SelectMany(c => keys.Values, (c, k) => new { c, k })
                                .Where(a => (a.k?.Count == 1) &&
                                            (IdentifierComparer.Compare(a.c.ColumnName, a.k.First().Key) == 0) &&
                                            (typeof(int).Equals(a.c.ColumnDataType) || typeof(long).Equals(a.c.ColumnDataType)))
                                .Select(a => a.c);
                            if (idCol.Any())
                            {
                                returnFieldInfo.ObjectIdField = idCol.First().ColumnName;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
            /* ignored */
        }
        finally
        {
            if (previousConnectionState == ConnectionState.Closed)
            {
                if (Connection?.State == ConnectionState.Open)
                {
                    // A failure while closing is ignored so it cannot replace the result being
                    // returned.
                    try { CloseConnection(); } catch { /* ignored */ }
                }
            }
        }

        return returnFieldInfo;
    }
    

    /// <summary>
    /// Turns a default expression as reported by the catalog into a plain value. Example:
    /// "('abc'::character varying)" loses its outer parentheses, then everything from the first
    /// "::" cast, then its quotes, giving abc. Null or empty input gives an empty string.
    /// </summary>
    public override string GetColumnDefault(string getSchemaDefault)
    {
        if (string.IsNullOrEmpty(getSchemaDefault))
        {
            return string.Empty;
        }
        // Repeats so nested wrappers such as "((0))" reduce to "0".
        while (getSchemaDefault[0] == '(' && getSchemaDefault[^1] == ')')
        {
            getSchemaDefault = getSchemaDefault.Substring(1, getSchemaDefault.Length - 2);
        }
        // Keeps only the text before the first "::", so "0::integer" becomes "0".
        // RemoveEmptyEntries means a leading "::" is dropped rather than yielding an empty first
        // piece.
        getSchemaDefault = getSchemaDefault.Split(new[] { "::" }, StringSplitOptions.RemoveEmptyEntries).First();
        // N'..' and E'..' forms lose the prefix and both quotes: "E'tab'" has length 6, and
        // Substring(2, 3) gives "tab". Doubled quotes inside the literal are left as they are.
        if (getSchemaDefault.StartsWith("N'") && getSchemaDefault[^1] == '\'')
        {
            getSchemaDefault = getSchemaDefault.Substring(2, getSchemaDefault.Length - 3);
        }
        else if (getSchemaDefault.StartsWith("E'") && getSchemaDefault[^1] == '\'')
        {
            getSchemaDefault = getSchemaDefault.Substring(2, getSchemaDefault.Length - 3);
        }
        else if (getSchemaDefault[0] == '\'' && getSchemaDefault[^1] == '\'')
        {
            getSchemaDefault = getSchemaDefault.Substring(1, getSchemaDefault.Length - 2);
        }
        return getSchemaDefault;
    }

    /// <summary>
    /// Produces an ALTER TABLE ... SET DEFAULT statement for an ArcGIS field's default and returns
    /// it without executing it. The result is an empty string when there is no table name, no
    /// default, a DBNull default or no usable default text.
    /// </summary>
    public override async Task<string> SetColumnDefault(string tableSchema, string tableName, Field field)
    {
        var defaultValueDdl = string.Empty;
        if (string.IsNullOrEmpty(tableName))
        {
            return defaultValueDdl;
        }
        if (field?.HasDefaultValue == true)
        {
            // ReSharper disable AccessToModifiedClosure
            await QueuedTask.Run(() =>
                {
                    var defaultValue = field.GetDefaultValue();
                    if (!DBNull.Value.Equals(defaultValue))
                    {
                        if (string.IsNullOrEmpty(tableSchema))
                        {
                            // An empty schema falls back to the stored user default schema before
                            // the table name is qualified.
                            tableSchema = _userDefaultSchema;
                        }
                        // Unless the setting keeps identifier case, the name is lowered, which is
                        // the form PostgreSQL stores for unquoted names; "Area" becomes "area"
                        // before quoting.
                        var fieldName = Properties.Settings.Default.PreserveIdentifierCase ? field.Name : field.Name.ToLower();
                        var defaultValueText = string.Empty;
                        var sqlDefault = Convert.ToString(field.GetDefaultValue(), System.Globalization.CultureInfo.InvariantCulture);
                        // When function defaults are being removed, values ending in "()" produce
                        // no DDL; otherwise the raw text is used. Numbers are written with the
                        // invariant culture, so the decimal separator is always a dot.
                        if (!_removeDefaultValueFunctions || !sqlDefault.EndsWith("()"))
                        {
                            switch (field.FieldType)
                            {
                                case FieldType.Date:
                                case FieldType.String:
                                    // Dates and strings become quoted literals with embedded
                                    // quotes doubled, so O'Brien becomes 'O''Brien'. The text
                                    // comes from the value's own ToString, not from the
                                    // invariant-culture sqlDefault.
                                    defaultValueText = $"'{field.GetDefaultValue()?.ToString()?.Replace("'", "''")}'";
                                    break;
                                default:
                                    // Other types use the invariant text unquoted, so a default of
                                    // 1.5 is written as 1.5.
                                    defaultValueText = sqlDefault;
                                    break;
                            }
                        }
                        if (!string.IsNullOrEmpty(defaultValueText))
                        {
                            defaultValueDdl =
                                $"ALTER TABLE {QualifyTableName(tableSchema, tableName)} " +
                                $"ALTER COLUMN {QuoteIdentifier(fieldName)} SET DEFAULT {defaultValueText}";
                        }
                    }
                }
                , System.Threading.Tasks.TaskCreationOptions.None);
            // ReSharper restore AccessToModifiedClosure
        }
        return defaultValueDdl;
    }

    /// <summary>
    /// Fills tableInfo's geometry type, Z/M flags and SRID, and returns true when one source gives
    /// a complete answer. DataSource and schema are unquoted or defaulted in place, and a
    /// discovered GeometryColumn is kept even on failure. Type, flags and SRID are reset to
    /// Unknown, false, false and 0 on failure, except when no geometry column is found, which
    /// returns early and leaves them untouched.
    /// </summary>
    public override bool TryGetTableGeometryType(GISquirrelTableInfo tableInfo)
    {
        if (tableInfo == null)
        {
            return false;
        }
        if (Connection != null)
        {
            var previousConnectionState = Connection.State;
            try
            {
                OpenConnectionInternal();
                var cmd = CreateCommand(out _);
                using (cmd)
                {
                    // Catalog names are compared as stored, so quoted input is unquoted before
                    // being bound as a parameter.
                    tableInfo.DataSource = UnquoteIdentifier(tableInfo.DataSource);
                    if (string.IsNullOrEmpty(tableInfo.DataSourceSchema))
                    {
                        tableInfo.DataSourceSchema = UserDefaultSchema;
                    }
                    else
                    {
                        tableInfo.DataSourceSchema = UnquoteIdentifier(tableInfo.DataSourceSchema);
                    }
                    // Schema and table are bound as varchar parameters and referenced in each
                    // query by the parameter's own name. The one command is reused for every query
                    // below, so parameters accumulate on it.
                    var tableSchemaParameter = CreateParameter("tableSchema", NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
                    var tableNameParameter = CreateParameter("tableName", NpgsqlDbType.Varchar, tableInfo.DataSource);
                    cmd.Parameters.Add(tableSchemaParameter);
                    cmd.Parameters.Add(tableNameParameter);
                    if (string.IsNullOrEmpty(tableInfo.GeometryColumn))
                    {
                        // Finds the first non-dropped column whose type name matches the
                        // case-insensitive regex. Because (ST_)* may match zero times, any type
                        // name containing "geometry" qualifies.
                        cmd.CommandText = "SELECT a.attname FROM pg_attribute a JOIN pg_class c ON a.attrelid = c.oid " +
                                          "JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                          "JOIN pg_type t ON a.atttypid = t.oid " +
                                          "WHERE t.typname ~* '(ST_)*geometry' AND NOT a.attisdropped " +
                                          $"AND n.nspname = {tableSchemaParameter.ParameterName} AND c.relname = {tableNameParameter.ParameterName} " +
                                          "LIMIT 1";
                        var result = cmd.ExecuteScalar();
                        if (result != null)
                        {
                            tableInfo.GeometryColumn = result.ToString();
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        tableInfo.GeometryColumn = UnquoteIdentifier(tableInfo.GeometryColumn);
                    }
                    if (!string.IsNullOrEmpty(tableInfo.GeometryColumn))
                    {
                        var geometryColumnParameter = CreateParameter("column", NpgsqlDbType.Varchar, tableInfo.GeometryColumn);
                        cmd.Parameters.Add(geometryColumnParameter);
                        // Reads geometry subtype, dimension count and SRID from the column's type
                        // modifier with the PostGIS 2+ typmod functions. Only a row with all three
                        // values non-null is accepted; otherwise the later steps run.
                        if (_postGisVersionMajor >= 2)
                        {
                            cmd.CommandText = "SELECT " +
                                              "upper(postgis_typmod_type(a.atttypmod)) AS geom_type," +
                                              "postgis_typmod_dims(a.atttypmod) AS n_dims," +
                                              "postgis_typmod_srid(a.atttypmod) AS srid " +
                                              "FROM pg_attribute a JOIN pg_class c ON a.attrelid = c.oid " +
                                              "JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                              "JOIN pg_type t ON a.atttypid = t.oid " +
                                              $"WHERE n.nspname = {tableSchemaParameter.ParameterName} " +
                                              $"AND c.relname = {tableNameParameter.ParameterName} " +
                                              $"AND a.attname = {geometryColumnParameter.ParameterName}";
                            using (var rdr = cmd.ExecuteReader(CommandBehavior.Default))
                            {
                                if (rdr.Read())
                                {
                                    if (!(rdr.IsDBNull(0) ||
                                          rdr.IsDBNull(1) ||
                                          rdr.IsDBNull(2)))
                                    {
                                        UpdateTableInfo(rdr.GetString(0), rdr.GetInt32(1));
                                        tableInfo.Srid = rdr.GetInt32(2);
                                        return true;
                                    }
                                }
                            }
                            // Next the PostGIS constraint helpers read the column's check
                            // constraints. A null type result skips straight to the row scan.
                            cmd.CommandText = $"SELECT postgis_constraint_type({tableSchemaParameter.ParameterName}," +
                                               $"{tableNameParameter.ParameterName},{geometryColumnParameter.ParameterName})";
                            
                            var constraintType = cmd.ExecuteScalar() as string;
                            if (constraintType != null)
                            {
                                cmd.CommandText = $"SELECT postgis_constraint_dims({tableSchemaParameter.ParameterName}," +
                                                  $"{tableNameParameter.ParameterName},{geometryColumnParameter.ParameterName})";
                                // A dims result that is not an int, including null, is taken as 2.
                                var nDims = cmd.ExecuteScalar() is int dims ? dims : 2;
                                UpdateTableInfo(constraintType, nDims);
                                cmd.CommandText = $"SELECT postgis_constraint_srid({tableSchemaParameter.ParameterName}," +
                                                  $"{tableNameParameter.ParameterName},{geometryColumnParameter.ParameterName})";
                                // UpdateTableInfo has already run here, so without an SRID
                                // constraint the type and flags stay set, and the row scan below
                                // may still overwrite them.
                                if (cmd.ExecuteScalar() is int constraintSrid)
                                {
                                    tableInfo.Srid = constraintSrid;
                                    return true;
                                }
                            }
                        }
                            // Runs for every PostGIS version whenever no earlier step returned. It
                            // reads the whole column and succeeds only if all non-null values
                            // agree.
                            var geomCol = tableInfo.GeometryColumn;
                            if (TryGetRowsetGeometryType("SELECT " + QuoteIdentifier(geomCol) + " FROM " +
                                                         QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource), ref geomCol,
                                    out var gt, out var hasZ, out var hasM, out var srid))
                            {
                                // A true result from the scan sets all four outputs, so these
                                // .Value reads have values.
                                tableInfo.GeometryType = gt.Value;
                                tableInfo.HasZ = hasZ.Value;
                                tableInfo.HasM = hasM.Value;
                                tableInfo.Srid = srid.Value;
                                return true;
                            }
                    } // Geometry column assigned
                } // Command defined
            }
            catch (Exception)
            {
                /* ignored */
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
                        try { CloseConnection(); } catch { /* ignored */ }
                    }
                }
            }
        }
        // Reached when there is no connection, after any exception, or when no source gave a
        // complete answer.
        tableInfo.GeometryType = GeometryType.Unknown;
        tableInfo.HasZ = false;
        tableInfo.HasM = false;
        tableInfo.Srid = 0;
        return false;
        // Local function that writes into the captured tableInfo; C# allows calling it above its
        // declaration.
        void UpdateTableInfo(string geomType, int ndims)
        {
            // Only more than two dimensions are checked for a Z, M or ZM suffix, and ZM is tested
            // before Z and M because "ZM" also ends with "M". With three or more dims and no
            // suffix, Z is set, and M too when there are four dims.
            if (ndims > 2)
            {
                // Examples: ("MULTIPOLYGONZM", 4) sets both flags and converts "MULTIPOLYGON";
                // ("POINTM", 3) sets only M; ("POINT", 4) takes the no-suffix branch with both
                // flags.
                if (geomType.EndsWith("ZM", StringComparison.OrdinalIgnoreCase))
                {
                    tableInfo.HasZ = true;
                    tableInfo.HasM = true;
                    tableInfo.GeometryType = 
                        geomType.Substring(0, geomType.Length - 2).GeometryTypeStringToGeometryType();
                }
                else if (geomType.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
                {
                    tableInfo.HasZ = true;
                    tableInfo.HasM = false;
                    tableInfo.GeometryType = 
                        geomType.Substring(0, geomType.Length - 1).GeometryTypeStringToGeometryType();
                }
                else if (geomType.EndsWith("M", StringComparison.OrdinalIgnoreCase))
                {
                    tableInfo.HasZ = false;
                    tableInfo.HasM = true;
                    tableInfo.GeometryType = 
                        geomType.Substring(0, geomType.Length - 1).GeometryTypeStringToGeometryType();
                }
                else
                {
                    tableInfo.HasZ = true;
                    tableInfo.HasM = ndims > 3;
                    tableInfo.GeometryType = geomType.GeometryTypeStringToGeometryType();
                }
            }
            else
            {
                // With two or fewer dims no suffix is stripped, so any suffix in the text is
                // passed on to the conversion.
                tableInfo.HasZ = false;
                tableInfo.HasM = false;
                tableInfo.GeometryType = geomType.GeometryTypeStringToGeometryType();
            }
        }
    }

    /// <summary>
    /// Infers geometry type, Z, M and SRID by running sql and reading the rows of one geometry
    /// column. It succeeds only when all non-null geometries share OGC type, Z presence and SRID.
    /// No rows, no matching column or any exception give false with all outputs null.
    /// </summary>
    public override bool TryGetRowsetGeometryType(string sql, ref string geometryColumn, 
        out GeometryType? geometryType, out bool? hasZ, out bool? hasM, out int? srid)
    {
        if (!string.IsNullOrEmpty(sql) && Connection != null)
        {
            var previousConnectionState = Connection.State;
            try
            {
                OpenConnectionInternal();
                var cmd = CreateCommand(out _, false, sql);
                using (cmd)
                using (var reader = cmd.ExecuteReader(CommandBehavior.Default))
                {
                    NpgsqlDbColumn geomCol = null;
                    if (string.IsNullOrEmpty(geometryColumn))
                    {
                        // With no name given, the first column whose reported CLR type is
                        // NetTopologySuite Geometry is used, and its name is handed back through
                        // the ref parameter.
                        geomCol = reader.GetColumnSchema().FirstOrDefault(c => typeof(Geometry).Equals(c.DataType));
                        if (geomCol != null)
                        {
                            geometryColumn = geomCol.ColumnName;
                        }
                    }
                    else
                    {
                        // Copied to a local because a ref parameter cannot be captured by a
                        // lambda. The name is matched case-insensitively, and the column must also
                        // be Geometry-typed or nothing is inferred.
                        var s = geometryColumn;
                        geomCol = reader.GetColumnSchema()
                            .FirstOrDefault(c => s.Equals(c.ColumnName,
                                                   StringComparison.OrdinalIgnoreCase) &&
                                                 typeof(Geometry).Equals(c.DataType));
                    }
                    if (geomCol != null)
                    {
                        var geomOrdinal = geomCol.ColumnOrdinal.Value;
                        OgcGeometryType? ogt = null;
                        int? srd = null;
                        bool? d3 = null;
                        var hasMOrdinate = false;
                        // Each tracked value starts null and takes the first geometry's value. On
                        // the first disagreement it is reset to null and the loop breaks, which
                        // makes the final check fail; a point row followed by a linestring row
                        // gives false.
                        while (reader.Read())
                        {
                            if (reader.IsDBNull(geomOrdinal))
                            {
                                continue;
                            }
                            if (reader[geomOrdinal] is not Geometry geom)
                            {
                                continue;
                            }
                            if (!ogt.HasValue)
                            {
                                ogt = geom.OgcGeometryType;
                            }
                            else if (ogt.Value != geom.OgcGeometryType)
                            {
                                ogt = null;
                                break;
                            }
                            if (!d3.HasValue)
                            {
                                // Z presence is judged only from the first coordinate's Z not
                                // being NaN.
                                d3 = !double.NaN.Equals(geom.Coordinate.Z);
                            }
                            else if (d3.Value != !double.NaN.Equals(geom.Coordinate.Z))
                            {
                                d3 = null;
                                break;
                            }
                            
                            // M need not agree across rows: one geometry returning a non-empty M
                            // ordinate array is enough to set hasM.
                            var m = geom.GetOrdinates(Ordinate.M);
                            if (m?.Any() ?? false)
                            {
                                hasMOrdinate = true;
                            }
                            if (!srd.HasValue)
                            {
                                srd = geom.SRID;
                            }
                            else if (srd.Value != geom.SRID)
                            {
                                srd = null;
                                break;
                            }
                        }
                        // If every row was null or not a geometry, the values stay unset and the
                        // method returns false.
                        if(ogt.HasValue && d3.HasValue && srd.HasValue)
                        {
                            geometryType = ogt.Value.ToGemetryType();
                            hasZ = d3.Value;
                            hasM = hasMOrdinate;
                            srid = srd.Value;
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                /* ignored */
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
                        try { CloseConnection(); } catch { /* ignored */ }
                    }
                }
            }
        }
        geometryType = null;
        hasZ = null;
        hasM = null;
        srid = null;
        return false;
    }

    /// <summary>
    /// Returns the geometry type of a table column from catalog metadata. The result is Unknown
    /// when nothing is found, on any exception or without a connection. The ref geometryColumn is
    /// filled with the first geometry column when empty, and unquoted otherwise.
    /// </summary>
    public override GeometryType TableGeometryType(string tableName, ref string geometryColumn, 
        string tableSchema = null, bool fromConstraintOnly = false)
    {
        if (Connection != null)
        {
            var previousConnectionState = Connection.State;
            try
            {
                OpenConnectionInternal();
                var cmd = CreateCommand(out _);
                using (cmd)
                {
                    tableName = UnquoteIdentifier(tableName);
                    if (string.IsNullOrEmpty(tableSchema))
                    {
                        tableSchema = UserDefaultSchema;
                    }
                    else
                    {
                        tableSchema = UnquoteIdentifier(tableSchema);
                    }
                    var tableSchemaParameter = CreateParameter("tableSchema", NpgsqlDbType.Varchar, tableSchema);
                    var tableNameParameter = CreateParameter("tableName", NpgsqlDbType.Varchar, tableName);
                    cmd.Parameters.Add(tableSchemaParameter);
                    cmd.Parameters.Add(tableNameParameter);
                    if (string.IsNullOrEmpty(geometryColumn))
                    {
                        cmd.CommandText = "SELECT a.attname FROM pg_attribute a JOIN pg_class c ON a.attrelid = c.oid " +
                                          "JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                          "JOIN pg_type t ON a.atttypid = t.oid " +
                                          "WHERE t.typname ~* '(ST_)*geometry' AND NOT a.attisdropped " +
                                          $"AND n.nspname = {tableSchemaParameter.ParameterName} AND c.relname = {tableNameParameter.ParameterName} " +
                                          "LIMIT 1";
                        var result = cmd.ExecuteScalar();
                        if (result != null)
                        {
                            geometryColumn = result.ToString();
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
                    var columnNameParameter = CreateParameter("columnName", NpgsqlDbType.Varchar, geometryColumn);
                    cmd.Parameters.Add(columnNameParameter);
                    // The PostGIS 2+ query joins, through UNION, the typmod type (skipped when it
                    // is plain GEOMETRY) and any check constraint mentioning geometrytype; older
                    // versions use only the constraint part. MultiPoint is tested before Point
                    // because the Point pattern also matches MULTIPOINT. Other multi types map to
                    // their base, so MULTILINESTRING gives POLYLINE and MULTIPOLYGON gives
                    // POLYGON. conkey[1] ties each constraint to its first column.
                    cmd.CommandText = _postGisVersionMajor >= 2
                        ? "WITH cte1 AS (SELECT upper(postgis_typmod_type(a.atttypmod)) AS geometryType FROM pg_attribute a JOIN " +
                          "pg_class c ON a.attrelid = c.oid JOIN pg_namespace nsp ON c.relnamespace = nsp.oid " +
                          "WHERE nsp.nspname = " + tableSchemaParameter.ParameterName + " AND c.relname = " + 
                          tableNameParameter.ParameterName + " AND a.attname = " + columnNameParameter.ParameterName + 
                          " ORDER BY a.attnum LIMIT 1),cte2 AS (SELECT CASE WHEN geometryType ~* 'MultiPoint' THEN " +
                          "'MULTIPOINT' WHEN geometryType ~* 'Point' THEN 'POINT' WHEN geometryType ~* 'Linestring' " +
                          "THEN 'POLYLINE' WHEN geometryType ~* 'Polygon' THEN 'POLYGON' END AS geometryType FROM " +
                          "cte1 WHERE geometryType != 'GEOMETRY'),cte3 AS (SELECT CASE WHEN l.consrc ~* 'MultiPoint' " +
                          "THEN 'MULTIPOINT' WHEN l.consrc ~* 'Point' THEN 'POINT' WHEN l.consrc ~* 'Linestring' " +
                          "THEN 'POLYLINE' WHEN l.consrc ~* 'Polygon' THEN 'POLYGON' END AS geometryType FROM " +
                          "pg_constraint cons JOIN pg_class c ON cons.conrelid = c.oid JOIN pg_namespace nsp ON " +
                          "c.relnamespace = nsp.oid JOIN pg_attribute a ON c.oid = a.attrelid AND cons.conkey[1] = " +
                          "a.attnum,LATERAL (SELECT pg_get_constraintdef(cons.oid) AS consrc) l WHERE cons.contype =" +
                          " 'c' AND l.consrc ~* 'geometrytype' AND nsp.nspname = " + tableSchemaParameter.ParameterName + 
                          " AND c.relname = " + tableNameParameter.ParameterName + " AND a.attname = " + 
                          columnNameParameter.ParameterName + " ORDER BY a.attnum LIMIT 1) SELECT cte2.geometryType " +
                          "FROM cte2 UNION SELECT cte3.geometryType FROM cte3"
                        : "SELECT CASE WHEN l.consrc ~* 'MultiPoint' THEN 'MULTIPOINT' WHEN l.consrc ~* 'Point' THEN " +
                          "'POINT' WHEN l.consrc ~* 'Linestring' THEN 'POLYLINE' WHEN l.consrc ~* 'Polygon' THEN " +
                          "'POLYGON' END AS geometryType FROM pg_constraint cons JOIN pg_class c ON cons.conrelid = " +
                          "c.oid JOIN pg_namespace nsp ON c.relnamespace = nsp.oid JOIN pg_attribute a ON c.oid = " +
                          "a.attrelid AND cons.conkey[1] = a.attnum,LATERAL (SELECT pg_get_constraintdef(cons.oid) " +
                          "AS consrc) l WHERE cons.contype = 'c' AND l.consrc ~* 'geometrytype' AND " +
                          "nsp.nspname = " + tableSchemaParameter.ParameterName + " AND c.relname = " + 
                          tableNameParameter.ParameterName + " AND a.attname = " + columnNameParameter.ParameterName;
                    // n counts non-null rows, but the first such row returns at once, so whenever
                    // execution gets past the loop n is still 0 and the fallback below runs.
                    var n = 0;
                    using (var rdr = cmd.ExecuteReader(CommandBehavior.Default))
                    {
                        while (rdr.Read())
                        {
                            if (!rdr.IsDBNull(0))
                            {
                                if (n++ == 0)
                                {
                                    return rdr.GetString(0)
                                        .GeometryTypeStringToGeometryType();
                                }
                            }
                        }
                    }
                    if (n != 1)
                    {
                        if (fromConstraintOnly)
                        {
                            return GeometryType.Unknown;
                        }
                        // Unless fromConstraintOnly is set, the answer comes from
                        // RowSetGeometryType on a select of the whole column, which may update
                        // geometryColumn through ref.
                        return RowSetGeometryType("SELECT " + QuoteIdentifier(geometryColumn) + " FROM " +
                            QualifyTableName(tableSchema, tableName), ref geometryColumn);
                    }
                }
            }
            catch (Exception)
            {
                /* ignored */
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
                        try { CloseConnection(); } catch { /* ignored */ }
                    }
                }
            }
        }
        return GeometryType.Unknown;
    }
    
    #endregion
}
