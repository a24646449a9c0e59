/*
 * Copies rows from ArcGIS tables into a SQL Server table, and writes coded-value domains into
 * lookup and catalog tables. LoadData adds a target table from the source table. For each table in
 * sourceTables it matches target columns to source field ordinals through fieldMap and
 * targetSchema, builds one parameterized INSERT, and runs it once per row of the filtered cursor;
 * for feature classes the parameter factory sets the geometry. Both row loops check the
 * progressor's cancellation token and throw when it is set. CreateAndLoadCodedDomain registers the
 * lookup table and domain on a second connection, reads the next free sort order, then inserts
 * each coded value pair.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using FieldType = ArcGIS.Core.Data.FieldType;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <summary>
        /// One command object serves every table in sourceTables: its text and parameters are
        /// rebuilt per table, and the same quoted target table receives all rows.
        /// </summary>
        public override void LoadData(ArcGIS.Core.Data.Table sourceTable, QueryFilter filter, Dictionary<string, SqlDbType> targetSchema)
        {
            // The name returned by AddTable is quoted part by part around periods before it is
            // placed in the INSERT text.
            var tempTable = _sqlClient.QuotePeriodDelimitedIdentifier(this.AddTable(sourceTable));
            using var cmd = CreateCommand();
            var cps = new CancelableProgressorSource();

            foreach (var table in sourceTables)
            {
                if (cps.Progressor.CancellationToken.IsCancellationRequested)
                {
                    // Cancellation is reported by throwing, which also abandons every table not
                    // yet loaded.
                    throw new Exception(Properties.Resources.ProgressCancelledMessage);
                }

                cps.Message = string.Format(Properties.Resources.ProgressTemplateLoading, table.GetName());
                // GetCount ignores the filter, so with a filter the status can stop below the
                // total, e.g. 40 of 100.
                long rowCount = table.GetCount();
                var tableDef = table.GetDefinition();
                var featureClass = table as FeatureClass;
                var fClassDef = featureClass?.GetDefinition();
                // FindField returns -1 for unknown names; those mappings are dropped before fields
                // is indexed by ordinal. A target entry is kept when it is the geometry column and
                // the source field is Geometry, or when its name matches the mapped target name
                // ignoring case.
                var fields = tableDef.GetFields();

                /* set the fieldMap for the geometry column */
                if (featureClass != null && !string.IsNullOrEmpty(tableInfo.GeometryColumn))
                {
                    // Maps the geometry column to the shape field's name so the ordinal lookup can
                    // find it.
                    fieldMap[tableInfo.GeometryColumn] = fClassDef.GetShapeField();
                }

                // Find the source column ordinal and source type for each target column
                var sourceColumns = targetSchema
                    .SelectMany(ts => fieldMap
                        .Select(kv => new
                        {
                            kv,
                            ordinal = tableDef.FindField(kv.Value == tableInfo.GeometryColumn ? (fClassDef?.GetShapeField() ?? string.Empty) : kv.Value)
                        })
                        .Where(a => a.ordinal != -1)
                        .Select(a => new
                        {
                            TargetFieldName = a.kv.Key,
                            TargetFieldType = a.kv.Value,
                            SourceFieldOrdinal = a.ordinal,
                            SourceFieldType = fields[a.ordinal].FieldType
                        }),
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

                // This left outer join keeps only the target columns, other than geometry, that
                // matched no source column. For example, targetSchema {ID, NAME, NOTE} with ID and
                // NAME matched gives [NOTE]. The factory's Parameters, Fields and InsertFields
                // calls all receive these names.
                string[] parameterNames = targetSchema
                    .Where(ts => ts.Key != tableInfo.GeometryColumn)
                    .GroupJoin(
                        sourceColumns,
                        ts => ts.Key,
                        jf => jf.TargetFieldName,
                        (ts, temp) => new { ts, temp })
                    .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => new { a, t })
                    .Where(a => a.t == null)
                    .Select(a => a.a.ts.Key)
                    .ToArray();

                var paramFactory = new DbParametersMssql(_sqlClient, tableInfo, _wkbReader, _sqlBytesWriter);
                foreach (var sc in sourceColumns)
                {
                    // The geometry column is skipped here and added below through
                    // AddGeometryParameter instead.
                    if (!_sqlClient.IdentifierComparer.Equals(sc.TargetFieldName, tableInfo.GeometryColumn))
                    {
                        paramFactory.AddParameter(sc.TargetFieldName, sc.TargetFieldDbType, sc.SourceFieldType, null);
                    }
                }

                // A feature class always gets a geometry parameter, even when no geometry source
                // column matched.
                if (featureClass != null && paramFactory.GetGeometryParameter() == null)
                    paramFactory.AddGeometryParameter(tableInfo.GeometryColumn, null);

                // add the parameters
                var parameters = paramFactory.Parameters(parameterNames);
                // Parameters from the previous table are removed so the INSERT carries only this
                // table's set.
                cmd.Parameters.Clear();
                cmd.Parameters.AddRange(parameters);

                // pGeom is null for plain tables, or when no parameter has the geometry column as
                // its SourceColumn.
                SqlParameter pGeom = parameters.FirstOrDefault(p => p.SourceColumn == tableInfo.GeometryColumn);

                // Names are compared in lowercase. ToDictionary throws if two parameters resolve
                // to the same source ordinal.
                var ordinalToParameter = cmd.Parameters.Cast<SqlParameter>().Where(p => p != pGeom)
                    .Join(sourceColumns,
                        p => p.SourceColumn.ToLower(),
                        jf => jf.TargetFieldName.ToLower(),
                    (p, jf) => new { jf.SourceFieldOrdinal, Parameter = p })
                    .ToDictionary(a => a.SourceFieldOrdinal, a => a.Parameter);

                // A table with no matched non-geometry column is skipped entirely, even a feature
                // class with geometry.
                if (ordinalToParameter.Any())
                {
                    cmd.CommandText = $"INSERT INTO {tempTable} " +
                                      $"({paramFactory.Fields(parameterNames)}) " +
                                      $"VALUES ({paramFactory.InsertFields(parameterNames)})";
                    // The second argument asks for a recycling cursor, so Current is reused on
                    // each MoveNext. Values are therefore copied into the parameters before the
                    // next row is read.
                    using var cursor = table.Search(filter, true);
                    int index = 0;
                    if (table is FeatureClass)
                    {
                        while (cursor.MoveNext())
                        {
                            if (cps.Progressor.CancellationToken.IsCancellationRequested)
                            {
                                throw new Exception(Properties.Resources.ProgressCancelledMessage);
                            }
                            // ++index makes the count 1-based: the first row shows 1 of rowCount.
                            cps.Status = string.Format(Properties.Resources.ProgressTempateLoadingFeatureCount, ++index, rowCount);
                            foreach (var entry in ordinalToParameter)
                            {
                                // Each mapped parameter is overwritten on every row, so no value
                                // carries over from the previous row.
                                entry.Value.Value = cursor.Current.GetOriginalValue(entry.Key);
                            }
                            using (var feature = cursor.Current as Feature)
                            {
                                // pGeom may be null here; the factory receives it as found.
                                paramFactory.SetGeometryParameterValue(feature.GetShape(), pGeom);
                            }
                            // One round trip per row; nothing is batched.
                            cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        while (cursor.MoveNext())
                        {
                            if (cps.Progressor.CancellationToken.IsCancellationRequested)
                            {
                                throw new Exception(Properties.Resources.ProgressCancelledMessage);
                            }
                            cps.Status = string.Format(Properties.Resources.ProgressTempateLoadingFeatureCount, ++index, rowCount);
                            foreach (var entry in ordinalToParameter)
                            {
                                entry.Value.Value = cursor.Current.GetOriginalValue(entry.Key);
                            }
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
        protected override void CreateAndLoadCodedDomain(CodedValueDomain codedDomain, SqlConnection conn, SqlTransaction trans)
        {
            // The same lookup name is used for the layer registration and the sort-order query
            // below.
            var lutName = LutNameFromDomainName(codedDomain.GetName());

            // cmd is bound to conn and trans, so the coded value inserts run inside the caller's
            // transaction.
            SqlCommand cmd = CreateLookupTable(lutName, conn, trans);

            /* 
             * Parameters
             */
            var pCodedDomainValue = cmd.Parameters.Add("@1", CToMssqlField(FieldType.Integer));
            var pCodedDomainName = cmd.Parameters.Add("@2", CToMssqlField(FieldType.String));
            var pCodedDomainSortOrder = cmd.Parameters.Add("@3", CToMssqlField(FieldType.Integer));

            // execute the insert command and get the inserted primary key for inclusion in the message
            // Insert occurs in another transaction so do not pass SqlTransaction object == can cause deadlock!
            int maxSortCode = 0;
            // Statements on this second connection are not part of trans, so they stand even if
            // the caller rolls back.
            using (SqlConnection conn2 = _sqlClient.CreateAdditionalConnection())
            {
                using (SqlCommand createCmd = _sqlClient.CreateCommand())
                {
                    createCmd.Connection = conn2;
                    createCmd.CommandText = $"INSERT INTO {_sqlClient.QuoteIdentifier(_sqlClient.SdeSchemaName)}.{_sqlClient.QuoteIdentifier(_sqlClient.StLayersTable)} " +
                        $"([{_sqlClient.LayerInfoHeaderName}]) VALUES (@lutName); " +
                        "SELECT SCOPE_IDENTITY() AS [Current Identity]";
                    createCmd.Parameters.AddWithValue("@lutName", lutName);
                    // SCOPE_IDENTITY returns the identity generated by the insert above in this
                    // session and scope. It is null when none was generated, and then DBNull is
                    // sent.
                    object curident = createCmd.ExecuteScalar();
                    using (SqlCommand createCmd2 = _sqlClient.CreateCommand())
                    {
                        createCmd2.Connection = conn2;
                        // The identity read above links this domain row to the layer row just
                        // inserted.
                        createCmd2.CommandText = $"INSERT INTO {_sqlClient.QuoteIdentifier(_sqlClient.SdeSchemaName)}.[{_sqlClient.StDomainsTable}] ([Name], [{_sqlClient.DomainDescriptionHeaderName}], [{_sqlClient.DomainMergePolicyHeaderName}], " +
                            $"[{_sqlClient.DomainSplitPolicyHeaderName}], [{_sqlClient.DomainTypeHeaderName}], [{_sqlClient.FieldTypeHeaderName}], [{_sqlClient.DomainVersionHeaderName}], [{_sqlClient.DomainIdHeaderName}]) " +
                            $"VALUES (@domainName, '', 0, 0, 0, 0, 0, @domainId)";
                        // The domain name is stored in the form that QuotedIdentifier returns, not
                        // as GetName returns it.
                        createCmd2.Parameters.AddWithValue("@domainName", QuotedIdentifier(codedDomain.GetName()));
                        createCmd2.Parameters.AddWithValue("@domainId", curident ?? DBNull.Value);
                        createCmd2.ExecuteNonQuery();
                    }
                    // createCmd is reused for the sort-order query. ISNULL turns an empty table's
                    // NULL into 0. If existing sort orders are 0..2, the query gives 3.
                    createCmd.CommandText = $"SELECT ISNULL(MAX(CONVERT(INTEGER, [{_sqlClient.SortOrderHeaderName}])) + 1, 0) FROM {_sqlClient.QuoteIdentifier(_sqlClient.DboSchemaName)}.{_sqlClient.QuoteIdentifier(lutName)}";
                    // The expression is INTEGER, so the boxed result is an Int32 and the cast
                    // unboxes it directly.
                    maxSortCode = (int)createCmd.ExecuteScalar();
                }
            }
            int sortIndex = 0;
            // Sort orders continue from maxSortCode in the order GetCodedValuePairs yields the
            // pairs.
            foreach (var entry in codedDomain.GetCodedValuePairs())
            {
                pCodedDomainValue.Value = entry.Key;
                pCodedDomainName.Value = entry.Value;
                // With maxSortCode 3 and three pairs, the pairs get 3, 4 and 5.
                pCodedDomainSortOrder.Value = maxSortCode + sortIndex++;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
