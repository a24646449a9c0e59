/*
 * Moves rows from ArcGIS tables into a PostgreSQL table, marks and clears per-user row locks, runs
 * filtered SELECTs into a DataTable, turns stored geometries back into ArcGIS shapes, and creates
 * or checks the metadata and domains tables. Loading stages rows in a session temporary table
 * through a binary COPY, then merges them into the target with one upsert or an UPDATE followed by
 * an INSERT. The methods that open the connection note its state on entry and close it only when
 * they opened it. The lock and query methods hold _semaphore for their whole run, so they do not
 * overlap with one another. LoadData and CreateMetadataTable either end a transaction they started
 * themselves or leave _dbTransaction to whoever owns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using GeometryType = ArcGIS.Core.Geometry.GeometryType;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Returns the number of rows written to the staging table, or -1 when the input is
        /// unusable, the target is missing, no column mapping is left, or any step throws. The
        /// steps run in a fixed order: read the target's columns from the catalog, create a
        /// temporary copy of its layout, COPY the source rows into it on the ArcGIS worker thread,
        /// merge them into the target, drop the copy, then commit and vacuum. The count is of
        /// staged rows, so rows skipped by DO NOTHING still count.
        /// </summary>
        public override async Task<int> LoadData(GISquirrelTableInfo tableInfo, List<ArcGIS.Core.Data.Table> sourceTables, Dictionary<string, string> fieldMap, string whereClause)
        {
            // A null or empty sourceTables list makes the lifted comparison false, so the method
            // goes straight to the final return -1 without touching the connection.
            if (Connection != null && tableInfo != null && sourceTables?.Count > 0)
            {
                // Recorded before opening so that the finally block closes the connection only
                // when this call opened it.
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // Returning here still runs the outer finally, so a connection opened above is
                    // closed again.
                    if (!ObjectExists(ObjectTypes.Table, tableInfo.DataSourceSchema, tableInfo.DataSource))
                    {
                        return -1;
                    }

                    // Declared outside the inner try so that the catch can tell whether this call
                    // owns the transaction and must roll it back.
                    bool commitTransaction = false;

                    try
                    {
                        string tempTable = string.Empty;
                        // Maps each loadable target column to its Npgsql type. It is filled in
                        // catalog order and never changed afterwards, so the COPY column list and
                        // the per-row writes, which both enumerate it, stay aligned.
                        Dictionary<string, NpgsqlDbType> targetSchema = new Dictionary<string, NpgsqlDbType>();

                        // The qualified table name goes in as text because pg_get_serial_sequence
                        // takes the table name as a string; the schema and table are also bound as
                        // parameters to filter the catalog.
                        NpgsqlParameter p0 = CreatePositionalParameter(NpgsqlDbType.Varchar, 1, "sequence", QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true));
                        NpgsqlParameter p1 = CreatePositionalParameter(NpgsqlDbType.Name, 2, "nspname", tableInfo.DataSourceSchema);
                        NpgsqlParameter p2 = CreatePositionalParameter(NpgsqlDbType.Name, 3, "relname", tableInfo.DataSource);

                        // Lists the table's user columns in attnum order. attnum > 0 drops system
                        // columns, attisdropped drops deleted ones, and columns backed by a serial
                        // sequence are left out so that their sequence fills them. The CASE
                        // renames PostgreSQL type names to NpgsqlDbType member names (int8 becomes
                        // Bigint, float4 becomes Real); other names such as text, numeric or uuid
                        // pass through and are matched case-insensitively below. The out value
                        // commitTransaction tells the rest of the method whether it must commit or
                        // roll back itself.
                        using (NpgsqlCommand cmd = CreateCommand(out commitTransaction, true, "SELECT a.attname AS column_name,CASE WHEN t.typname IN ('int8','bigint','bigserial') THEN 'Bigint' WHEN t.typname IN ('bool','yes_or_no') THEN 'Boolean' WHEN t.typname IN ('bytea','varbit') THEN 'Bytea' WHEN t.typname IN ('char','bpchar') THEN 'Char' WHEN t.typname IN ('date') THEN 'Date' WHEN t.typname IN ('float8') THEN 'Double' WHEN t.typname IN ('int4','integer','serial') THEN 'Integer' WHEN t.typname IN ('float4') THEN 'Real' WHEN t.typname IN ('int2') THEN 'Smallint' ELSE t.typname END AS data_type " +
                                                                                      "FROM pg_attribute a " +
                                                                                            "JOIN pg_class c ON a.attrelid = c.oid " +
                                                                                            "JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                                                                            "JOIN pg_type t ON a.atttypid = t.oid " +
                                                                                      "WHERE a.attnum > 0 AND NOT a.attisdropped AND pg_get_serial_sequence(" + p0.ParameterName + ", a.attname) IS NULL " +
                                                                                                $"AND n.nspname = {p1.ParameterName} AND c.relname = {p2.ParameterName} " +
                                                                                       "ORDER BY a.attnum"))
                        {
                            cmd.Parameters.AddRange(new[] { p0, p1, p2 });

                            List<string> columnNames = new List<string>();

                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                // Builds a name-to-value table of every NpgsqlDbType member,
                                // ignoring case. Grouping first means that if any name appears
                                // twice, one value is kept instead of ToDictionary throwing on the
                                // duplicate key.
                                Dictionary<string, NpgsqlDbType> typeMap = Enum.GetValues<NpgsqlDbType>().ToLookup(ev => Enum.GetName(ev)).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

                                while (reader.Read())
                                {
                                    // A catalog row with a null name or type is skipped entirely,
                                    // both for the merge and for the COPY.
                                    if (!reader.IsDBNull(0) && !reader.IsDBNull(1))
                                    {
                                        // Every named column goes into columnNames, even when its
                                        // type has no NpgsqlDbType match. Such columns are in the
                                        // final INSERT list but not in the COPY, so they are taken
                                        // from the staging table, where nothing was written to
                                        // them.
                                        columnNames.Add(reader.GetString(0));

                                        if (typeMap.TryGetValue(reader.GetString(1), out NpgsqlDbType type))
                                        {
                                            targetSchema.Add(reader.GetString(0), type);
                                        }
                                    }
                                }
                            }

                            // create temporary table
                            tempTable = $"t{Guid.NewGuid():n}";

                            // The command is reused for the DDL that follows, and those statements
                            // have no placeholders, so the catalog parameters must go.
                            cmd.Parameters.Clear();
                            // LIKE copies column names, types and NOT NULL constraints but not
                            // defaults, indexes or keys, so the staging table accepts repeated
                            // ids. The random GUID name gives each load its own table within the
                            // session.
                            cmd.CommandText = $"CREATE TEMPORARY TABLE {tempTable} (LIKE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)})";
                            cmd.ExecuteNonQuery();

                            // Staged rows may arrive without an id. They only receive one in the
                            // final INSERT, through the coalesce in columnIdsCsv2, so the staging
                            // column must accept NULL.
                            cmd.CommandText = $"ALTER TABLE {tempTable} ALTER COLUMN {QuoteIdentifier(tableInfo.IdColumn)} DROP NOT NULL";
                            cmd.ExecuteNonQuery();

                            // source schema and field mappings
                            if (targetSchema.Count > 0)
                            {
                                // fieldMap keys are source field names and its values are target
                                // column names. A null map becomes an identity map over the
                                // loadable target columns. Otherwise, entries with an empty target
                                // are dropped, and the map is rebuilt with IdentifierComparer for
                                // its keys.
                                fieldMap = (fieldMap == null) ? targetSchema.ToDictionary(ts => ts.Key, ts => ts.Key, IdentifierComparer) : fieldMap.Where(kv => !string.IsNullOrEmpty(kv.Value)).ToDictionary(kv => kv.Key, kv => kv.Value, IdentifierComparer);

                                // If every mapping was dropped, the method falls through to return
                                // -1, and the empty temporary table stays in the session unless its
                                // transaction is rolled back.
                                if (fieldMap.Count > 0)
                                {
                                    // filter
                                    QueryFilter filter = new QueryFilter();

                                    // A blank clause leaves the filter without a WhereClause, so
                                    // every row of each source table is read.
                                    if (!string.IsNullOrWhiteSpace(whereClause))
                                    {
                                        filter.WhereClause = whereClause;
                                    }

                                    // progressor
                                    CancelableProgressorSource cps = new CancelableProgressorSource(Resources.ProgressMessageLoading, Resources.ProgressCancelledMessage);

                                    // Progress is measured in source tables, not rows. The value
                                    // advances once per table at the top of the loop.
                                    cps.Max = (uint)sourceTables.Count;
                                    cps.Value = 0;

                                    // Updated inside the worker lambda and read after the await,
                                    // once the queued task has finished.
                                    int numInserted = 0;

                                    // ArcGIS.Core.Data objects must be used on ArcGIS Pro's queued
                                    // worker thread. The binary COPY on Connection also runs
                                    // there, and it finishes before the await returns and the
                                    // merge statements use the same connection.
                                    await QueuedTask.Run(() =>
                                    {
                                        // Converts one source value to the CLR type the target
                                        // column expects. Null, DBNull, values out of range and
                                        // any conversion exception all give DBNull. For example, a
                                        // Smallint of 40000 leaves result null, and an Integer of
                                        // 3,000,000,000 makes Convert.ToInt32 throw; both end as
                                        // DBNull.
                                        Func<ArcGIS.Core.Data.Row, string, NpgsqlDbType, object> loadField = (row, sourceField, type) =>
                                        {
                                            object result = null;

                                            try
                                            {
                                                // The caller checks that the field exists in the
                                                // source table before calling, and any exception
                                                // here is caught below and becomes DBNull.
                                                object data = row[sourceField];

                                                if (data == null || data == DBNull.Value)
                                                {
                                                    return DBNull.Value;
                                                }

                                                switch (type)
                                                {
                                                    case NpgsqlDbType.Smallint:
                                                        {
                                                            // Widening to Int64 first lets out-of-range values
                                                            // be rejected by comparison instead of by an
                                                            // overflow exception.
                                                            long number = Convert.ToInt64(data);
                                                            if (number >= Int16.MinValue && number <= Int16.MaxValue)
                                                            {
                                                                result = (Int16)number;
                                                            }
                                                        }
                                                        break;
                                                    case NpgsqlDbType.Integer:
                                                        result = Convert.ToInt32(data);
                                                        break;
                                                    case NpgsqlDbType.Bigint:
                                                        result = Convert.ToInt64(data);
                                                        break;
                                                    case NpgsqlDbType.Double:
                                                        result = Convert.ToDouble(data);
                                                        break;
                                                    // Text is accepted only in the braced "B" format, so
                                                    // a GUID string without braces leaves result null. A
                                                    // byte array must hold exactly 16 bytes, or the Guid
                                                    // constructor throws and the catch turns it into
                                                    // DBNull.
                                                    case NpgsqlDbType.Uuid:
                                                        if (data is string text)
                                                        {
                                                            Guid g;
                                                            if (Guid.TryParseExact(text, "B", out g))
                                                            {
                                                                result = g;
                                                            }
                                                        }
                                                        else if (data is byte[] bytes)
                                                        {
                                                            result = new Guid(bytes);
                                                        }
                                                        break;
                                                    case NpgsqlDbType.Date:
                                                    case NpgsqlDbType.Timestamp:
                                                        // Date and Timestamp values are passed on with
                                                        // whatever DateTimeKind the conversion produced.
                                                        result = Convert.ToDateTime(data);
                                                        break;
                                                    case NpgsqlDbType.TimestampTz:
                                                        // ToUniversalTime treats a value of Unspecified kind
                                                        // as local time, so a naive source time is shifted
                                                        // by the machine's UTC offset before it is stored.
                                                        result = Convert.ToDateTime(data).ToUniversalTime();
                                                        break;
                                                    case NpgsqlDbType.Real:
                                                        result = Convert.ToSingle(data);
                                                        break;
                                                    case NpgsqlDbType.Numeric:
                                                        result = Convert.ToDecimal(data);
                                                        break;
                                                    case NpgsqlDbType.Boolean:
                                                        // Convert.ToBoolean accepts numbers (non-zero is
                                                        // true) and the strings "True" and "False". A string
                                                        // such as "1" throws and becomes DBNull.
                                                        result = Convert.ToBoolean(data);
                                                        break;
                                                    case NpgsqlDbType.Varchar:
                                                    case NpgsqlDbType.Char:
                                                    case NpgsqlDbType.Text:
                                                        // Any source value, numeric or date included, is
                                                        // stored as its ToString text.
                                                        result = data.ToString();
                                                        break;
                                                    default:
                                                        // Other types, geometry among them, reach
                                                        // importer.Write unchanged. A value the importer
                                                        // cannot write throws outside this catch, so the
                                                        // whole load fails and returns -1.
                                                        result = data;
                                                        break;
                                                }
                                            }
                                            catch
                                            {
                                                result = DBNull.Value;
                                            }

                                            // Covers the cases that leave result null without
                                            // throwing, an out-of-range Smallint and an unparsed
                                            // Uuid string.
                                            return result ?? DBNull.Value;
                                        };

                                        // source field of each target column
                                        Dictionary<string, string> sourceFields = new Dictionary<string, string>(IdentifierComparer);

                                        // Inverts the map so that each target column looks up its
                                        // source field. When two source fields point at the same
                                        // target, the first one enumerated wins and the other is
                                        // ignored.
                                        foreach (KeyValuePair<string, string> kv in fieldMap)
                                        {
                                            if (!sourceFields.ContainsKey(kv.Value))
                                            {
                                                sourceFields.Add(kv.Value, kv.Key);
                                            }
                                        }

                                        // Parses the WKB that ArcGIS exports into NetTopologySuite
                                        // geometries, which are what the importer is given for the
                                        // geometry column.
                                        WKBReader wkbReader = new WKBReader();

                                        // The column list is exactly the targetSchema keys, in the
                                        // order the row loop writes them. Serial columns and
                                        // columns with unmatched types are absent, so the COPY
                                        // leaves them to the staging table.
                                        using (NpgsqlBinaryImporter importer = Connection.BeginBinaryImport($"COPY {tempTable} ({string.Join(",", targetSchema.Keys.Select(k => QuoteIdentifier(k)))}) FROM STDIN (FORMAT BINARY)"))
                                        {
                                            foreach (ArcGIS.Core.Data.Table sourceTable in sourceTables)
                                            {
                                                // The progressor advances before the cancel check
                                                // and before any table is skipped, so skipped tables
                                                // still count as done.
                                                cps.Progressor.Value++;
                                                cps.Progressor.Status = String.Format(Resources.ProgressTableStatus, tableInfo.TableName);

                                                // Checked between tables. Breaking still reaches
                                                // importer.Complete, so rows staged before the
                                                // cancellation are merged into the target.
                                                if (cps.Progressor.CancellationToken.IsCancellationRequested)
                                                {
                                                    break;
                                                }

                                                // geometry column
                                                if (!string.IsNullOrEmpty(tableInfo.GeometryColumn) && sourceTable is FeatureClass fc)
                                                {
                                                    // PostGIS type name for the source shape type.
                                                    // Polylines and polygons are named as multi types
                                                    // because single parts are promoted to multi below.
                                                    string geometryType;

                                                    using (FeatureClassDefinition fcd = fc.GetDefinition())
                                                    {
                                                        switch (fcd.GetShapeType())
                                                        {
                                                            case GeometryType.Point:
                                                                geometryType = "POINT";
                                                                break;
                                                            case GeometryType.Polyline:
                                                                geometryType = "MULTILINESTRING";
                                                                break;
                                                            case GeometryType.Polygon:
                                                                geometryType = "MULTIPOLYGON";
                                                                break;
                                                            default:
                                                                // This continue skips to the next source table, and
                                                                // the using block disposes the definition on the way
                                                                // out. Shape types other than point, polyline and
                                                                // polygon are never loaded.
                                                                continue;
                                                        }
                                                    }

                                                    // A feature class whose geometry type differs from
                                                    // the target's is skipped; for example, a point
                                                    // class is not loaded into a MULTIPOLYGON target.
                                                    // Plain tables that are not feature classes skip
                                                    // this check and load with a null geometry.
                                                    if (geometryType.GeometryTypeStringToGeometryType() != tableInfo.GeometryType)
                                                    {
                                                        continue;
                                                    }
                                                }

                                                // With false as the second argument, the cursor does
                                                // not recycle rows, so each Row is a separate object
                                                // that the inner using block disposes.
                                                using (TableDefinition definition = sourceTable.GetDefinition())
                                                using (RowCursor cursor = sourceTable.Search(filter, false))
                                                {
                                                    // Lets mapped fields that this particular source
                                                    // table lacks load as NULL instead of making the row
                                                    // indexer throw. Source tables can therefore differ
                                                    // in their fields.
                                                    HashSet<string> sourceFieldNames = new HashSet<string>(definition.GetFields().Select(fld => fld.Name), StringComparer.OrdinalIgnoreCase);

                                                    while (cursor.MoveNext())
                                                    {
                                                        // Breaking here ends this table's rows. The outer
                                                        // loop then checks the same token and stops too.
                                                        if (cps.Progressor.CancellationToken.IsCancellationRequested)
                                                        {
                                                            break;
                                                        }

                                                        using (ArcGIS.Core.Data.Row row = cursor.Current)
                                                        {
                                                            // After StartRow, each column in the COPY list must
                                                            // be written exactly once, either with Write or with
                                                            // WriteNull, in list order.
                                                            importer.StartRow();

                                                            foreach (KeyValuePair<string, NpgsqlDbType> column in targetSchema)
                                                            {
                                                                object value = DBNull.Value;

                                                                // The geometry column is found by name, whatever
                                                                // fieldMap says. A row that is not a Feature, or has
                                                                // no shape or an empty shape, gets NULL.
                                                                if (IdentifierComparer.Equals(column.Key, tableInfo.GeometryColumn))
                                                                {
                                                                    if (row is Feature feature)
                                                                    {
                                                                        ArcGIS.Core.Geometry.Geometry shape = feature.GetShape();

                                                                        if (shape != null && !shape.IsEmpty)
                                                                        {
                                                                            NetTopologySuite.Geometries.Geometry geometry = wkbReader.Read(GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, shape));

                                                                            // Single lines and polygons are wrapped as one-part
                                                                            // multi geometries so that they match the
                                                                            // MULTILINESTRING and MULTIPOLYGON types chosen
                                                                            // above. Points and geometries that are already
                                                                            // multi pass through unchanged.
                                                                            if (geometry is LineString line)
                                                                            {
                                                                                geometry = new MultiLineString(new[] { line });
                                                                            }
                                                                            else if (geometry is NetTopologySuite.Geometries.Polygon polygon)
                                                                            {
                                                                                geometry = new MultiPolygon(new[] { polygon });
                                                                            }

                                                                            // The shape's WKID is used unchanged as the SRID,
                                                                            // and a shape without a spatial reference gets 0.
                                                                            geometry.SRID = shape.SpatialReference?.Wkid ?? 0;
                                                                            value = geometry;
                                                                        }
                                                                    }
                                                                }
                                                                else if (sourceFields.TryGetValue(column.Key, out string sourceField) && sourceFieldNames.Contains(sourceField))
                                                                {
                                                                    // Only columns that are both mapped and present in
                                                                    // this source table are read. Any other column is
                                                                    // written as NULL.
                                                                    value = loadField(row, sourceField, column.Value);
                                                                }

                                                                // loadField returns DBNull for failures, and the
                                                                // geometry branch leaves DBNull in place; both
                                                                // become SQL NULL.
                                                                if (value == null || value == DBNull.Value)
                                                                {
                                                                    importer.WriteNull();
                                                                }
                                                                else
                                                                {
                                                                    // Passing the column's NpgsqlDbType makes the
                                                                    // importer send the value as that PostgreSQL type,
                                                                    // not as one inferred from the CLR type.
                                                                    importer.Write(value, column.Value);
                                                                }
                                                            }

                                                            // Counted once every column of the row has been
                                                            // written.
                                                            numInserted++;
                                                        }
                                                    }
                                                }
                                            }

                                            // Ends the COPY. An importer disposed without Complete
                                            // cancels the import, and the staged rows would be
                                            // lost.
                                            importer.Complete();
                                        }
                                    }, cps.Progressor);

                                    // final statements to update and insert data
                                    IEnumerable<string> updateColumns = columnNames.Where(cn => fieldMap.ContainsValue(cn));
                                    // Uses every catalog column, in table order, as the INSERT
                                    // target list, whether or not it was mapped.
                                    string columnIdsCsv = string.Join(",", columnNames.Select(cn => QuoteIdentifier(cn)));
                                    // Keeps a staged id when it has one and otherwise numbers the
                                    // row past both the target's maximum and the largest staged
                                    // id. Example: target max 10, staged ids 3, null, null, 15.
                                    // The staged maximum is 15, greatest gives 15, and row_number
                                    // numbers all four rows, so the null rows get 15 plus their
                                    // row numbers, such as 17 and 18. If the id column is serial,
                                    // it is not in columnNames and its sequence supplies the id.
                                    string columnIdsCsv2 = string.Join(",", columnNames.Select(cn => IdentifierComparer.Equals(cn, tableInfo.IdColumn) ? $"coalesce({QuoteIdentifier(cn)}, greatest(l.id_max, max({QuoteIdentifier(cn)}) OVER ()) + row_number() OVER ())" : QuoteIdentifier(cn)));

                                    // INSERT ... ON CONFLICT is available from PostgreSQL 9.5.
                                    // Older servers take the two-statement path below.
                                    if (_pgsqlVersionMajor > 9 || (_pgsqlVersionMajor == 9 && _pgsqlVersionMinor >= 5))
                                    {
                                        // Rows whose id already exists update only the mapped
                                        // columns. New ids are inserted. The LATERAL subquery
                                        // computes the current maximum id; staged rows with no id
                                        // are numbered past it and past the largest staged id.
                                        cmd.CommandText = $"INSERT INTO {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                            $"({columnIdsCsv}) " +
                                                            $"SELECT {columnIdsCsv2} " +
                                                                $"FROM {tempTable}, " +
                                                                    $"LATERAL(SELECT coalesce(MAX({QuoteIdentifier(tableInfo.IdColumn)}), 0) AS id_max FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}) l " +
                                                            $"ON CONFLICT ({QuoteIdentifier(tableInfo.IdColumn)}) " +
                                                            (updateColumns.Any() ? $"DO UPDATE SET {string.Join(",", updateColumns.Select(cn => $"{QuoteIdentifier(cn)} = EXCLUDED.{QuoteIdentifier(cn)}"))}" : "DO NOTHING");

                                        // ON CONFLICT on the id column requires a unique index or
                                        // constraint on it, or the statement fails and the load
                                        // returns -1. With no mapped column in columnNames, DO
                                        // NOTHING leaves existing rows untouched.
                                        cmd.ExecuteNonQuery();
                                    }
                                    else
                                    {
                                        // Older servers: the first statement overwrites the mapped
                                        // columns of target rows whose id matches a staged id.
                                        cmd.CommandText = $"UPDATE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                            $"SET {string.Join(",", updateColumns.Select(cn => $"{QuoteIdentifier(cn)} = u.{QuoteIdentifier(cn)}"))} " +
                                                            $"FROM {tempTable} u " +
                                                            $"WHERE u.{QuoteIdentifier(tableInfo.IdColumn)} = {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}.{QuoteIdentifier(tableInfo.IdColumn)}";
                                        cmd.ExecuteNonQuery();

                                        // The second statement inserts staged rows that have no
                                        // id, or whose id is not yet in the target. New ids are
                                        // numbered the same way as in the upsert.
                                        cmd.CommandText = $"INSERT INTO {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                            $"({columnIdsCsv}) " +
                                                            $"SELECT {columnIdsCsv2} " +
                                                            $"FROM {tempTable} u, " +
                                                            $"(SELECT coalesce(MAX({QuoteIdentifier(tableInfo.IdColumn)}), 0) AS id_max FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}) l " +
                                                            $"WHERE u.{QuoteIdentifier(tableInfo.IdColumn)} IS NULL OR u.{QuoteIdentifier(tableInfo.IdColumn)} NOT IN " +
                                                                $"(SELECT {QuoteIdentifier(tableInfo.IdColumn)} FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource)})";
                                        cmd.ExecuteNonQuery();
                                    }

                                    // Drop the temporary table.
                                    cmd.CommandText = $"DROP TABLE {tempTable}";
                                    // Dropped explicitly because the temporary table would
                                    // otherwise remain for the rest of the session.
                                    cmd.ExecuteNonQuery();

                                    // A transaction this call started is committed here. VACUUM
                                    // cannot run inside a transaction block, so VacuumTable comes
                                    // only after the commit.
                                    if (commitTransaction)
                                    {
                                        CommitTransaction();

                                        VacuumTable(tableInfo);
                                    }
                                    else if (_dbTransaction != null)
                                    {
                                        // defer processing until transaction is committed later via CommitTransaction()
                                        TransactionCommittedEventHandler handler = null;

                                        // The handler is declared as null first so that the lambda
                                        // can refer to itself. It unsubscribes after its first
                                        // run, so the table is vacuumed once, on the next commit
                                        // of the outer transaction.
                                        handler = () =>
                                        {
                                            VacuumTable(tableInfo);

                                            TransactionCommitted -= handler;
                                        };

                                        TransactionCommitted += handler;
                                    }

                                    // Only this path returns a count. Loads with no loadable
                                    // columns or no remaining mappings fall through to the
                                    // rollback below and return -1.
                                    return numInserted;
                                }
                            }

                            // Reached when no target column could be loaded or every mapping was
                            // dropped. A transaction this call started is rolled back.
                            if (commitTransaction)
                            {
                                RollbackTransaction();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // roll back if unable to load
                        if (commitTransaction)
                        {
                            // Any failure, whether during the catalog read, the DDL, the COPY or
                            // the merge, rolls back only a transaction this call owns. An outer
                            // transaction is left for its owner to end.
                            RollbackTransaction();
                        }

                        return -1;
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures before the inner try, for example while opening the
                    // connection or checking that the table exists.
                    return -1;
                }
                finally
                {
                    // Runs on every exit path, the early returns included.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        CloseConnection();
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Writes the current UserName into the lock column of every row that is unlocked or
        /// already locked by this user, and returns the affected row count. Rows locked by other
        /// users are left alone. The method returns -1 when tableInfo is null and rethrows database
        /// errors.
        /// </summary>
        public override int LockAllFeatures(GISquirrelTableInfo tableInfo)
        {
            if (tableInfo != null)
            {
                // Serializes this method with the other methods that take _semaphore.
                _semaphore.Wait();

                // Starts as Open so that if reading Connection.State throws, the finally block
                // does not try to close anything.
                ConnectionState previousConnectionState = ConnectionState.Open;

                try
                {
                    previousConnectionState = Connection.State;

                    OpenConnectionInternal();

                    NpgsqlParameter p = CreateParameter("UserName", NpgsqlDbType.Varchar, UserName);

                    // The out value from CreateCommand is discarded, so this method neither
                    // commits nor rolls back.
                    using (NpgsqlCommand cmd = CreateCommand(out _, false, $"UPDATE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                                            $"SET {QuoteIdentifier(Resources.LockedByColumn)} = {p.ParameterName} " +
                                                                            $"WHERE coalesce({QuoteIdentifier(Resources.LockedByColumn)}, '') = '' " +
                                                                                $"OR {QuoteIdentifier(Resources.LockedByColumn)} = {p.ParameterName}"))
                    {
                        cmd.Parameters.Add(p);

                        return cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    // Errors while closing are swallowed so that they cannot replace an exception
                    // already thrown and cannot keep the semaphore from being released.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        try
                        {
                            CloseConnection();
                        }
                        catch { };
                    }

                    _semaphore.Release();
                }
            }

            return -1;
        }

        /// <summary>
        /// Locks to UserName only those selected rows that are currently unlocked, and returns how
        /// many changed. Unlike LockAllFeatures, rows this user already holds are not counted. For
        /// example, with ids 1, 2 and 3 selected, 2 held by this user and 3 held by another, the
        /// result is 1.
        /// </summary>
        public override int LockSelectedFeatures(GISquirrelTableInfo tableInfo, IEnumerable<long> selectedOids)
        {
            if (tableInfo != null)
            {
                // An empty or null selection returns 0 before the semaphore or the connection is
                // touched.
                if ((selectedOids == null || !selectedOids.Any()))
                {
                    return 0;
                }

                _semaphore.Wait();

                ConnectionState previousConnectionState = ConnectionState.Open;

                try
                {
                    previousConnectionState = Connection.State;

                    OpenConnectionInternal();

                    NpgsqlParameter p0 = CreateParameter("UserName", NpgsqlDbType.Varchar, UserName);
                    // The id list is bound as one array parameter and matched with = ANY, so the
                    // SQL text stays the same whatever the number of ids.
                    NpgsqlParameter p1 = CreateParameter("selectedOids", selectedOids.ToArray());

                    using (NpgsqlCommand cmd = CreateCommand(out _, false, $"UPDATE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                                            $"SET {QuoteIdentifier(Resources.LockedByColumn)} = {p0.ParameterName} " +
                                                                            $"WHERE coalesce({QuoteIdentifier(Resources.LockedByColumn)}, '') = '' " +
                                                                                $"AND {QuoteIdentifier(tableInfo.IdColumn)} = ANY({p1.ParameterName})"))
                    {
                        cmd.Parameters.Add(p0);
                        cmd.Parameters.Add(p1);

                        return cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        try
                        {
                            CloseConnection();
                        }
                        catch { };
                    }

                    _semaphore.Release();
                }
            }

            return -1;
        }

        /// <summary>
        /// Clears the lock column on every row that UserName holds. Locks held by other users stay
        /// in place, and the affected row count is not returned.
        /// </summary>
        public override void UnlockUsersFeatures(GISquirrelTableInfo tableInfo)
        {
            if (tableInfo != null)
            {
                _semaphore.Wait();

                ConnectionState previousConnectionState = ConnectionState.Open;

                try
                {
                    previousConnectionState = Connection.State;

                    OpenConnectionInternal();

                    NpgsqlParameter p = CreateParameter("UserName", NpgsqlDbType.Varchar, UserName);

                    using (NpgsqlCommand cmd = CreateCommand(out _, false, $"UPDATE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                                            $"SET {QuoteIdentifier(Resources.LockedByColumn)} = NULL " +
                                                                            $"WHERE {QuoteIdentifier(Resources.LockedByColumn)} = {p.ParameterName}"))
                    {
                        cmd.Parameters.Add(p);

                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        try
                        {
                            CloseConnection();
                        }
                        catch { };
                    }

                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Builds and runs a SELECT for the layer, fills resultTable with rows converted to
        /// DataTable-friendly types, and returns one object id per row. The SQL is assembled from
        /// the target list, the table name, a WHERE clause from the filter plus any spatial bounds,
        /// an optional ORDER BY and, in evaluation mode, a LIMIT. The method rethrows on failure
        /// after clearing the outputs.
        /// </summary>
        public override List<int> ExecuteQuery(QueryFilter qf, GISquirrelTableInfo tableInfo, string orderBy, DataTable resultTable, out List<string> columns)
        {
            List<int> resultOids = new List<int>();

            // When a required argument or the connection is missing, nothing is run, and an empty
            // list and an empty column list are returned at the end.
            if (qf != null && tableInfo != null && resultTable != null && Connection != null)
            {
                _semaphore.Wait();

                try
                {
                    // Rows are cleared before the query runs. The columns are rebuilt later from
                    // the reader's schema.
                    resultTable.Clear();

                    StringBuilder sqlStatement = BuildTargettList(qf, tableInfo, out columns);

                    sqlStatement.Insert(0, "SELECT");

                    // Once the evaluation time has elapsed, an empty list comes back with no
                    // database access. The column list from BuildTargettList is kept, and the
                    // semaphore is released by the finally block.
                    if (Licence.Instance.EvaluationTimeElapsed)
                    {
                        return new List<int>();
                    }

                    string dbName;
                    string schemaName;
                    string tableName;

                    // The table named in tableInfo.TableName is queried, and any database part it
                    // holds is not used in the FROM clause.
                    ParseTableName(tableInfo.TableName, out dbName, out schemaName, out tableName);
                    sqlStatement.Append($"FROM {QualifyTableName(schemaName, tableName, true)}");

                    StringBuilder whereClause = new StringBuilder();

                    // A WhereClause takes precedence, so ObjectIDs are used only when it is empty.
                    // For example, ids 4 and 7 give "ObjectIdField IN (4,7)" with the field name
                    // unquoted.
                    if (!string.IsNullOrEmpty(qf.WhereClause))
                    {
                        whereClause.Append(qf.WhereClause);
                    }
                    else if (qf.ObjectIDs.Count() > 0)
                    {
                        whereClause.Append($"{tableInfo.FieldInfo.ObjectIdField} IN ({String.Join(",", qf.ObjectIDs)})");
                    }

                    List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();

                    // For spatial filters, the bounds condition is ANDed onto any attribute
                    // condition, and its parameters are collected into the list passed by ref.
                    if (qf is SpatialQueryFilter spatFilter)
                    {
                        // https://postgis.net/workshops/postgis-intro/indexing.html
                        string bounds = GetBoundingQuery(spatFilter, tableInfo, ref parameters);

                        if (!string.IsNullOrEmpty(bounds))
                        {
                            whereClause.Append(whereClause.Length > 0 ? " AND " + bounds : bounds);
                        }
                    }

                    if (whereClause.Length > 0)
                    {
                        sqlStatement.Append($" WHERE {whereClause}");
                    }

                    // return sorted results
                    if (!string.IsNullOrEmpty(orderBy))
                    {
                        // orderBy is appended exactly as given.
                        sqlStatement.Append($" ORDER BY {orderBy}");
                    }

                    // limit size for evaluation mode
                    if (!Licence.Instance.IsLicensed)
                    {
                        sqlStatement.Append($" LIMIT {Licence.Instance.EvaluationLimitRecords}");
                    }

                    // The nested try closes the connection before the outer finally releases the
                    // semaphore.
                    ConnectionState previousConnectionState = Connection.State;

                    try
                    {
                        OpenConnectionInternal();

                        using (NpgsqlCommand command = CreateCommand(out _, false, sqlStatement.ToString()))
                        {
                            if (parameters.Any())
                            {
                                command.Parameters.AddRange(parameters.ToArray());
                            }

                            using (NpgsqlDataReader reader = command.ExecuteReader(CommandBehavior.Default))
                            {
                                int objectIdIndex = -1;

                                // The primary key is cleared first because a column that is part
                                // of the key cannot be removed by Columns.Clear.
                                resultTable.PrimaryKey = null;
                                resultTable.Columns.Clear();

                                ReadOnlyCollection<NpgsqlDbColumn> schema = reader.GetColumnSchema();

                                // Column types are adjusted for the DataTable. The object id
                                // column keeps its type, Guid columns become strings (the values
                                // are formatted with braces below), decimal becomes double, and
                                // bit strings and booleans become short columns. Other types are
                                // kept.
                                for (int ci = 0; ci < schema.Count; ci++)
                                {
                                    NpgsqlDbColumn col = schema[ci];

                                    if (col.ColumnName.Equals(tableInfo.FieldInfo.ObjectIdField, StringComparison.OrdinalIgnoreCase))
                                    {
                                        objectIdIndex = ci;
                                        resultTable.Columns.Add(new DataColumn(col.ColumnName, col.DataType));
                                    }
                                    else if (typeof(Guid).Equals(col.DataType))
                                    {
                                        resultTable.Columns.Add(new DataColumn(col.ColumnName, typeof(string)));
                                    }
                                    else if (typeof(decimal).Equals(col.DataType))
                                    {
                                        // System.Decimal values don't roundtrip
                                        // https://learn.microsoft.com/en-us/dotnet/standard/base-types/precision-in-depth
                                        resultTable.Columns.Add(new DataColumn(col.ColumnName, typeof(double)));
                                    }
                                    else if (typeof(BitArray).Equals(col.DataType) || typeof(bool).Equals(col.DataType))
                                    {
                                        resultTable.Columns.Add(new DataColumn(col.ColumnName, typeof(short)));
                                    }
                                    else
                                    {
                                        resultTable.Columns.Add(new DataColumn(col.ColumnName, col.DataType));
                                    }
                                }

                                while (reader.Read())
                                {
                                    // set data fields
                                    object[] values = new object[reader.FieldCount];

                                    for (int i = 0; i < values.Length; i++)
                                    {
                                        object value = reader.GetValue(i);

                                        // Only values of Utc kind are shifted. For example, 12:00
                                        // UTC on a machine at UTC+2 becomes 14:00 local. Values of
                                        // other kinds pass through unchanged.
                                        if (value is DateTime)
                                        {
                                            // convert UTC timestamp to local time
                                            DateTime dtValue = (DateTime)value;

                                            values[i] = (dtValue.Kind == DateTimeKind.Utc) ? new DateTimeOffset(dtValue, TimeSpan.Zero).LocalDateTime : dtValue;
                                        }
                                        else if (value is Guid)
                                        {
                                            Guid guid = (Guid)value;
                                            // The braced "B" form is the same form that LoadData
                                            // accepts for Uuid columns.
                                            values[i] = guid.ToString("B");
                                        }
                                        else
                                        {
                                            values[i] = value;
                                        }
                                    }

                                    // objectIdIndex stays -1 when the result has no object id
                                    // column, and a null id is recorded as -1, so resultOids
                                    // always has one entry per row.
                                    resultOids.Add(reader.SafeGetInt(objectIdIndex) ?? -1);
                                    resultTable.Rows.Add(values);
                                }

                                // The primary key is set after filling, so duplicate ids throw
                                // here and are passed on by the outer catch.
                                if (objectIdIndex > -1)
                                {
                                    resultTable.PrimaryKey = new DataColumn[] { resultTable.Columns[objectIdIndex] };
                                }

                                return resultOids;
                            }
                        }
                    }
                    finally
                    {
                        // Closes only a connection that was closed on entry and is still open,
                        // ignoring errors from Close.
                        if (previousConnectionState == ConnectionState.Closed)
                        {
                            if (Connection?.State == ConnectionState.Open)
                            {
                                try
                                {
                                    CloseConnection();
                                }
                                catch { };
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any failure the results and column list are emptied and the error is
                    // rethrown, so callers can tell a failed query from one that matched nothing.
                    resultOids.Clear();
                    resultTable.Clear();

                    columns = new List<string>();

                    throw;
                }
                finally
                {
                    _semaphore.Release();
                }
            }

            // Reached only when the guard fails, so the out parameter is still assigned.
            columns = new List<string>();

            return resultOids;
        }

        /// <summary>
        /// Reads the NetTopologySuite geometry stored in the row's geometry column and converts it
        /// with BuildGeometry into spatRef. Returns null when there is no row, no geometry column
        /// name or no spatRef, when the value is not a geometry (DBNull, for example) or is empty,
        /// or when the conversion throws. The column lookup sits outside the try, so a column
        /// missing from the DataTable still throws.
        /// </summary>
        public override ArcGIS.Core.Geometry.Geometry GetGeometry(DataRow row, GISquirrelTableInfo tableInfo, ArcGIS.Core.Geometry.SpatialReference spatRef)
        {
            ArcGIS.Core.Geometry.Geometry result = null;

            if (row != null)
            {
                if (!string.IsNullOrEmpty(tableInfo?.GeometryColumn) && spatRef != null)
                {
                    NetTopologySuite.Geometries.Geometry value = row[tableInfo.GeometryColumn] as NetTopologySuite.Geometries.Geometry;

                    if (value != null)
                    {
                        // read geometry
                        try
                        {
                            if (!value.IsEmpty)
                            {
                                return BuildGeometry(value, spatRef);
                            }
                        }
                        catch (Exception ex)
                        {
                            return null;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether the feature class metadata table exists in FeatureClassTableSchema.
        /// </summary>
        public override bool HasMetadataTable()
        {
            return ObjectExists(ObjectTypes.Both, FeatureClassTableSchema, _featureClassTableName);
        }

        /// <summary>
        /// Creates the feature class metadata table and grants SELECT, INSERT, UPDATE and DELETE on
        /// it to public, rethrowing any failure. The name column is the primary key, so each name
        /// can be registered once. A transaction this call started is committed or rolled back
        /// here.
        /// </summary>
        public override void CreateMetadataTable()
        {
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    using (NpgsqlCommand command = CreateCommand(out bool commitTransaction, true))
                    {
                        try
                        {
                            // The regex removes part of TextFieldType before the type name is
                            // quoted, and each column then adds its own length, such as (128) for
                            // names or (10) for the data source type.
                            string columnType = QuoteIdentifier(_rxTextFieldTypeReplaceLength.Replace(TextFieldType, string.Empty));

                            command.CommandText = "CREATE TABLE " + QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true) + " (" +
                                                            $"{QuoteIdentifier(_featureClassNameColumn)} {columnType}(128) NOT NULL PRIMARY KEY," +
                                                            $"{QuoteIdentifier(_featureClassEditingGroupColumn)} {columnType}(128) NULL," +
                                                            $"{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} {columnType}(128) NOT NULL," +
                                                            $"{QuoteIdentifier(_featureClassDataSourceColumn)} {columnType}(128) NOT NULL," +
                                                            $"{QuoteIdentifier(_featureClassDataSourceTypeColumn)} {columnType}(10) NOT NULL," +
                                                            $"{QuoteIdentifier(_featureClassIdColumnColumn)} {columnType}(128) NOT NULL," +
                                                            $"{QuoteIdentifier(_featureClassGeometryColumnColumn)} {columnType}(128) NOT NULL," +
                                                            $"{QuoteIdentifier(_featureClassGeometryTypeColumn)} {columnType}(50) NOT NULL," +
                                                            $"{QuoteIdentifier(_featureClassMetadataColumn)} {QuoteIdentifier(XMLDataType)} NULL," +
                                                            $"{QuoteIdentifier(_featureClassSpatialReferenceColumn)} {QuoteIdentifier("int4")} NOT NULL)";

                            command.ExecuteNonQuery();

                            command.CommandText = "GRANT SELECT,INSERT,UPDATE,DELETE ON " + QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true) + " TO " + QuoteIdentifier("public");

                            command.ExecuteNonQuery();

                            if (commitTransaction)
                            {
                                // Setting the field to null means later calls, such as LoadData's
                                // check of _dbTransaction, see no open transaction.
                                _dbTransaction.Commit();
                                _dbTransaction = null;
                            }
                        }
                        catch
                        {
                            // roll back if unable to create
                            if (commitTransaction)
                            {
                                // Rolled back only when this call started the transaction, and the
                                // exception is then rethrown to the caller.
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
                    // Closes the connection directly, and only when it was closed on entry and is
                    // still open.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch { };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for PostgreSQL.
        /// </summary>
        public override void CreateMetadataTableOgc(bool silent = true)
        { }

        /// <summary>
        /// Returns whether the domains table exists. When it does, UpdateDomainsTableSchema runs
        /// first, so every check also brings that table's schema up to date.
        /// </summary>
        public override bool HasDomainsTable()
        {
            if (ObjectExists(ObjectTypes.Both, DomainsTableSchema, _domainsTableName))
            {
                UpdateDomainsTableSchema(false, null);

                return true;
            }

            return false;
        }
    }
}
