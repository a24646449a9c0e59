/*
 * Reads and maintains the feature-class registry of a PostgreSQL/PostGIS database, and derives
 * counts and extents from the spatial tables and views that the registry points to. Every method
 * follows the same connection pattern: it records the connection state, opens it, and closes it in
 * finally only if it was closed on entry, so a connection the caller already opened stays open.
 * The insert, update and delete methods ask CreateCommand for a transactional command and commit
 * or roll back `_dbTransaction` only when `local` comes back true. UpdateFeatureClass relies on
 * CountFeatureClass running on the same open connection.
 */
using ArcGIS.Core.Geometry;
using Npgsql;
using NpgsqlTypes;
using NetTopologySuite.IO;
using GeometryType = ArcGIS.Core.Geometry.GeometryType;
using Npgsql.Schema;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Reflection.Metadata;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Threading.Tasks;
using System.Windows;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction,
                                         NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        #region Methods

        /// <summary>
        /// Builds one GISquirrelTableInfo per registry row, ordered by name, with its spatial index
        /// name, field info and geometry type filled in. Any exception is swallowed, so the caller
        /// gets whatever was collected before the failure, or an empty list.
        /// </summary>
        public override async Task<List<GISquirrelTableInfo>> GetFeatureClasses()
        {
            List<GISquirrelTableInfo> fClasses = new List<GISquirrelTableInfo>();

            if (Connection != null)
            {
                // Only this method takes `_semaphore`, so concurrent calls of GetFeatureClasses
                // run one at a time.
                await _semaphore.WaitAsync();

                // Captured before opening so that finally can restore the caller's state: closed
                // on entry means closed on exit, open on entry means left open.
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // This alias is used both in the SQL and in GetOrdinal below, so the two must
                    // match.
                    string spatialIndexNameColumn = "spatialindex";

                    // The subquery lists every index on an ordinary table (`relkind = 'r'`)
                    // together with each column in its key (`attnum = ANY(indkey)`). The LEFT JOIN
                    // keeps registry rows that have no matching index; their spatialindex is NULL.
                    // Views never match, because only `'r'` relations are listed.
                    // `current_database()` is exposed as DataSourceCatalog so that the property
                    // mapping can fill it like any other column.
                    string query = $"SELECT m.*" +
                                   $",current_database() AS {QuoteIdentifier("DataSourceCatalog")}" +
                                   $",td.{spatialIndexNameColumn} " +

                                   $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                                   "LEFT JOIN (SELECT ci.relname AS spatialindex,n.nspname,ct.relname,a.attname " +
                                   " FROM pg_namespace n,pg_class ct,pg_class ci,pg_index ix,pg_attribute a " +
                                   " WHERE n.oid = ct.relnamespace " +
                                   " AND ct.oid = ix.indrelid " +
                                   " AND ci.oid = ix.indexrelid " +
                                   " AND a.attrelid = ct.oid " +
                                   " AND a.attnum = ANY(ix.indkey) " +
                                   " AND ct.relkind = 'r' " +
                                   ") td " +
                                   "ON m.datasourceschema = td.nspname AND m.datasource = td.relname AND m.geometrycolumn = td.attname " +
                                   "ORDER BY m.name";

                    // `out _` discards the flag that reports whether a transaction was started
                    // here. The `false` argument passes the query text directly.
                    using (NpgsqlCommand cmd = CreateCommand(out _, false, query))
                    {
                        using (NpgsqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each entry pairs a property with a getter that reads the matching
                            // column of the reader's current row. The entries are built once from
                            // the result schema and then invoked again for every row.
                            var propSetters = PropertyDictionary(reader);
                            // The ordinal is looked up once, outside the loop, and reused for
                            // every row.
                            int ixSpatIndex = reader.GetOrdinal(spatialIndexNameColumn);

                            while (await reader.ReadAsync())
                            {
                                // A fresh FeatureClassTable per row receives the column values
                                // before it is wrapped in GISquirrelTableInfo.
                                FeatureClassTable tempFClassTable = new FeatureClassTable();

                                foreach (var kvp in propSetters)
                                {
                                    // `kvp.Value()` is evaluated against the row the reader is
                                    // currently on, which is why this must run inside the
                                    // ReadAsync loop.
                                    kvp.Key.SetValue(tempFClassTable, kvp.Value());
                                }

                                // TableName is the unquoted schema-qualified name. A NULL
                                // spatialindex column (no matching index) becomes a null
                                // SpatialIndexName.
                                GISquirrelTableInfo fClassTable = new GISquirrelTableInfo(tempFClassTable)
                                {
                                    TableName = QualifyTableName(tempFClassTable.DataSourceSchema, tempFClassTable.DataSource, false),
                                    SpatialIndexName = ixSpatIndex > -1 && !reader.IsDBNull(ixSpatIndex) ? reader.GetString(ixSpatIndex) : null
                                };

                                fClasses.Add(fClassTable);
                            }
                        }

                        // This runs only after the reader's using block has ended. Npgsql allows
                        // one open reader per connection, so the per-class field and geometry
                        // queries cannot run while the registry reader is still open.
                        foreach (var fClass in fClasses)
                        {
                            fClass.FieldInfo = await GetFieldInfoAsync(fClass);
                            TryGetTableGeometryType(fClass);
                        }
                    }
                }
                catch (Exception)
                {
                    //Do nothing
                }
                finally
                {
                    // Closing happens only when this call was the one that opened the connection.
                    // A failure while closing is ignored so that the semaphore below is still
                    // released.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                CloseConnection();
                            }
                            catch { }
                        }
                    }

                    // Released in finally so that a failed call does not block later callers
                    // waiting on WaitAsync.
                    _semaphore.Release();
                }
            }

            return fClasses;
        }

        /// <summary>
        /// Returns the number of registry rows whose name equals `tableInfo.Name`. It returns -1
        /// when `tableInfo` or the connection is null, or when any step throws. UpdateFeatureClass
        /// treats a result of exactly 1 as "this name exists once".
        /// </summary>
        public override int CountFeatureClass(GISquirrelTableInfo tableInfo)
        {
            if (tableInfo != null && Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // No transaction is requested. When called from UpdateFeatureClass, the
                    // connection is already open, so the finally below leaves it open for the
                    // caller's transaction.
                    using (NpgsqlCommand cmd = CreateCommand(out _))
                    {
                        NpgsqlParameter parName = CreateParameter(_featureClassNameColumn, NpgsqlDbType.Varchar, tableInfo.Name);
                        cmd.Parameters.Add(parName);
                        cmd.CommandText = $"SELECT COUNT(*) " +
                                          $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                                          $"WHERE {QuoteIdentifier(_featureClassNameColumn)} = {parName.ParameterName}";
                        // COUNT(*) comes back as a bigint. Convert.ToInt32 narrows it, and a value
                        // above int.MaxValue would throw and be turned into -1 by the catch.
                        return Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception)
                {
                    //Do nothing
                }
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
                            catch { }
                        }
                    }
                }
            }
            // Reached on null input or after a swallowed exception.
            return -1;
        }

        /// <summary>
        /// Looks up the relation kind of DataSourceSchema.DataSource in pg_class. A null
        /// `tableInfo` throws inside the try and ends as Unknown.
        /// </summary>
        public override DataSourceType GetDataSourceType(GISquirrelTableInfo tableInfo)
        {
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    using (NpgsqlCommand cmd = CreateCommand(out _))
                    {
                        // Schema and table name are bound as parameters and compared to catalog
                        // values as-is, so they must match the stored (unquoted, case-exact)
                        // relation names.
                        NpgsqlParameter parSchemaName = CreateParameter("schemaName", NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
                        NpgsqlParameter parTableName = CreateParameter("tableName", NpgsqlDbType.Varchar, tableInfo.DataSource);
                        cmd.Parameters.Add(parSchemaName);
                        cmd.Parameters.Add(parTableName);

                        cmd.CommandText = $"SELECT c.relkind " +
                                          $"FROM pg_class c " +
                                          $"JOIN pg_namespace nsp ON c.relnamespace = nsp.oid " +
                                          $"WHERE nsp.nspname = {parSchemaName.ParameterName} " +
                                          $"AND c.relname = {parTableName.ParameterName}";

                        // relkind is PostgreSQL's single-byte "char" type, which Npgsql returns as
                        // a .NET char. No row at all gives null, so the pattern fails and the
                        // method returns Unknown.
                        if (cmd.ExecuteScalar() is char val)
                        {
                            // 'r' is an ordinary table. 'm' (materialized view) and 'v' (view) are
                            // both reported as View. Any other kind, such as partitioned or
                            // foreign tables, falls through to Unknown.
                            switch (val)
                            {
                                case 'r':
                                    return DataSourceType.Table;
                                case 'm':
                                case 'v':
                                    return DataSourceType.View;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    //Do nothing
                }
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
                            catch { }
                        }
                    }
                }
            }
            return DataSourceType.Unknown;
        }

        /// <summary>
        /// Returns a row count: a catalog value for tables, an exact count otherwise. It returns -1
        /// when the connection is null or a step throws. A null `tableInfo` throws inside the try
        /// and also ends as -1.
        /// </summary>
        public override int FeatureCount(GISquirrelTableInfo tableInfo)
        {
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    using (NpgsqlCommand cmd = CreateCommand(out _))
                    {
                        // For tables the count is read from pg_class instead of scanning the
                        // table, so it costs one catalog lookup regardless of table size.
                        if (tableInfo.DataSourceType == DataSourceType.Table)
                        {
                            NpgsqlParameter parSchemaName = CreateParameter("tableSchema", NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
                            NpgsqlParameter parTableName = CreateParameter("tableName", NpgsqlDbType.Varchar, tableInfo.DataSource);
                            cmd.Parameters.Add(parSchemaName);
                            cmd.Parameters.Add(parTableName);
                            // reltuples is the planner's row estimate, kept up to date by VACUUM
                            // and ANALYZE, not an exact count. It is a float4. Convert.ToInt32
                            // rounds it, for example 1234.6 becomes 1235. If the relation is not
                            // found, ExecuteScalar returns null and Convert.ToInt32 returns 0.
                            cmd.CommandText = $"SELECT c.reltuples " +
                                              $"FROM pg_class c JOIN pg_namespace n " +
                                              $"ON c.relnamespace = n.oid " +
                                              $"WHERE n.nspname = {parSchemaName.ParameterName} " +
                                              $"AND c.relname = {parTableName.ParameterName}";
                        }
                        else
                        {
                            // Views and Unknown sources are counted exactly with a full COUNT(*)
                            // over the quoted schema-qualified name.
                            cmd.CommandText = $"SELECT COUNT(*) " +
                                              $"FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}";
                        }

                        // Both branches end here. A bigint COUNT above int.MaxValue throws
                        // OverflowException, which the catch turns into -1.
                        return Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception)
                {
                    //DO nothing
                }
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
                            catch { }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Groups the rows by PostGIS ST_GeometryType and maps each group to an ArcGIS
        /// GeometryType. Unlike the methods above, it rethrows exceptions after the connection has
        /// been restored. Rows with a NULL geometry produce a NULL group key and are skipped, so
        /// they appear in no count.
        /// </summary>
        public override Dictionary<GeometryType, int> FeatureCountByGeometryType(GISquirrelTableInfo tableInfo)
        {
            Dictionary<GeometryType, int> featureCounts = new Dictionary<GeometryType, int>();

            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // GeometryColumn is identifier-quoted. The schema and table go through
                    // QualifyTableName with quoting on.
                    string cmdText = $"SELECT ST_GeometryType({QuoteIdentifier(tableInfo.GeometryColumn)}) AS STGeometryType," +
                                     $"COUNT(*) AS count FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                     $"GROUP BY ST_GeometryType({QuoteIdentifier(tableInfo.GeometryColumn)})";

                    using (NpgsqlCommand cmd = CreateCommand(out _, false, cmdText))
                    {
                        using (NpgsqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Column 0 is NULL for the group of NULL geometries. That group is
                                // skipped.
                                if (!reader.IsDBNull(0) && !reader.IsDBNull(1))
                                {
                                    GeometryType geomType = reader.GetString(0).GeometryTypeStringToGeometryType();

                                    // Several PostGIS type names can convert to the same
                                    // GeometryType. In that case their counts are added together
                                    // instead of calling Add twice. For example, groups of 3 and 5
                                    // rows that map to one type give 8.
                                    if (!featureCounts.ContainsKey(geomType))
                                    {
                                        featureCounts.Add(geomType, reader.GetInt32(1));
                                    }
                                    else
                                    {
                                        featureCounts[geomType] += reader.GetInt32(1);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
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
                                CloseConnection();
                            }
                            catch { }
                        }
                    }
                }
            }

            return featureCounts;
        }

        /// <summary>
        /// Counts rows per SRID of the geometry column and rethrows any exception once the
        /// connection has been handled. Rows with NULL geometry have a NULL ST_Srid and are left
        /// out.
        /// </summary>
        public override Dictionary<int, int> FeatureCountBySrid(GISquirrelTableInfo tableInfo)
        {
            Dictionary<int, int> featureCounts = new Dictionary<int, int>();

            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    string cmdText = $"SELECT ST_Srid({QuoteIdentifier(tableInfo.GeometryColumn)}) AS STSrid," +
                                     $"COUNT(*) AS count FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                     $"GROUP BY ST_Srid({QuoteIdentifier(tableInfo.GeometryColumn)})";

                    using (NpgsqlCommand cmd = CreateCommand(out _, false, cmdText))
                    {
                        using (NpgsqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(0) && !reader.IsDBNull(1))
                                {
                                    // GROUP BY yields each SRID once, so Add never meets a
                                    // duplicate key. GetInt32 on the bigint count column relies on
                                    // the provider narrowing the value.
                                    featureCounts.Add(reader.GetInt32(0), reader.GetInt32(1));
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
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
                                CloseConnection();
                            }
                            catch { }
                        }
                    }
                }
            }

            return featureCounts;
        }

        /// <summary>
        /// Works out an extent for the source, falls back to the spatial reference's bounding box
        /// when the result is unusable, and writes the X/Y bounds into `tableInfo`. This method
        /// does no connection handling itself. Any exception is swallowed and the envelope reached
        /// so far is returned, which may be null.
        /// </summary>
        public override Envelope Extent(GISquirrelTableInfo tableInfo)
        {
            Envelope envelope = null;

            if (tableInfo != null && Connection != null)
            {
                try
                {
                    // Unknown or any other source type matches no case, so envelope stays null and
                    // the bounding-box fallback below applies.
                    switch (tableInfo.DataSourceType)
                    {
                        case DataSourceType.Table:
                            // TryGetTableGeometryType also fills the geometry-type fields of
                            // `tableInfo`, so HasZ is only read after it has run. 3D tables always
                            // use the 3D aggregate.
                            if (TryGetTableGeometryType(tableInfo) && tableInfo.HasZ)
                            {
                                envelope = EnvelopeFromAggregate3d(tableInfo);
                            }
                            else
                            {
                                // Statistics-based extents are tried first. The aggregate is used
                                // only when they return null.
                                envelope = EnvelopeFromStatistics(tableInfo) ?? EnvelopeFromAggregate(tableInfo);
                            }

                            break;
                        case DataSourceType.View:
                            envelope = EnvelopeFromStatistics(tableInfo);
                            //For views (that are not geographical), get the extent as a union of the extents of all the spatial tables in the view
                            if (envelope == null)
                            {
                                using (NpgsqlCommand cmd = CreateCommand(out _))
                                {
                                    // The spatial tables behind the view are found with the same
                                    // command object created just above.
                                    var svts = GetViewSpatialTables(tableInfo, cmd);

                                    foreach (GISquirrelTableInfo svt in svts)
                                    {
                                        var svtEnvelope = EnvelopeFromStatistics(svt);

                                        // The first non-null table extent starts the union, and
                                        // later ones are merged into it. One table without
                                        // statistics discards the whole union and stops the loop,
                                        // so a partial extent is never kept. An empty list leaves
                                        // envelope null.
                                        if (svtEnvelope != null && envelope == null)
                                        {
                                            envelope = svtEnvelope;
                                        }
                                        else if (svtEnvelope != null && envelope != null)
                                        {
                                            envelope = envelope.Union(svtEnvelope);
                                        }
                                        else
                                        {
                                            envelope = null;
                                            break;
                                        }
                                    }
                                }

                                if (envelope == null)
                                {
                                    // Last resort for views: the 3D aggregate over the view
                                    // itself.
                                    envelope = EnvelopeFromAggregate3d(tableInfo);

                                    //PG and PostGis do not necessarily have a Z-envelope
                                    if (envelope != null && (double.NaN.Equals(envelope.ZMin) || envelope.ZMin == 0) && (double.NaN.Equals(envelope.ZMax) || double.PositiveInfinity.Equals(1/envelope.ZMax)))
                                    {
                                        // The test accepts ZMin that is NaN or 0, and ZMax that is
                                        // NaN or +0.0; `1/ZMax` is positive infinity only for
                                        // +0.0, while -0.0 gives negative infinity. Such a Z range
                                        // is treated as absent, and the envelope is rebuilt as 2D
                                        // with the same X/Y and spatial reference and with M taken
                                        // from the table.
                                        EnvelopeBuilderEx eb = new EnvelopeBuilderEx(new Coordinate2D(envelope.XMin, envelope.YMin), new Coordinate2D(envelope.XMax, envelope.YMax), envelope.SpatialReference)
                                        {
                                            HasZ = false,
                                            HasM = tableInfo.HasM
                                        };

                                        // ToGeometry returns a Geometry, and for an envelope
                                        // builder it is an Envelope, hence the cast.
                                        envelope = (Envelope)eb.ToGeometry();
                                    }
                                }
                            }

                            break;
                    }

                    //Set to max extent if something does not quite add up.
                    if (envelope == null || envelope.IsEmpty || envelope.XMin >= envelope.XMax || envelope.YMin >= envelope.YMax)
                    {
                        // A degenerate box also triggers the fallback. For example, a single point
                        // gives XMin == XMax, and the full bounding box of the spatial reference
                        // is used instead.
                        envelope = GetBoundingBoxOfSpatialReference(tableInfo);
                    }

                    //Set the envelope to the tableInfo object
                    tableInfo.ExtentLeft = envelope.XMin;
                    // Only X/Y bounds are stored. Any Z or M range stays on the returned envelope
                    // only.
                    tableInfo.ExtentBottom = envelope.YMin;
                    tableInfo.ExtentRight = envelope.XMax;
                    tableInfo.ExtentTop = envelope.YMax;
                }
                catch (Exception)
                {
                    //DO nothing
                }
            }

            // Null when the connection or `tableInfo` is null, or when an exception occurred
            // before the envelope was assigned.
            return envelope;
        }

        /// <summary>
        /// Inserts one registry row from `tableInfo`. It returns true on success and false on null
        /// input or any failure, since the inner catch rethrows to the outer catch, which swallows.
        /// The `layerGroup` argument is not read here.
        /// </summary>
        public override bool InsertFeatureClass(GISquirrelTableInfo tableInfo, KeyValuePair<string, string>? layerGroup = null)
        {
            if (tableInfo != null && Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // Declared before the inner try so that the inner catch can still see it after
                    // CreateCommand has set it.
                    bool local = false;

                    try
                    {
                        // `true` asks for a transactional command. `local` reports whether that
                        // transaction belongs to this call, in which case this call must end it.
                        using (NpgsqlCommand cmd = CreateCommand(out local, true))
                        {
                            // Each parameter is given a position from 1 to 10 matching the column
                            // order of the INSERT. The enum values are stored by name through
                            // Enum.GetName, and Metadata is sent as XML.
                            NpgsqlParameter parName = CreatePositionalParameter(NpgsqlDbType.Varchar, 1, _featureClassNameColumn, tableInfo.Name);
                            NpgsqlParameter parEditinGroup = CreatePositionalParameter(NpgsqlDbType.Varchar, 2, _featureClassEditingGroupColumn, tableInfo.EditingGroup);
                            NpgsqlParameter parDataSourceSchema = CreatePositionalParameter(NpgsqlDbType.Varchar, 3, _featureClassDataSourceSchemaColumn, tableInfo.DataSourceSchema);
                            NpgsqlParameter parDataSource = CreatePositionalParameter(NpgsqlDbType.Varchar, 4, _featureClassDataSourceColumn, tableInfo.DataSource);
                            NpgsqlParameter parDataSourceType = CreatePositionalParameter(NpgsqlDbType.Varchar, 5, _featureClassDataSourceTypeColumn, Enum.GetName(tableInfo.DataSourceType));
                            NpgsqlParameter parIdColumn = CreatePositionalParameter(NpgsqlDbType.Varchar, 6, _featureClassIdColumnColumn, tableInfo.IdColumn);
                            NpgsqlParameter parGeometry = CreatePositionalParameter(NpgsqlDbType.Varchar, 7, _featureClassGeometryColumnColumn, tableInfo.GeometryColumn);
                            NpgsqlParameter parShapeType = CreatePositionalParameter(NpgsqlDbType.Varchar, 8, _featureClassGeometryTypeColumn, Enum.GetName(tableInfo.GeometryType));
                            NpgsqlParameter parMetadata = CreatePositionalParameter(NpgsqlDbType.Xml, 9, _featureClassMetadataColumn, tableInfo.Metadata);
                            NpgsqlParameter parSrid = CreatePositionalParameter(NpgsqlDbType.Integer, 10, _featureClassSpatialReferenceColumn, tableInfo.Srid);

                            cmd.Parameters.AddRange(new[] { parName, parEditinGroup, parDataSourceSchema, parDataSource, parDataSourceType, parIdColumn, parGeometry, parShapeType, parMetadata, parSrid });

                            cmd.CommandText = $"INSERT INTO {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                                              $"({QuoteIdentifier(_featureClassNameColumn)}," +
                                              $"{QuoteIdentifier(_featureClassEditingGroupColumn)}," +
                                              $"{QuoteIdentifier(_featureClassDataSourceSchemaColumn)}," +
                                              $"{QuoteIdentifier(_featureClassDataSourceColumn)}," +
                                              $"{QuoteIdentifier(_featureClassDataSourceTypeColumn)}," +
                                              $"{QuoteIdentifier(_featureClassIdColumnColumn)}," +
                                              $"{QuoteIdentifier(_featureClassGeometryColumnColumn)}," +
                                              $"{QuoteIdentifier(_featureClassGeometryTypeColumn)}," +
                                              $"{QuoteIdentifier(_featureClassMetadataColumn)}," +
                                              $"{QuoteIdentifier(_featureClassSpatialReferenceColumn)}" +
                                              $") VALUES " +
                                              $"({parName.ParameterName}," +
                                              $"{parEditinGroup.ParameterName}," +
                                              $"{parDataSourceSchema.ParameterName}," +
                                              $"{parDataSource.ParameterName}," +
                                              $"{parDataSourceType.ParameterName}," +
                                              $"{parIdColumn.ParameterName}," +
                                              $"{parGeometry.ParameterName}," +
                                              $"{parShapeType.ParameterName}," +
                                              $"{parMetadata.ParameterName}," +
                                              $"{parSrid.ParameterName})";

                            cmd.ExecuteNonQuery();
                        }

                        // The transaction is committed only after ExecuteNonQuery has succeeded,
                        // and the field is cleared so that later calls start a new transaction. A
                        // transaction supplied by the caller is left for the caller to commit.
                        if (local)
                        {
                            _dbTransaction.Commit();
                            _dbTransaction = null;
                        }

                        return true;
                    }
                    catch (Exception)
                    {
                        // The rollback covers only a transaction started here, and the rethrow
                        // hands the error to the outer catch, which turns it into a false result.
                        if (local)
                        {
                            _dbTransaction.Rollback();
                            _dbTransaction = null;
                        }

                        throw;
                    }
                }
                catch (Exception)
                {
                    //Do nothing
                }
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
                            catch { }
                        }
                    }
                }
            }

            // Reached after a swallowed failure or on null input.
            return false;
        }

        /// <summary>
        /// Rewrites the registry row currently named `originalFeatureClassName` with every value
        /// from `tableInfo`, and renames the references to it in the domains table. It returns true
        /// on success and false when the original name does not match exactly one row. Exceptions
        /// roll back a local transaction and are rethrown.
        /// </summary>
        public override bool UpdateFeatureClass(GISquirrelTableInfo tableInfo, string originalFeatureClassName)
        {
            if (tableInfo != null && Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                // Starts as true so that the catch would attempt a rollback if CreateCommand
                // failed; it is then overwritten by CreateCommand.
                bool local = true;

                try
                {
                    OpenConnectionInternal();

                    using (NpgsqlCommand cmd = CreateCommand(out local, true))
                    {
                        string originalName = null;

                        // On a rename, `tableInfo.Name` briefly holds the old name because
                        // CountFeatureClass reads only `tableInfo.Name`, and the row to check is
                        // the one still stored under the old name.
                        if (!string.IsNullOrEmpty(originalFeatureClassName) && !string.Equals(originalFeatureClassName, tableInfo.Name))
                        {
                            originalName = tableInfo.Name; //Store the new name
                            tableInfo.Name = originalFeatureClassName; //Swap the names, just for the count
                        }

                        // CountFeatureClass runs on the already open connection, so its finally
                        // does not close it underneath this transaction. It returns -1 on error,
                        // which fails this test just like 0 or 2 does.
                        if (CountFeatureClass(tableInfo) == 1)
                        {
                            if (!string.IsNullOrEmpty(originalName))
                            {
                                // Restores the new name so that the SET values below carry it.
                                tableInfo.Name = originalName; //Swap the original name back
                            }

                            NpgsqlParameter parName = CreatePositionalParameter(NpgsqlDbType.Varchar, 1, _featureClassNameColumn, tableInfo.Name);
                            NpgsqlParameter parEditingGroup = CreatePositionalParameter(NpgsqlDbType.Varchar, 2, _featureClassEditingGroupColumn, tableInfo.EditingGroup);
                            NpgsqlParameter parDataSourceSchema = CreatePositionalParameter(NpgsqlDbType.Varchar, 3, _featureClassDataSourceSchemaColumn, tableInfo.DataSourceSchema);
                            NpgsqlParameter parDataSource = CreatePositionalParameter(NpgsqlDbType.Varchar, 4, _featureClassDataSourceColumn, tableInfo.DataSource);
                            NpgsqlParameter parDataSourceType = CreatePositionalParameter(NpgsqlDbType.Varchar, 5, _featureClassDataSourceTypeColumn, Enum.GetName(tableInfo.DataSourceType));
                            NpgsqlParameter parIdColumn = CreatePositionalParameter(NpgsqlDbType.Varchar, 6, _featureClassIdColumnColumn, tableInfo.IdColumn);
                            NpgsqlParameter parGeometry = CreatePositionalParameter(NpgsqlDbType.Varchar, 7, _featureClassGeometryColumnColumn, tableInfo.GeometryColumn);
                            NpgsqlParameter parShapeType = CreatePositionalParameter(NpgsqlDbType.Varchar, 8, _featureClassGeometryTypeColumn, Enum.GetName(tableInfo.GeometryType));
                            NpgsqlParameter parSrid = CreatePositionalParameter(NpgsqlDbType.Integer, 9, _featureClassSpatialReferenceColumn, tableInfo.Srid);
                            NpgsqlParameter parMetadata = CreatePositionalParameter(NpgsqlDbType.Xml, 10, _featureClassMetadataColumn, tableInfo.Metadata);
                            // The new name is parameter 1, and the old name is a separate
                            // parameter 11 used only in the WHERE clauses. The positions here
                            // order SRID before metadata, matching the SET list, unlike the
                            // insert.
                            NpgsqlParameter parOriginalName = CreatePositionalParameter(NpgsqlDbType.Varchar, 11, "originalName", originalFeatureClassName);

                            cmd.Parameters.AddRange(new[] { parName, parEditingGroup, parDataSourceSchema, parDataSource, parDataSourceType
                                                            , parIdColumn, parGeometry, parShapeType, parSrid, parMetadata, parOriginalName });

                            // All registry columns are overwritten, so values that are null in
                            // `tableInfo` are written as NULL.
                            cmd.CommandText = $"UPDATE {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                                              $"SET {QuoteIdentifier(_featureClassNameColumn)} = {parName.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassEditingGroupColumn)} = {parEditingGroup.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = {parDataSourceSchema.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassDataSourceColumn)} = {parDataSource.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassDataSourceTypeColumn)} = {parDataSourceType.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassIdColumnColumn)} = {parIdColumn.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassGeometryColumnColumn)} = {parGeometry.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassGeometryTypeColumn)} = {parShapeType.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassSpatialReferenceColumn)} = {parSrid.ParameterName}" +
                                              $"," + $"{QuoteIdentifier(_featureClassMetadataColumn)} = {parMetadata.ParameterName} " +
                                              $"WHERE {QuoteIdentifier(_featureClassNameColumn)} = {parOriginalName.ParameterName}";

                            cmd.ExecuteNonQuery();

                            // The same command and parameters are reused. Domain rows that point
                            // to the old name are moved to the new name inside the same
                            // transaction, so both updates commit or roll back together.
                            cmd.CommandText = $"UPDATE {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} " +
                                              $"SET {QuoteIdentifier(_domainFeatureClassNameColumn)} = {parName.ParameterName} " +
                                              $"WHERE {QuoteIdentifier(_domainFeatureClassNameColumn)} = {parOriginalName.ParameterName} ";

                            cmd.ExecuteNonQuery();

                            // The null check covers the case where no transaction field was set
                            // despite a local command.
                            if (local && _dbTransaction != null)
                            {
                                _dbTransaction.Commit();
                                _dbTransaction = null;
                            }

                            return true;
                        }

                        // The name did not match exactly one row. Nothing has been updated, so the
                        // local transaction is rolled back and false is returned.
                        if (local && _dbTransaction != null)
                        {
                            _dbTransaction.Rollback();
                            _dbTransaction = null;
                        }
                    }
                }
                catch (Exception)
                {
                    // Rollback errors are ignored so that the original exception is the one
                    // rethrown.
                    if (local && _dbTransaction != null)
                    {
                        try
                        {
                            _dbTransaction.Rollback();
                        }
                        catch { }

                        _dbTransaction = null;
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
                                CloseConnection();
                            }
                            catch { }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the registry row named `tableInfo.Name` and, after a Yes/No prompt for each one,
        /// drops coded-domain lookup tables that no other feature class uses. All statements share
        /// one transaction. Exceptions roll back a local transaction and are rethrown. Returns
        /// false only when `tableInfo` or the connection is null.
        /// </summary>
        public override bool DeleteFeatureClass(GISquirrelTableInfo tableInfo)
        {
            if (tableInfo != null && Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                bool local = true;

                try
                {
                    OpenConnectionInternal();

                    // The lookup-table names are buffered in a DataTable because the registry row
                    // must be deleted, and the prompts shown, on the same command after the query
                    // has finished.
                    using (DataTable dt = new DataTable())
                    {
                        using (NpgsqlCommand cmd = CreateCommand(out local, true))
                        {
                            // One parameter, bound once, serves the SELECT, the DELETE and the
                            // later DROP commands. The DROP commands ignore it.
                            NpgsqlParameter parName = CreateParameter("fClassName", NpgsqlDbType.Varchar, tableInfo.Name);
                            cmd.Parameters.Add(parName);

                            //Get the AUX, Rel and GDB tables associated with this feature class's domains that are no longer used by any other feature class
                            cmd.CommandText = $"SELECT DISTINCT quote_ident(d.{_lutSchemaColumn}) || '.' || quote_ident(d.{_lutNameColumn}) AS del_lut " +
                                              $"FROM {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} d " +
                                              $"WHERE lower(d.{_domainTypeColumn}) LIKE '%coded%' " +
                                              $"AND NOT EXISTS " +
                                              $"(SELECT d2.{QuoteIdentifier(_domainFeatureClassNameColumn)} " +
                                              $"FROM {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} d2 " +
                                              $"WHERE d2.{QuoteIdentifier(_lutSchemaColumn)} = d.{QuoteIdentifier(_lutSchemaColumn)} " +
                                              $"AND d2.{QuoteIdentifier(_lutNameColumn)} = d.{QuoteIdentifier(_lutNameColumn)} " +
                                              $"AND d2.{QuoteIdentifier(_domainFeatureClassNameColumn)} != d.{QuoteIdentifier(_domainFeatureClassNameColumn)}) " +
                                              $"AND d.{QuoteIdentifier(_domainFeatureClassNameColumn)} = {parName.ParameterName}";

                            // Fill runs the query and closes its reader before the command is
                            // reused for the DELETE. quote_ident in the query already quoted each
                            // name as `schema.table`.
                            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd))
                            {
                                adapter.Fill(dt);
                            }

                            // Only the feature-class table is changed by this statement. The
                            // domains rows used by the lookup query are not deleted here.
                            cmd.CommandText = $"DELETE FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                                              $"WHERE {QuoteIdentifier(_featureClassNameColumn)} = {parName.ParameterName}";
                            cmd.ExecuteNonQuery();

                            //Send an interactive message relating to the deletion of the domain tables
                            foreach (DataRow dr in dt.Rows)
                            {
                                // The prompt defaults to No, so dismissing it keeps the table.
                                // Prompts appear while the transaction is still open.
                                var userResponse = MapHelpers.ShowMessageBox(string.Format(Properties.Resources.PromptDropLookupTable, dr[0]), Properties.Resources.ApplicationName
                                                                             , MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                                if (userResponse == MessageBoxResult.Yes)
                                {
                                    // `dr[0]` is the quote_ident-built qualified name, used as-is.
                                    // The DROP is part of the same transaction, so a later failure
                                    // would undo it along with the DELETE.
                                    cmd.CommandText = $"DROP TABLE {dr[0]}";
                                    cmd.ExecuteNonQuery();
                                }
                            }

                            // Committed only after every drop the user confirmed has succeeded.
                            if (local && _dbTransaction != null)
                            {
                                _dbTransaction.Commit();
                                _dbTransaction = null;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                    // When no transaction exists, Rollback throws on null and the empty catch
                    // absorbs it, so the original exception is still rethrown.
                    if (local)
                    {
                        try
                        {
                            _dbTransaction.Rollback();
                        }
                        catch { }
                        _dbTransaction = null;
                    }

                    throw;
                }
                finally
                {
                    // As elsewhere, the connection is closed only when this call opened it,
                    // whether or not the delete succeeded.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                CloseConnection();
                            }
                            catch { }
                        }
                    }
                }
            }

            // Reached only when `tableInfo` or the connection is null. Every other path returns
            // true or throws.
            return false;
        }
        #endregion
    }
}
