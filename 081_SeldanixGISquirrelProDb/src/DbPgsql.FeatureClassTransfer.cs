/*
 * Copies rows from ArcGIS tables and feature classes into a PostgreSQL table, and fills lookup
 * tables from coded value domains. The transfer method runs on the ArcGIS queued task and matches
 * each source's fields to target columns through the caller's field map. It then builds one
 * parameterised INSERT per source and runs it once for each row read from a cursor, reporting
 * progress and stopping with an exception on cancellation. After a finished transfer it subscribes
 * a one-shot handler that vacuums the table on the next transaction commit. The domain loader
 * makes sure the reference table exists, truncates it in the current transaction, then inserts one
 * row per coded value.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Seldanix.GISquirrel.Pro.Shared;
using Seldanix.GISquirrel.Pro.Shared.Logging;
using Seldanix.GISquirrel.Pro.Shared.Lookups;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;
using Npgsql.PostgresTypes;
using Npgsql.Schema;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Returns the sum of affected-row counts from every INSERT across all source tables. A
        /// non-empty whereClause filters every source alike. Cancellation throws an Exception
        /// carrying the cancelled message, and in that case the vacuum handler is never registered.
        /// </summary>
        public async Task<int> TransferBetweenFeatureClassesAsync(Dictionary<string, NpgsqlDbType> targetSchema, List<Table> sourceTables, string tempTable, GISquirrelTableInfo tableInfo, Dictionary<string, string> fieldMap, string? whereClause = null)
        {
            var numInserted = 0;
            using (var cps = new CancelableProgressorSource(Resources.ProgressTitleTransferring, Resources.ProgressCancelButtonText, default, false))
            {
                if (cps.Progressor.CancellationToken.IsCancellationRequested)
                    throw new Exception(Resources.ProgressCancelledMessage);

                var filter = new QueryFilter();
                if (!string.IsNullOrEmpty(whereClause))
                    filter.WhereClause = whereClause;

                // ArcGIS geodatabase calls have to run on the queued task; passing the progressor
                // lets the user cancel while it runs.
                await QueuedTask.Run(() =>
                {
                    foreach (var s in sourceTables)
                    {
                        if (!cps.Progressor.CancellationToken.IsCancellationRequested)
                        {
                            cps.Message = string.Format(Resources.ProgressTemplateLoading, s.GetName());
                            var recordCount = s.GetCount();
                            var tableDef = s.GetDefinition();
                            var fClass = s as FeatureClass;
                            var fClassDef = fClass?.GetDefinition();
                            var fields = tableDef.GetFields();
                            // Overwrites the caller's map entry for the geometry column with this
                            // source's shape field name, so the change carries into later tables
                            // and survives the return.
                            if (fClass != null && !string.IsNullOrEmpty(tableInfo.GeometryColumn))
                                fieldMap[tableInfo.GeometryColumn] = fClassDef.GetShapeField();

                            //need to subset fields for validation and create a mapping
                            var fieldMapping = targetSchema
                                .SelectMany(ts =>
                                {
                                    // A mapped source name equal to the geometry column name is
                                    // looked up as the shape field instead; for a plain table that
                                    // lookup uses an empty string. Entries whose lookup gives -1
                                    // are dropped. TargetFieldType holds the mapped source field
                                    // name, not a type.
                                    return fieldMap
                                        .Select(kv => new { kv, ordinal = tableDef.FindField(kv.Value == tableInfo.GeometryColumn ? fClassDef?.GetShapeField() ?? string.Empty : kv.Value) })
                                        .Where(a => a.ordinal != -1)
                                        .Select(a => new { TargetFieldName = a.kv.Key, TargetFieldType = a.kv.Value, SourceFieldOrdinal = a.ordinal, SourceFieldType = fields[a.ordinal].FieldType });
                                },
                                (ts, fm) => new { ts, fm })
                                .Where(a => string.Equals(a.ts.Key, tableInfo.GeometryColumn) && a.fm.SourceFieldType == FieldType.Geometry || string.Equals(a.ts.Key, a.fm.TargetFieldName, StringComparison.OrdinalIgnoreCase))
                                .Select(a => new
                                {
                                    a.fm.TargetFieldName,
                                    a.fm.TargetFieldType,
                                    TargetFieldDbType = a.ts.Value,
                                    a.fm.SourceFieldOrdinal,
                                    a.fm.SourceFieldType
                                })
                                .ToList();

                            // Collects the target columns, other than the geometry column, that no
                            // fieldMapping entry covers. A left join keeps only the unmatched
                            // keys, and this key comparison is case-sensitive, unlike the name
                            // match above. This array is what the parameter, field and value lists
                            // below receive.
                            var matchingSchema = targetSchema.Where(ts => ts.Key != tableInfo.GeometryColumn)
                                .GroupJoin(fieldMapping, ts => ts.Key, fm => fm.TargetFieldName, (ts, temp) => new { ts, temp })
                                .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => new { a, t })
                                .Where(a => a.t == null)
                                .Select(a => a.a.ts.Key)
                                .ToArray();
                            var insertParams = new DbParametersPgsql(this, tableInfo, _wkbReader);
                            foreach (var fm in fieldMapping)
                            {
                                // The geometry column is left out here because its parameter comes
                                // from the geometry-specific calls below.
                                if (!IdentifierComparer.Equals(fm.TargetFieldName, tableInfo.GeometryColumn))
                                    insertParams.AddParameter(fm.TargetFieldName, fm.TargetFieldDbType, fm.SourceFieldType);
                            }

                            // A feature class always ends up with a geometry parameter, even when
                            // no mapping produced one.
                            if (fClass != null && insertParams.GetGeometryParameter() == null)
                                insertParams.AddGeometryParameter(tableInfo.GeometryColumn);

                            using
                            (
                                var insert = CreateCommand(out var closeConn, false)
                            )
                            {
                                insert.Parameters.AddRange(insertParams.Parameters(matchingSchema));
                                // Maps each source field ordinal to the command parameter whose
                                // SourceColumn equals the target name ignoring case; ToDictionary
                                // throws if two parameters land on the same ordinal.
                                var pToFm = insert.Parameters.Join(fieldMapping, p => p.SourceColumn.ToLower(), fm => fm.TargetFieldName.ToLower(), (p, fm) => new { fm.SourceFieldOrdinal, Parameter = p })
                                    .ToDictionary(a => a.SourceFieldOrdinal, a => a.Parameter);

                                // A source with no matched parameter is skipped and inserts
                                // nothing.
                                if (pToFm.Any())
                                {
                                    insert.CommandText =
                                            $"INSERT INTO {tempTable} " +
                                                $"({insertParams.Fields(matchingSchema)}) " +
                                                $"VALUES ({insertParams.InsertFields(matchingSchema)})";

                                    using
                                    (
                                        var cur = s.Search(filter, true)
                                    )
                                    {
                                        // The cursor is a recycling one (second Search argument),
                                        // so each row's values go into the parameters and are
                                        // inserted before MoveNext reuses the row; count is the
                                        // 1-based row shown against recordCount.
                                        var count = 0;
                                        if (s is FeatureClass)
                                            while (cur.MoveNext())
                                            {
                                                if (!cps.Progressor.CancellationToken.IsCancellationRequested)
                                                {
                                                    cps.Status = string.Format(Resources.ProgressTempateLoadingFeatureCount, ++count, recordCount);

                                                    // Each feature is disposed once its values are read.
                                                    // Geometry or geography parameters take the
                                                    // feature's shape, and every other parameter takes
                                                    // the row value at its source ordinal.
                                                    using (var feat = cur.Current as ArcGIS.Core.Data.Feature)
                                                    {
                                                        foreach (var kv in pToFm)
                                                        {
                                                            var t = kv.Value.NpgsqlDbType;
                                                            if (t == NpgsqlDbType.Geometry || t == NpgsqlDbType.Geography)
                                                                insertParams.SetGeometryParameterValue(feat.GetShape(), kv.Value);
                                                            else
                                                                kv.Value.Value = cur.Current.GetOriginalValue(kv.Key);
                                                        }
                                                    }

                                                    // One ExecuteNonQuery per row, with its affected-row
                                                    // count added to the running total.
                                                    numInserted += insert.ExecuteNonQuery();
                                                }
                                                else
                                                    throw new Exception(Resources.ProgressCancelledMessage);
                                            }
                                        else
                                            while (cur.MoveNext())
                                            {
                                                // Plain tables have no shape, so every parameter is
                                                // filled straight from the row's original values.
                                                if (!cps.Progressor.CancellationToken.IsCancellationRequested)
                                                {
                                                    cps.Status = string.Format(Resources.ProgressTempateLoadingFeatureCount, ++count, recordCount);
                                                    foreach (var kv in pToFm)
                                                        kv.Value.Value = cur.Current.GetOriginalValue(kv.Key);

                                                    numInserted += insert.ExecuteNonQuery();
                                                }
                                                else
                                                    throw new Exception(Resources.ProgressCancelledMessage);
                                            }
                                    }
                                }
                            }
                            continue;
                        }
                        // Reached only when cancellation was requested before this source started,
                        // which aborts the remaining sources.
                        throw new Exception(Resources.ProgressCancelledMessage);
                    }
                }, cps.Progressor);

                // Declared as null first so the lambda can refer to itself and unsubscribe, which
                // makes the vacuum run on the first commit only.
                TransactionCommittedEventHandler handler = null;
                handler = () =>
                {
                    TransactionCommitted -= handler;
                    VacuumTable(tableInfo);
                };
                TransactionCommitted += handler;
            }
            // Reached only when the queued task finished without throwing.
            return numInserted;
        }

        /// <summary>
        /// Fills the reference table named after the domain with one row per coded value, holding
        /// the value, its display name and a sort order.
        /// </summary>
        protected override void LoadCodedValueDomainToReferenceTable(CodedValueDomain codedDomain)
        {
            var lutName = LutNameFromDomainName(codedDomain.GetName());

            GetTransactionTable();
            CreateReferenceTableStructure(lutName);

            using (var cmd = CreateCommand(out var dummy))
            {
                // Only this truncate command is explicitly enlisted in CurrentTransaction.
                cmd.Transaction = CurrentTransaction;
                if (TableExists(lutName))
                {
                    // In PostgreSQL, CASCADE also empties tables whose foreign keys reference this
                    // one, so reloading a domain clears dependent rows as well.
                    var cmdTrunc = $"TRUNCATE TABLE {lutName} CASCADE";
                    cmd.CommandText = cmdTrunc;
                    cmd.ExecuteNonQuery();
                }
            }

            using (var cmd = CreateCommand(out var closeConn))
            {
                cmd.Parameters.Clear();
                var pCodedDomainValue = cmd.CreateParameter();
                var pCodedDomainName = cmd.CreateParameter();
                var pCodedDomainSortOrder = cmd.CreateParameter();
                var maxSortCode = 0;
                string cmdInsert;

                cmd.Parameters.AddRange(new NpgsqlParameter[] { pCodedDomainValue, pCodedDomainName, pCodedDomainSortOrder });
                // Each placeholder is ':' followed by PrefixParamName of the field name; the text
                // is set once and reused for every pair.
                cmdInsert = $"INSERT INTO {lutName} ({FieldNameValue},{FieldNameName},{FieldNameSortOrder}) VALUES (:{PrefixParamName(FieldNameValue)},:{PrefixParamName(FieldNameName)},:{PrefixParamName(FieldNameSortOrder)})";
                cmd.CommandText = cmdInsert;

                var sortIndex = 0;
                // Each pair gets its own ExecuteNonQuery, in the order GetCodedValuePairs returns
                // them.
                foreach (var kv in codedDomain.GetCodedValuePairs())
                {
                    // The key is written in its string form.
                    pCodedDomainValue.Value = kv.Key?.ToString();
                    pCodedDomainName.Value = kv.Value;
                    // maxSortCode stays 0, so the sort order follows enumeration order: three
                    // pairs get 0, 1 and 2.
                    pCodedDomainSortOrder.Value = maxSortCode + sortIndex++;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
