/*
 * Maps Esri field types to SQL Server parameter types and .NET types, builds SqlParameter objects
 * named by column or by position, and runs feature-class queries against SQL Server: dropping a
 * table and its registry rows, listing registered feature classes with their spatial index,
 * counting features, grouping them by geometry type or SRID, telling a table from a view, and
 * computing extents. Each query method follows one pattern. It records Connection.State, opens the
 * connection through OpenConnectionInternal, builds its command with CreateCommand, and in finally
 * closes the connection only if it was closed on entry, so a caller that holds the connection open
 * keeps it open. The feature-class registry is addressed through FeatureClassTableSchema,
 * _featureClassTableName and the _featureClass…Column fields, always quoted with QuoteIdentifier
 * or QualifyTableName.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Documents;
using Microsoft.Data.SqlClient;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbMssql : DatabaseClass<Microsoft.Data.SqlClient.SqlConnection, Microsoft.Data.SqlClient.SqlConnectionStringBuilder, Microsoft.Data.SqlClient.SqlTransaction, Microsoft.Data.SqlClient.SqlCommand, Microsoft.Data.SqlClient.SqlParameter, Microsoft.Data.SqlClient.SqlDataReader, Microsoft.Data.SqlClient.SqlDataAdapter, System.Data.Common.DbColumn, System.Data.SqlDbType>
    {
        /// <summary>
        /// Get the MS SQL Database type from an Esri <see cref="FieldType"/>
        /// </summary>
        /// <param name="fieldType">Esri <see cref="FieldType"/></param>
        public override SqlDbType EsriFieldTypeToDatabaseType(FieldType fieldType, GISquirrelColumnInfo columnInfo)
        {
            // The Esri type picks a family, and within it the column's stored DataTypeName,
            // lowered with ToLower, picks the exact SQL type. A null columnInfo or DataTypeName
            // passes null through the ?. chain and lands on that family's default. Example: Double
            // with DataTypeName "MONEY" gives SqlDbType.Money, while Double with no column info
            // gives Float.
            try
            {
                switch (fieldType)
                {
                    case FieldType.Blob:     // GIS BLOB: An ordered sequence of multiple bytes.
                    case FieldType.Raster:   // GIS Raster: A raster value. Used only for ArcObjects compatibility.
                        // Blob and Raster share Variant here, although EsriFieldTypeToNetType
                        // gives byte[] for Blob and null for Raster.
                        return SqlDbType.Variant;
                    case FieldType.GlobalID:    // GIS GlobalID: A 16-byte character string that the database maintains as a unique, system-generated identifier for a row.
                    case FieldType.GUID:        // GIS GUID: A 16-byte character string that the application maintains and guarantees to be unique within a table.
                        return SqlDbType.UniqueIdentifier;
                    case FieldType.Date: // GIS Date: A date field.
                        // Date fields keep the column's own date type when it is known, so a
                        // time-only or date-only column is sent with the matching type.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "date":
                                return SqlDbType.Date;
                            case "datetime":
                                return SqlDbType.DateTime;
                            case "datetime2":
                                return SqlDbType.DateTime2;
                            case "time":
                                return SqlDbType.Time;
                            default:
                                // Any other or missing name gives DateTime2, which has the widest
                                // range of the SQL Server date types.
                                return SqlDbType.DateTime2;
                        }
                    case FieldType.Double:   // GIS Double: An 8-byte floating-point number, also known as a "double-precision" number.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "decimal":
                            case "numeric":
                                return SqlDbType.Decimal;
                            case "money":
                                return SqlDbType.Money;
                            case "smallmoney":
                                return SqlDbType.SmallMoney;
                            case "real":
                                return SqlDbType.Real;
                            // "float" and every unrecognised name give Float, the 8-byte SQL
                            // Server type that matches the .NET double this field maps to.
                            case "float":
                            default:
                                return SqlDbType.Float;
                        }

                    // Single is sent as Real, matching the float type that EsriFieldTypeToNetType
                    // maps the same field type to.
                    case FieldType.Single:   // GIS Single: A single-precision (4-byte) floating-point number.
                        return SqlDbType.Real;
                    case FieldType.Geometry: // GIS Geometry: A geometry value. Only valid in the Geodatabase.
                        // Udt parameters need a UdtTypeName as well, which the CreateParameter
                        // overloads set only when they are given a non-empty name.
                        return SqlDbType.Udt;
                    case FieldType.OID:      // GIS ObjectID: An integer field containing a unique, sequential number for each row in a table.
                    case FieldType.Integer:  // GIS Integer: A 4-byte signed integer value.
                        // OID and Integer share this test. Only a stored bigint widens to BigInt.
                        // Anything else, including a null columnInfo (string.Equals with a null
                        // argument returns false), stays Int.
                        if ("bigint".Equals(columnInfo?.DataTypeName, StringComparison.OrdinalIgnoreCase))
                        {
                            return SqlDbType.BigInt;
                        }
                        else
                        {
                            return SqlDbType.Int;
                        }
                    case FieldType.SmallInteger: // GIS SmallInteger: A 2-byte signed integer value.
                        // Bit and tinyint columns keep their narrower SQL types, and every other
                        // name, or none, gives SmallInt.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "":
                            case "smallint":
                                return SqlDbType.SmallInt;
                            case "bit":
                                return SqlDbType.Bit;
                            case "tinyint":
                                return SqlDbType.TinyInt;
                            default:
                                return SqlDbType.SmallInt;
                        }
                    case FieldType.String: // GIS String: A character string.
                        // Unknown or missing names give NVarChar, so text with no column info is
                        // sent as Unicode.
                        switch (columnInfo?.DataTypeName?.ToLower())
                        {
                            case "char":
                                return SqlDbType.Char;
                            case "varchar":
                                return SqlDbType.VarChar;
                            case "text":
                                return SqlDbType.Text;
                            case "nchar":
                                return SqlDbType.NChar;
                            case "nvarchar":
                                return SqlDbType.NVarChar;
                            case "ntext":
                                return SqlDbType.NText;
                            default:
                                return SqlDbType.NVarChar;
                        }
                    case FieldType.XML: // GIS XML: An XML-formatted character string. Only valid in the geodatabase.
                        return SqlDbType.Xml;
                    default:
                        // Field types not listed here yield -1 cast to SqlDbType. That value is
                        // not a defined member, so no exception is raised, and a caller can
                        // recognise the unmapped case by comparing against it.
                        return ((SqlDbType)(-1));
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace, so callers see the
                // exception as if no catch were here.
                throw;
            }
        }

        /// <summary>
        /// Gives the .NET type that values of each Esri field type are handled as. A null return
        /// means no mapping, for Raster and for any type not listed. The integer family always
        /// gives int or short here, even where EsriFieldTypeToDatabaseType picks BigInt, Bit or
        /// TinyInt from the column info.
        /// </summary>
        public override Type EsriFieldTypeToNetType(FieldType fieldType)
        {
            try
            {
                switch (fieldType)
                {
                    case FieldType.Blob:     // GIS BLOB: An ordered sequence of multiple bytes.
                        return typeof(byte[]);
                    case FieldType.Raster:   // GIS Raster: A raster value. Used only for ArcObjects compatibility.
                        return null;
                    case FieldType.GlobalID:    // GIS GlobalID: A 16-byte character string that the database maintains as a unique, system-generated identifier for a row.
                    case FieldType.GUID:        // GIS GUID: A 16-byte character string that the application maintains and guarantees to be unique within a table.
                        return typeof(Guid);
                    case FieldType.Date: // GIS Date: A date field.
                        return typeof(DateTime);
                    case FieldType.Double:   // GIS Double: An 8-byte floating-point number, also known as a "double-precision" number.
                        return typeof(double);
                    case FieldType.Single:   // GIS Single: A single-precision (4-byte) floating-point number.
                        return typeof(float);
                    case FieldType.Geometry: // GIS Geometry: A geometry value. Only valid in the Geodatabase.
                        // Geometry values are carried as byte arrays on the .NET side, while the
                        // database side sends them as a Udt.
                        return typeof(byte[]);
                    case FieldType.OID:      // GIS ObjectID: An integer field containing a unique, sequential number for each row in a table.
                    case FieldType.Integer:  // GIS Integer: A 4-byte signed integer value.
                        return typeof(int);
                    case FieldType.SmallInteger: // GIS SmallInteger: A 2-byte signed integer value.
                        return typeof(short);
                    case FieldType.String: // GIS String: A character string.
                        return typeof(string);
                    case FieldType.XML: // GIS XML: An XML-formatted character string. Only valid in the geodatabase.
                        // XML travels as a plain string, the same as String.
                        return typeof(string);
                    default:
                        return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Creates a database parameter
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <param name="columnType"><see cref="SqlDbType"/></param>
        /// <param name="columnValue">Value</param>
        /// <param name="udtTypeName">UDT type if case</param>
        /// <returns>SQL parameter</returns>
        public override SqlParameter CreateParameter(string columnName, SqlDbType columnType, object columnValue = null, string udtTypeName = null)
        {
            // The name comes from ParameterName(columnName), and SourceColumn keeps the raw column
            // name so a data adapter can map the parameter back to its DataTable column. The value
            // is first run through CastParameterValue for the requested type.
            var pprm = new SqlParameter(ParameterName(columnName), columnType)
            {
                SourceColumn = columnName,
                Value = CastParameterValue(columnType, columnValue)
            };
            // DateTime and DateTimeOffset values force DateTime2 after the value has been set, so
            // the cast above still used the requested type. Example: columnType Date with a
            // DateTime value ends as a DateTime2 parameter.
            if ((columnValue is DateTime) || (columnValue is DateTimeOffset))
            {
                pprm.SqlDbType = SqlDbType.DateTime2;
            }
            // The UDT name is applied only when one is supplied, which geometry parameters of type
            // Udt need.
            if (!String.IsNullOrEmpty(udtTypeName))
                pprm.UdtTypeName = udtTypeName;
            return pprm;
        }
        /// <summary>
        /// Creates a database parameter
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <param name="columnType"><see cref="DbType"/></param>
        /// <param name="columnValue">Value</param>
        /// <param name="udtTypeName">UDT type if case</param>
        /// <returns>SQL parameter</returns>
        public override SqlParameter CreateParameter(string columnName, DbType columnType, object columnValue = null, string udtTypeName = null)
        {
            // SqlParameter has no constructor taking a DbType, so this call binds to the (name,
            // value) form with the enum as a provisional value. The initializer then sets DbType
            // and replaces Value, which is why DbType is assigned again here.
            var pprm = new SqlParameter(ParameterName(columnName), columnType)
            {
                DbType = columnType,
                SourceColumn = columnName,
                Value = CastParameterValue(columnType, columnValue)
            };
            // Setting SqlDbType to DateTime2 also replaces the DbType set above, so date values
            // end as DateTime2 whatever DbType was asked for.
            if ((columnValue is DateTime) || (columnValue is DateTimeOffset))
            {
                pprm.SqlDbType = SqlDbType.DateTime2;
            }
            if (!String.IsNullOrEmpty(udtTypeName))
                pprm.UdtTypeName = udtTypeName;
            return pprm;
        }
        /// <summary>
        /// Creates a database parameter
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <param name="columnValue">Value</param>
        /// <param name="udtTypeName">UDT type if case</param>
        /// <returns>SQL parameter</returns>
        public override SqlParameter CreateParameter(string columnName, object columnValue, string udtTypeName = null)
        {
            // A typed call with a string or null value binds to this form: the type comes as the
            // value and the value as the type name.
            if (columnValue is SqlDbType sqlDbType)
                return CreateParameter(columnName, sqlDbType, (object)udtTypeName);
            // No type is set on this untyped path, so SqlClient infers it from the value. The only
            // exception is dates, which are pinned to DateTime2 below.
            var p = new SqlParameter();
            try
            {
                p.ParameterName = ParameterName(columnName);
                p.SourceColumn = columnName;
                if (!String.IsNullOrEmpty(udtTypeName))
                    p.UdtTypeName = udtTypeName;
                // SqlClient sends SQL NULL only for DBNull.Value, so both null and DBNull.Value
                // are stored as DBNull.Value. Example: CreateParameter("name", null) yields a NULL
                // parameter with no explicit type.
                if (columnValue != DBNull.Value && columnValue != null)
                {
                    p.Value = columnValue;
                    if ((columnValue is DateTime) || (columnValue is DateTimeOffset))
                    {
                        p.SqlDbType = SqlDbType.DateTime2;
                    }
                }
                else
                    p.Value = DBNull.Value;
                return p;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Creates a database parameter
        /// </summary>
        /// <param name="columnType"><see cref="SqlDbType"/></param>
        /// <param name="paramPosition">Positional value</param>
        /// <param name="columnValue">Value</param>
        /// <param name="udtTypeName">UDT type if case</param>
        /// <returns>SQL parameter</returns>
        public override SqlParameter CreateParameter(SqlDbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null)
        {
            // Positional variant of the SqlDbType overload. The name comes from
            // ParameterName(int), so position 3 is named from "p3", while SourceColumn still
            // carries the column name for adapter mapping.
            var pprm = new SqlParameter(ParameterName(paramPosition), columnType)
            {
                SourceColumn = columnName,
                Value = CastParameterValue(columnType, columnValue)
            };
            if ((columnValue is DateTime) || (columnValue is DateTimeOffset))
            {
                pprm.SqlDbType = SqlDbType.DateTime2;
            }
            if (!String.IsNullOrEmpty(udtTypeName))
                pprm.UdtTypeName = udtTypeName;
            return pprm;
        }
        /// <summary>
        /// Creates a database parameter
        /// </summary>
        /// <param name="paramPosition">Positional value</param>
        /// <param name="columnValue">Value</param>
        /// <param name="udtTypeName">UDT type if case</param>
        /// <returns>SQL parameter</returns>
        public override SqlParameter CreateParameter(DbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null)
        {
            // As in the named DbType overload, the constructor call binds to the (name, value)
            // form, and the initializer supplies the real DbType and value.
            var pprm = new SqlParameter(ParameterName(paramPosition), columnType)
            {
                DbType = columnType,
                SourceColumn = columnName,
                Value = CastParameterValue(columnType, columnValue)
            };
            if ((columnValue is DateTime) || (columnValue is DateTimeOffset))
            {
                pprm.SqlDbType = SqlDbType.DateTime2;
            }
            if (!String.IsNullOrEmpty(udtTypeName))
                pprm.UdtTypeName = udtTypeName;
            return pprm;
        }
        /// <summary>
        /// Creates a database parameter
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <param name="columnValue">Value</param>
        /// <param name="paramPosition">Positional value</param>
        /// <param name="udtTypeName">UDT type if case</param>
        /// <returns>SQL parameter</returns>
        public override SqlParameter CreateParameter(string columnName, object columnValue, int paramPosition, string udtTypeName = null)
        {
            // Positional variant of the untyped overload. The type is inferred by SqlClient, null
            // becomes DBNull.Value, and dates become DateTime2.
            var p = new SqlParameter();
            try
            {
                p.ParameterName = ParameterName(paramPosition);
                p.SourceColumn = columnName;
                if (!String.IsNullOrEmpty(udtTypeName))
                    p.UdtTypeName = udtTypeName;
                if (columnValue != DBNull.Value && columnValue != null)
                {
                    p.Value = columnValue;
                    if ((columnValue is DateTime) || (columnValue is DateTimeOffset))
                    {
                        p.SqlDbType = SqlDbType.DateTime2;
                    }
                }
                else
                    p.Value = DBNull.Value;
                return p;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Create a positional parameter with an explicit SQL Server type.
        /// </summary>
        /// <param name="columnType">SQL Server parameter type</param>
        /// <param name="paramPosition">Zero-based position in the command</param>
        /// <param name="columnName">Source column name</param>
        /// <param name="columnValue">Parameter value</param>
        /// <param name="udtTypeName">UDT type name when applicable</param>
        /// <returns><see cref="SqlParameter"/></returns>
        public override SqlParameter CreatePositionalParameter(SqlDbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null)
        {
            // The name is built from "p" plus the position, as ParameterName(int) does. Position 0
            // gives a name built from "p0", so parameters made here and by the positional
            // CreateParameter overloads share one naming scheme.
            var pprm = new SqlParameter(ParameterName($"p{paramPosition}"), columnType)
            {
                SourceColumn = columnName,
                Value = CastParameterValue(columnType, columnValue)
            };
            if ((columnValue is DateTime) || (columnValue is DateTimeOffset))
            {
                pprm.SqlDbType = SqlDbType.DateTime2;
            }
            if (!String.IsNullOrEmpty(udtTypeName))
            {
                pprm.UdtTypeName = udtTypeName;
            }
            return pprm;
        }
        /// <summary>
        /// Generates an enquoted parameter name from the parameter position
        /// </summary>
        /// <param name="position">Position</param>
        /// <returns>Quoted string</returns>
        public override string ParameterName(int position)
        {
            // Calls the base implementation directly with "p" and the position appended. Example:
            // position 2 becomes base.ParameterName("p2"), and the base decides the prefix.
            return base.ParameterName($"p{position}");
        }

        /// <summary>
        /// Drops the table. When cleanMetadata is set, it also deletes the table's rows from the
        /// feature-class registry with the same command. If CreateCommand reports a transaction
        /// through isTransaction, both statements commit or roll back together.
        /// </summary>
        public override void DeleteTable(string schemaName, string tableName, bool cleanMetadata)
        {
            // With no Connection the call returns without doing anything.
            if (Connection != null)
            {
                // The state is captured before opening, so the finally block closes only a
                // connection this method opened.
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    var isTransaction = false;
                    // Schema and table are written into the DROP text through QualifyTableName
                    // with quoting, because SQL identifiers cannot be bound as parameters. The
                    // registry delete below binds them as values instead.
                    using (var cmd = CreateCommand(out isTransaction, true, $"DROP TABLE {QualifyTableName(schemaName, tableName, true)}"))
                    {
                        try
                        {
                            cmd.ExecuteNonQuery();
                            if (cleanMetadata)
                            {
                                // The names are unquoted before binding, so a quoted schema or
                                // table name is compared to the registry by its bare text.
                                var pSchemaParam = new SqlParameter(ParameterName("schema"), UnquoteIdentifier(schemaName));
                                var pTableParam = new SqlParameter(ParameterName("table"), UnquoteIdentifier(tableName));
                                cmd.Parameters.Add(pSchemaParam);
                                cmd.Parameters.Add(pTableParam);
                                // The same command object is reused, keeping its connection and
                                // transaction, and the two parameters added above belong only to
                                // this DELETE.
                                cmd.CommandText = ($"DELETE FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                                    $"WHERE {QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = {pSchemaParam.ParameterName} " +
                                    $"AND {QuoteIdentifier(_featureClassDataSourceColumn)} = {pTableParam.ParameterName}");
                                cmd.ExecuteNonQuery();
                            }
                            if (isTransaction)
                            {
                                // A committed transaction cannot be used again, so the shared
                                // _dbTransaction field is cleared after Commit.
                                _dbTransaction.Commit();
                                _dbTransaction = null;
                            }
                        }
                        catch
                        {
                            if (isTransaction)
                            {
                                // A failure in either statement rolls back both, when a
                                // transaction exists, and then rethrows to the caller.
                                _dbTransaction.Rollback();
                                _dbTransaction = null;
                            }
                            throw;
                        }

                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // The connection is closed only if it was closed on entry. Errors from Close
                    // are ignored so they do not replace the method's own result or exception.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Get the list of feature layers from the database
        /// (Does not restrict on user permissions)
        /// </summary>
        /// <returns>List of <see cref="GISquirrelTableInfo"/></returns>
        public override async Task<List<GISquirrelTableInfo>> GetFeatureClasses()
        {
            // The list is created before any checks so every exit path returns a list, never null.
            var fClasses = new List<GISquirrelTableInfo>();
            if (Connection != null)
            {
                // _semaphore serialises this async method with any other code that waits on it. It
                // is acquired only when a connection exists, and released in the matching finally.
                await _semaphore.WaitAsync();

                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using var cmd = CreateCommand(out var isTransaction, false, null);
                    // The same alias is used inside the SQL and for reader.GetOrdinal, so the two
                    // must stay in step.
                    string spatialIndexNameColumn = "spatialindex";
                    // The query reads every registry row and tags it with DB_NAME() as
                    // DataSourceCatalog. It LEFT JOINs spatial indexes (sys.indexes type 4) on
                    // schema, source name and geometry column. ROW_NUMBER partitioned by the name
                    // column keeps one row per feature-class name, so a duplicated name or a
                    // column with several spatial indexes still yields a single entry.
                    cmd.CommandText =
                        "WITH cte AS (" +
                            $"SELECT m.*,DB_NAME() AS {QuoteIdentifier("DataSourceCatalog")},td.{QuoteIdentifier(spatialIndexNameColumn)} " +
                            $",ROW_NUMBER() OVER(PARTITION BY m.{QuoteIdentifier(_featureClassNameColumn)} ORDER BY m.{QuoteIdentifier(_featureClassNameColumn)}) AS rowid " +
                            $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                            "LEFT JOIN (" +
                                $"SELECT OBJECT_SCHEMA_NAME(ix.[object_id]) AS view_schema,OBJECT_NAME(ix.[object_id]) AS [view_name],c.[name] AS column_name,ix.[name] AS [spatialindex] " +
                                "FROM [sys].[indexes] ix INNER JOIN [sys].[index_columns] ic ON ix.[object_id] = ic.[object_id] AND ix.[index_id] = ic.[index_id] " +
                                "INNER JOIN [sys].[all_columns] c ON ic.[object_id] = c.[object_id] AND ic.[column_id] = c.[column_id] WHERE ix.[type] = 4" +
                            $") td ON m.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = td.[view_schema] AND m.{QuoteIdentifier(_featureClassDataSourceColumn)} = td.[view_name] " +
                            $"AND m.{QuoteIdentifier(_featureClassGeometryColumnColumn)} = td.[column_name] " +
                        ") SELECT * FROM cte WHERE rowid = 1 ORDER BY name";
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // PropertyDictionary is built once from the reader's columns. Each entry
                        // pairs a FeatureClassTable property with a getter that reads the reader's
                        // current row, so calling them inside the loop fills one object per row.
                        var propSetters = PropertyDictionary(reader);
                        // The ordinal is looked up once before the loop. The IsDBNull check below
                        // gives a null SpatialIndexName when the LEFT JOIN found no spatial index.
                        var ixSpatIndex = reader.GetOrdinal(spatialIndexNameColumn);
                        while (await reader.ReadAsync())
                        {
                            var fc = new FeatureClassTable();
                            foreach (KeyValuePair<PropertyInfo, Func<object>> pd in propSetters)
                            {
                                pd.Key.SetValue(fc, pd.Value());
                            }
                            // TableName is the schema-qualified source name built without quoting.
                            var tableInfo = new GISquirrelTableInfo(fc)
                            {
                                TableName = QualifyTableName(fc.DataSourceSchema, fc.DataSource, false),
                                SpatialIndexName = ixSpatIndex > -1 && !reader.IsDBNull(ixSpatIndex) ? reader.GetString(ixSpatIndex) : null
                            };
                            fClasses.Add(tableInfo);
                        }
                    }
                    // Field info is fetched only after the reader is disposed, so these further
                    // queries on the same connection do not overlap an open reader.
                    foreach(var fClass in fClasses)
                    {
                        fClass.FieldInfo = await GetFieldInfoAsync(fClass);
                    }
                    // On success the fully populated list is returned. Any exception is caught and
                    // dropped, and control falls through to the return at the end with whatever
                    // entries were added before the failure.
                    return fClasses;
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
                            catch { }
                        }
                    }
                    // Released on every path, including exceptions, to pair with the WaitAsync
                    // above.
                    _semaphore.Release();
                }
            }
            // Reached when there is no connection, or after an exception. The list is then empty
            // or holds only the entries read before the failure.
            return fClasses;
        }
        /// <summary>
        /// Return the feature count for the feature class in <paramref name="tableInfo"/>
        /// </summary>
        /// <param name="tableInfo"><see cref="GISquirrelTableInfo"/></param>
        /// <returns>Feature count</returns>
        public override int CountFeatureClass(GISquirrelTableInfo tableInfo)
        {
            // Counts registry rows whose name column equals tableInfo.Name, not the features in
            // the source table. A return of -1 means a null tableInfo, no connection or a failed
            // query.
            if (tableInfo != null && Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using (var cmd = CreateCommand(out var isTransaction, false, null))
                    {
                        // The feature-class name is bound as a value, with the parameter named
                        // after the registry's name column.
                        var pFcParam = new SqlParameter(ParameterName(_featureClassNameColumn), tableInfo.Name);
                        cmd.Parameters.Add(pFcParam);
                        cmd.CommandText = (
                            $"SELECT COUNT(*) " +
                            $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                            $"WHERE {QuoteIdentifier(_featureClassNameColumn)} = {pFcParam.ParameterName}");
                        // ExecuteScalar returns the single COUNT(*) value, and Convert.ToInt32
                        // turns it into the result.
                        return Convert.ToInt32(cmd.ExecuteScalar());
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
                            catch { }
                        }
                    }
                }
            }
            // Reached for null input, no connection, or after an exception was swallowed above.
            return -1;
        }

        /// <summary>
        /// Groups the source's rows by the STGeometryType() text of its geometry column and returns
        /// a count for each converted GeometryType. Exceptions propagate, and an empty dictionary
        /// means no connection or no non-NULL geometries.
        /// </summary>
        public override Dictionary<GeometryType, int> FeatureCountByGeometryType(GISquirrelTableInfo tableInfo)
        {
            var counts = new Dictionary<GeometryType, int>();
            if (Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // The geometry column and the source table are quoted into the text, because
                    // identifiers cannot be parameters.
                    using (var cmd = CreateCommand(out var isTransaction, false, 
                        $"SELECT {QuoteIdentifier(tableInfo.GeometryColumn)}.STGeometryType() AS [STGeometryType],COUNT(*) AS [count] " +
                        $"FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                        $"GROUP BY {QuoteIdentifier(tableInfo.GeometryColumn)}.STGeometryType()"))
                    {
                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // Rows with a NULL geometry give a NULL type string, so they are
                                // skipped and not counted under any type.
                                if (rdr.IsDBNull(0) == true || rdr.IsDBNull(1) == true)
                                {
                                    continue;
                                }
                                // Different type strings can convert to the same GeometryType, so
                                // counts are summed rather than added once. Example: groups of 10
                                // and 5 rows that convert to one type give 15.
                                var geomType = rdr.GetString(0).GeometryTypeStringToGeometryType();
                                if (counts.ContainsKey(geomType))
                                {
                                    counts[geomType] = counts[geomType] + rdr.GetInt32(1);
                                }
                                else
                                {
                                    counts.Add(geomType, rdr.GetInt32(1));
                                }
                            }
                            // Returning inside the using blocks still disposes the reader and
                            // command and runs the finally below.
                            return counts;
                        }
                    }
                }
                catch (Exception)
                {
                    // Unlike the count and type lookups, failures here reach the caller.
                    throw;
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
                            catch { }
                        }
                    }
                }
            }
            // Reached only when there is no connection, and then returns an empty dictionary.
            return counts;
        }

        /// <summary>
        /// Groups the source's rows by the STSrid of the geometry column. GROUP BY yields each SRID
        /// once, so the Add below never meets a duplicate key.
        /// </summary>
        public override Dictionary<int, int> FeatureCountBySrid(GISquirrelTableInfo tableInfo)
        {
            var counts = new Dictionary<int, int>();
            if (Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using (var cmd = CreateCommand(out var isTransaction, false,
                        $"SELECT {QuoteIdentifier(tableInfo.GeometryColumn)}.STSrid AS [STSrid],COUNT(*) AS [count] " +
                        $"FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                        $"GROUP BY {QuoteIdentifier(tableInfo.GeometryColumn)}.STSrid"))
                    {
                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // Rows with NULL geometry have a NULL STSrid and are skipped.
                                // Example: two rows with SRID 0 and one NULL geometry give {0: 2}.
                                if (rdr.IsDBNull(0) == true || rdr.IsDBNull(1) == true)
                                {
                                    continue;
                                }
                                counts.Add(rdr.GetInt32(0), rdr.GetInt32(1));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Errors propagate to the caller after the finally block runs.
                    throw;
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
                            catch { }
                        }
                    }
                }
            }
            // An empty dictionary means no connection or no rows with a non-NULL geometry.
            return counts;
        }

        /// <summary>
        /// Looks up the source in INFORMATION_SCHEMA.TABLES with schema and name bound as values.
        /// "BASE TABLE" gives Table and "VIEW" gives View. No matching row (ExecuteScalar returns
        /// null), any other type text, an error or no connection all give Unknown.
        /// </summary>
        public override DataSourceType GetDataSourceType(GISquirrelTableInfo tableInfo)
        {
            if (Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using (var cmd = CreateCommand(out var isTransaction, false, null))
                    {
                        var pSchemaParam = new SqlParameter(ParameterName("schemaName"), tableInfo.DataSourceSchema);
                        var pTableParam = new SqlParameter(ParameterName("tableName"), tableInfo.DataSource);
                        cmd.Parameters.Add(pSchemaParam);
                        cmd.Parameters.Add(pTableParam);
                        cmd.CommandText = 
                            "SELECT TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = " + pSchemaParam.ParameterName
                            + " AND TABLE_NAME = " + pTableParam.ParameterName;
                        // The as string cast turns a null or non-string scalar into null, which
                        // matches no case and falls through to Unknown.
                        switch (cmd.ExecuteScalar() as string)
                        {
                            case "BASE TABLE":
                                return DataSourceType.Table;
                            case "VIEW":
                                return DataSourceType.View;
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
                            catch { }
                        }
                    }
                }
            }
            return DataSourceType.Unknown;
        }
        /// <summary>
        /// Count the number of features in the layer identified in <paramref name="tableInfo"/>
        /// </summary>
        /// <returns>Feature count</returns>
        public override int FeatureCount(GISquirrelTableInfo tableInfo)
        {
            if (Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using (var cmd = CreateCommand(out var isTransaction, false, null))
                    {
                        // For a table, the stored row count in sysindexes is read instead of
                        // scanning the rows. Views, and any other type, count with COUNT(*).
                        if (tableInfo.DataSourceType == DataSourceType.Table)
                        {
                            // The schema-qualified name is built unquoted from unquoted parts and
                            // bound as a value for OBJECT_ID to resolve on the server.
                            var pTableParam = new SqlParameter(ParameterName("tableName"), QualifyTableName(
                                UnquoteIdentifier(tableInfo.DataSourceSchema), 
                                UnquoteIdentifier(tableInfo.DataSource), 
                                false));
                            cmd.Parameters.Add(pTableParam);
                            // If OBJECT_ID cannot resolve the name, no row is returned,
                            // ExecuteScalar yields null, and Convert.ToInt32(null) gives 0.
                            cmd.CommandText = "SELECT [rows] FROM [sysindexes] WHERE [id] = OBJECT_ID(" + pTableParam.ParameterName + ")";
                        }
                        else
                        {
                            // The COUNT(*) path quotes the names into the text instead, because
                            // they are used as identifiers here.
                            cmd.CommandText = $"SELECT COUNT(*) FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}";
                        }
                        // Convert.ToInt32 accepts both the int from COUNT(*) and the value read
                        // from sysindexes.
                        return Convert.ToInt32(cmd.ExecuteScalar());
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
                            catch { }
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Get the extent of the table or view referenced in <paramref name="tableInfo"/>
        /// </summary>
        /// <param name="tableInfo"><see cref="GISquirrelTableInfo"/></param>
        /// <returns><see cref="Envelope"/></returns>
        public override Envelope Extent(GISquirrelTableInfo tableInfo)
        {
            // The envelope starts as null so each branch below can fill it, and the checks after
            // the switch can tell whether any did.
            var envelope = (Envelope)null;
            if (tableInfo != null && Connection != null)
            {
                var previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using (var cmd = CreateCommand(out var isTransaction, false, null))
                    {
                        // Source types other than Table and View leave the envelope null, so they
                        // end at the spatial reference's bounding box.
                        switch (tableInfo.DataSourceType)
                        {
                            case DataSourceType.Table:
                                // Earth tolerance computation for Table works, but would fail for View.
                                // For Views, the logic requires knowledge of the underlying spatial type(s).
                                if (TryGetTableGeometryType(tableInfo) && tableInfo.HasZ)
                                {
                                    EnvelopeFromAggregate(ref envelope, tableInfo, cmd);
                                }
                                else if ((envelope = EnvelopeFromSpatialIndex(tableInfo)) == null)
                                {
                                    // Reached when the spatial index gives no envelope, so the
                                    // extent is aggregated from the rows instead.
                                    EnvelopeFromAggregate(ref envelope, tableInfo, cmd);
                                }
                                break;
                            case DataSourceType.View:
                                // Only a view definition that does not match _rxWhere takes the
                                // spatial-index route over the view's underlying spatial tables. A
                                // matching definition goes straight to the aggregate.
                                if (!_rxWhere.IsMatch(GetViewDefinition(tableInfo.DataSourceSchema, tableInfo.DataSource)))
                                {
                                    var spatialTables = GetViewSpatialTables(tableInfo, cmd);
                                    if (spatialTables != null && spatialTables.Any())
                                    {
                                        // The accumulating envelope starts in the table's SRID, or
                                        // in an unknown coordinate system when Srid is 0 or less,
                                        // and EnvelopeFromSpatialIndexes then extends it through
                                        // ref.
                                        envelope ??= EnvelopeBuilderEx.CreateEnvelope(tableInfo.Srid > 0 ? SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid) :
                                            ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()));
                                        EnvelopeFromSpatialIndexes(ref envelope, spatialTables, cmd);
                                    }
                                    else
                                    {
                                        // The view has no spatial tables behind it, so the extent
                                        // is aggregated from the view's rows.
                                        EnvelopeFromAggregate(ref envelope, tableInfo, cmd);
                                    }
                                }
                                else
                                {
                                    EnvelopeFromAggregate(ref envelope, tableInfo, cmd);
                                }
                                break;
                        }
                        // A missing, empty or zero-width result is replaced by the spatial
                        // reference's bounding box. Example: a source holding a single point gives
                        // XMin == XMax and takes this fallback.
                        if (envelope == null || envelope.IsEmpty || envelope.XMin >= envelope.XMax || envelope.YMin >= envelope.YMax)
                        {
                            envelope = GetBoundingBoxOfSpatialReference(tableInfo);
                        }
                        // The extent is written back into tableInfo as a side effect, so callers
                        // that reuse the object see the computed bounds.
                        tableInfo.ExtentLeft = envelope.XMin;
                        tableInfo.ExtentBottom = envelope.YMin;
                        tableInfo.ExtentRight = envelope.XMax;
                        tableInfo.ExtentTop = envelope.YMax;
                        return envelope;
                    }
                }
                catch (Exception)
                {
                    // Any failure returns the spatial reference's bounding box instead of
                    // throwing, and in that path the tableInfo extent fields are left unchanged.
                    if (tableInfo != null)
                    {
                        return GetBoundingBoxOfSpatialReference(tableInfo);
                    }
                    throw;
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
                            catch { }
                        }
                    }
                }
            }
            // Reached with a null tableInfo or no connection, returning an empty envelope with no
            // spatial reference.
            return envelope ?? EnvelopeBuilderEx.CreateEnvelope((SpatialReference)null);
        }
    }
}
