/*
 * Loads data into PostgreSQL for the GIS database layer and maps column types. Feature-class rows
 * are streamed through a binary COPY, projecting shapes when the source and target SRIDs differ.
 * Plain tables are gathered into per-column arrays, sent in batches into a temporary table through
 * unnest, and then moved into the target table with one upsert. Duplicate-key detection gets the
 * primary-key list with any geometry column moved to the end before the base logic runs.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using NetTopologySuite.Geometries;

using Npgsql;
using Npgsql.Schema;

using NpgsqlTypes;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db;

public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
{
    /// <summary>
    /// Geometry-typed columns map to Geometry whatever their reported type; other columns keep
    /// their reported NpgsqlDbType except Bit.
    /// </summary>
    protected override NpgsqlDbType? GetColumnDbType(NpgsqlDbColumn c)
    {
        if (typeof(NetTopologySuite.Geometries.Geometry).Equals(c.DataType))
        {
            return NpgsqlDbType.Geometry;
        }

        switch (c.NpgsqlDbType)
        {
            case NpgsqlDbType.Bit:
                {
                    // A nullable Bit column becomes Integer and a non-nullable one becomes
                    // Boolean; a missing AllowDBNull counts as non-nullable.
                    return c.AllowDBNull.GetValueOrDefault() ? NpgsqlDbType.Integer : NpgsqlDbType.Boolean;
                }
            default: return c.NpgsqlDbType;
        }
    }

    /// <summary>
    /// When the geometry column is one of the primary keys, the key list is rebuilt with it last.
    /// For example, keys geom, id become id, geom. If it is not a key, or its column info cannot be
    /// found, the keys pass through unchanged.
    /// </summary>
    protected override IReadOnlyDictionary<GISquirrelColumnInfo, Dictionary<string, int>> GetDuplicateKeys(GISquirrelTableInfo tableInfo, IReadOnlyCollection<GISquirrelColumnInfo> primaryKeys)
    {
        if (tableInfo[nameof(tableInfo.GeometryColumn)] is string geometryColumn)
        {
            var pkNames = primaryKeys.Select(ci => ci.ColumnName).ToList();

            if (pkNames.Remove(geometryColumn))
            {
                var geometryColumnInfo = tableInfo.FieldInfo.Columns.Find(ci => IdentifierComparer.Equals(ci.ColumnName, geometryColumn));

                if (geometryColumnInfo is not null)
                {
                    pkNames.Clear();
                    // The list is rebuilt from the original keys, not from the trimmed copy, so
                    // IdentifierComparer decides which names count as the geometry column.
                    pkNames.InsertRange(0,
                        primaryKeys.Select(ci => ci.ColumnName).Where(cn =>
                        !IdentifierComparer.Equals(cn, tableInfo.GeometryColumn)));
                    pkNames.Add(geometryColumn);

                    // Join keeps the order of pkNames, so the column infos come out in the rebuilt
                    // order with the geometry column last.
                    primaryKeys = pkNames.Join(tableInfo.FieldInfo.Columns, cn => cn, ci => ci.ColumnName, (cn, ci) => ci).ToList();
                }
            }
        }

        return base.GetDuplicateKeys(tableInfo, primaryKeys);
    }

    protected override async Task CopyFeatureClassRowsImpl(FeatureClass fClass, GISquirrelTableInfo tableInfo, QueryFilter? filter)
    {
        // The filter passed in is changed in place: all fields are requested and rows come back in
        // the source spatial reference, and projection is done per row below.
        filter ??= new QueryFilter();
        filter.SubFields = "*";
        filter.OutputSpatialReference = null;
        // A recycling cursor reuses its row object, so each row's values are written before the
        // next MoveNext.
        using var cursor = fClass.Search(filter, true);

        var bFields = cursor.GetFields();
        var bDefn = fClass.GetDefinition();
        var shapeField = bDefn.GetShapeField();
        var oidField = bDefn.GetObjectIDField();
        // Target columns and source fields are paired by lower-cased name, and each pair keeps the
        // cursor ordinal and the database type used for COPY.
        var setFields = tableInfo.FieldInfo.Columns.Join(
            bFields,
            ci => ci.ColumnName.ToLower(),
            fd => fd.Name.ToLower(),
            (ci, fd) => new {
                Field = fd,
                FieldOrdinal = cursor.FindField(fd.Name),
                ColumnInfo = ci,
                ColumnType = EsriFieldTypeToDatabaseType(fd.FieldType, ci),
            }).ToList();

        var geomField = bFields.FirstOrDefault(fd => fd.FieldType == FieldType.Geometry && string.Equals(fd.Name, shapeField, StringComparison.OrdinalIgnoreCase));
        var geomColumn = tableInfo.FieldInfo.Columns.FirstOrDefault(ci => string.Equals(ci.ColumnName, tableInfo.GeometryColumn, StringComparison.CurrentCultureIgnoreCase));

        // Adds the shape field when its name differs from the target geometry column, for example
        // shape field SHAPE and column geom, so geometry is still copied.
        if (geomField is not null && geomColumn is not null && !setFields.Any(a => a.Field == geomField))
        {
            setFields.Add(new { Field = geomField, FieldOrdinal = cursor.FindField(shapeField), ColumnInfo = geomColumn, ColumnType = NpgsqlDbType.Geometry });
        }

        // The COPY column list follows setFields order, and the per-row loop writes values in that
        // same order, which binary COPY requires.
        using var cmd = Connection.BeginBinaryImport($"COPY {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} {@$"({string.Join(", ", setFields.Select(a => QuoteIdentifier(a.ColumnInfo.ColumnName)))})"} FROM STDIN (FORMAT BINARY)");
        SpatialReference? outSpatRef = null;
        // A missing spatial reference counts as SRID 0, and projection happens only when both
        // SRIDs are positive and differ, for example 4326 to 3857.
        var fromSrid = bDefn.GetSpatialReference()?.Wkid ?? 0;
        if (fromSrid > 0 && tableInfo.Srid > 0 && fromSrid != tableInfo.Srid)
        {
            outSpatRef = SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid);
        }

        while (cursor.MoveNext())
        {
            // Copying stops at the first current row that is not a Feature.
            if (cursor.Current is not Feature row) break;

            await cmd.StartRowAsync();

            foreach (var field in setFields)
            {
                // Every geometry-typed field is filled from the row's shape, not from its own
                // ordinal.
                if (field.Field.FieldType == FieldType.Geometry)
                {
                    var geom = row.GetShape();
                    if (outSpatRef is not null)
                    {
                        geom = GeometryEngine.Instance.Project(geom, outSpatRef);
                    }

                    var geomNts = DbParameters<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>.GetNtsGeometry(geom, _wkbReader);
                    cmd.Write(geomNts, NpgsqlDbType.Geometry);
                }
                else
                {
                    cmd.Write(row[field.FieldOrdinal], field.ColumnType);
                }
            }
        }

        // Completing the import commits the rows; an importer disposed without completion cancels
        // the COPY in Npgsql.
        await cmd.CompleteAsync();
    }

    protected override async Task InitTableSchemaAndInsertIntoDatabaseFromTables(GISquirrelTableInfo tableInfo, List<Table> sourceTables, Dictionary<string, string> fieldMap)
    {
        // Maps each target column name to its database type; the temp table is created from this
        // map before the base routine runs.
        var targetSchema = tableInfo.FieldInfo.Columns.ToDictionary(c => c.ColumnName, c => c.ColumnType);
        string tempTable = CreateTempTable(tableInfo, targetSchema, $"({string.Join(" OR ", targetSchema.GroupBy(kv => Enum.GetName(kv.Value), kv => kv.Value).Select(kvp => $"{nameof(QuoteBindingParam)}.{Enum.GetName(kvp.First())} = @{kvp.Key}"))})");
        await base.InitTableSchemaAndInsertIntoDatabaseFromTables(tableInfo, sourceTables, fieldMap);
    }

    protected override async Task<int> InsertRowsImpl(GISquirrelTableInfo tableInfo, IReadOnlyList<string> adQuotedCollection, IEnumerable<Table> tables, string commaSeparatedFields, Dictionary<string, string> fields, Dictionary<string, NpgsqlDbType> targetSchema, string tempTable, ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressorSource cps, QueryFilter filter, int numInserted)
    {
        // A table counts as a feature class when it has a geometry column entry, which turns on
        // the area filter in the upsert.
        bool isFeatClass = tableInfo[nameof(IFeatureTableInfo.GeometryColumn)] is not null;

        var qualifiedSchemaQuote = QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true);

        // Staging statement: unnest of @p0, @p1 and so on turns parallel arrays into rows, one
        // array per target column. Each column is cast to its type name except the one whose
        // quoted name equals IdColumn.
        string insertSql =
        $"INSERT INTO {tempTable}({string.Join(", ", fields.Select(kvp => QuoteIdentifier(kvp.Value)))}) " +
                $"SELECT {string.Join(", ", targetSchema.Join(
                    fields,
                    ts => ts.Key, f => f.Value,
                    (ts, f) => new { AdFieldIdentifier = f.Key, DbColName = QuoteIdentifier(ts.Key), Type = targetSchema[ts.Key].ToString() }).Select(o =>
                    {
                        if (string.Equals(tableInfo.IdColumn, o.DbColName, StringComparison.CurrentCulture)) return $"{QuoteBindingParam}.{o.DbColName}";
                        return $"CAST({QuoteBindingParam}.{o.DbColName} as {o.Type})";
                    }
                    ))}" +
                $" FROM unnest({string.Join(", ", targetSchema.Select((kvp, i) => $"@p{i}"))}) AS {QuoteBindingParam}({string.Join(", ", targetSchema.Select(kvp => QuoteIdentifier(kvp.Key)))}) ";

        using (var cmd = Connection.CreateCommand())
        {
            cmd.CommandText = insertSql;

            // There is one array parameter per column, named after the column's position. The
            // unnest in insertSql refers to these names.
            var typeParams = targetSchema.Select(
                (kvp, i) => new { Ordinal = cmd.Parameters.Count, Column = kvp.Key, Param = cmd.Parameters.Add(new NpgsqlParameter($"p{i}", TypeMap[kvp.Value]) { NpgsqlValue = ArrayReflectionHelper.CreateArrayInstance(TypeMap[kvp.Value]) }) }).ToList();

            foreach (var item in typeParams)
            {
                Debug.WriteLine($"{item.Param.ParameterName} has type {item.Param.DbType} and empty instance of {item.Param.NpgsqlValue.GetType()}");
            }

            try
            {
                // Prepared once and run again for every batch, with only the array values
                // replaced.
                cmd.Prepare();

                // Most rows gathered in the arrays before one staging insert is executed.
                const int BATCH_SIZE = 250000;

                foreach (var table in tables)
                {
                    if (cps.IsCancellationRequested)
                    {
                        break;
                    }

                    // Counting the rows lets the loop send the last, partial batch as soon as
                    // every counted row is gathered.
                    using var cursor = table.Search(filter, false);
                    var numRows = cursor.GetCount();

                    // One array per target column, with its element type taken from the column
                    // type. Its Set method is called through reflection because the array type is
                    // known only at runtime.
                    var typeArrays = tableInfo.FieldInfo.Columns.Select(c =>
                    {
                        var x = ArrayReflectionHelper.CreateArrayInstance(FromDbType(c.ColumnType));
                        return new
                        {
                            Destination = c,
                            ArrayInstance = x,
                            DbTypeParamOrdinal = typeParams.Find(p => p.Column == c.ColumnName)!,
                            AdFieldOrdinal = cursor.FindField(fields[c.ColumnName]),
                            Set = x.GetType().GetMethod("Set")!,
                            DisposeInvoker = cursor.GetType().GetMethod(nameof(cursor.Dispose))!,
                            ElementType = x.GetType().GetElementType()!,
                            KnownNulls = new List<object>(),
                        };
                    }).ToList();

                    int numAdded = 0;

                    while (cursor.MoveNext())
                    {
                        if (cps.IsCancellationRequested)
                        {
                            break;
                        }

                        var row = cursor.Current;

                        // Null rows are skipped without advancing the batch position.
                        if (row == null) continue;

                        foreach (var typeArray in typeArrays)
                        {
                            object rawValue = row[typeArray.AdFieldOrdinal];

                            try
                            {
                                // Values are converted to the array's element type. On failure the
                                // raw value is kept and only a debug message is written.
                                rawValue = Convert.ChangeType(rawValue, typeArray.ElementType);
                            }
                            catch (Exception e)
                            {
                                Debug.WriteLine($"Unable to convert {rawValue?.GetType().FullName} to {typeArray.ElementType.FullName}.");
                            }

                            // DBNull and any value already recorded as a null are not stored. Each
                            // row advances numAdded once.
                            if (!object.Equals(rawValue, DBNull.Value) && !typeArray.KnownNulls.Contains(rawValue))
                            {
                                // Values go to the row's position in the current batch. For
                                // example, the first three rows of a batch go to index 0, 1
                                // and 2.
                                typeArray.Set.Invoke(typeArray.ArrayInstance, new object[] { numAdded, rawValue });
                            }
                            else
                            {
                                // A null-like value is recorded once per column, so later equal
                                // values are also left unset.
                                if (!typeArray.KnownNulls.Contains(rawValue))
                                {
                                    typeArray.KnownNulls.Add(rawValue);
                                }
                            }

                        }

                        numAdded++;

                        // Sends a batch when it is full or when all remaining counted rows are
                        // gathered. For example, with 600000 rows, batches of 250000, 250000 and
                        // 100000 are sent, leaving numRows at 0.
                        if (numAdded >= BATCH_SIZE || numRows <= numAdded)
                        {
                            foreach (var ta in typeArrays)
                            {
                                // Each column's array is bound to the parameter at the ordinal
                                // recorded when the parameters were created.
                                cmd.Parameters[ta.DbTypeParamOrdinal.Ordinal].NpgsqlValue = ta.ArrayInstance;
                            }

                            // numInserted adds up staged rows across batches and tables, starting
                            // from the caller's count.
                            numInserted += cmd.ExecuteNonQuery();
                            ReportProgress(cps, numInserted, EstimatedRecordCount);
                            // The remaining-row count shrinks by the number just sent, and the
                            // next batch starts at the front of the arrays.
                            numRows -= numAdded;

                            numAdded = 0;
                        }
                    }

                }
            }
            finally
            {
                // The progressor belongs to the caller and stays in use for the upsert below.
            }
        }

        // The ID column takes coalesce with the current maximum ID plus the row's position in the
        // result. For example, with maximum 10, a row lacking an ID at position 2 gets 12. Feature
        // rows whose area expression is zero are dropped, while a null area counts as 0.1 and is
        // kept. A non-empty PrimaryKey entry makes conflicts update all non-ID columns; otherwise
        // conflicting rows are skipped.
        string upsertSql = $"INSERT INTO {qualifiedSchemaQuote}" +
            $" ({string.Join(", ", adQuotedCollection)}) " +
            $"SELECT {string.Join(", ", adQuotedCollection.Select((c) => IdentifierComparer.Equals(c, tableInfo.IdColumn) ? $"coalesce({QuoteIdentifier(c)}, l.id_max + row_number() over()) AS {QuoteIdentifier(c)}" : QuoteIdentifier(c)))} " +
            $"FROM (SELECT coalesce(max({QuoteIdentifier(tableInfo.IdColumn)}), 0) AS id_max FROM {qualifiedSchemaQuote}) AS l, (SELECT * from {tempTable}) as t " +
            $"{(isFeatClass ? $" WHERE coalesce(st_area(geometrycollection(t.{QuoteIdentifier(tableInfo.GeometryColumn!)})), 0.1) > 0" : "")} " +
            $"ON CONFLICT DO {(tableInfo[nameof(tableInfo.PrimaryKey)] is string pk && !string.IsNullOrEmpty(pk) ? $@"UPDATE SET {string.Join(", ", adQuotedCollection.Where(c => !IdentifierComparer.Equals(c, tableInfo.IdColumn)).Select(c => $"{QuoteIdentifier(c)} = excluded.{QuoteIdentifier(c)}"))}" : "NOTHING")};";

        // The upsert and the boundary step run on a thread-pool thread.
        return await Task.Run(() =>
        {
            using var upsertCmd = Connection.CreateCommand();
            upsertCmd.CommandText = upsertSql;

            // Cancellation before the upsert returns 0 without touching the target table.
            if (cps.IsCancellationRequested || upsertCmd.ExecuteNonQuery() is not int modifiedCount) return 0;

            ReportProgress(cps, Math.Min(modifiedCount, numInserted), numInserted);

            // Without a primary key, the count from CreateAndPopulateBoundary is subtracted from
            // numInserted.
            if (string.IsNullOrEmpty(tableInfo[nameof(tableInfo.PrimaryKey)]))
            {
                numInserted -= CreateAndPopulateBoundary(tableInfo, qualifiedSchemaQuote);
            }

            // Returns the upsert's affected count capped by the staged count.
            return Math.Min(modifiedCount, numInserted);
        });
    }

}
