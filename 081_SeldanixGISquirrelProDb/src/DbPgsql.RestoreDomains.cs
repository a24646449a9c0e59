/*
 * Rebuilds ArcGIS geodatabase attribute domains for a PostgreSQL table from stored domain
 * metadata, and also creates views, lists the relations a view depends on, and reads a view's SQL.
 * RestoreDomains reads the domain rows for the table's data source and the table's column schema
 * first. Then, on the ArcGIS Pro worker thread, it pairs each row with a real column and either
 * reuses a matching geodatabase domain or queues a new one on a SchemaBuilder, which is built once
 * at the end. Coded-value domains take their entries from a lookup table through
 * BuildCodedValueList. Each method opens the connection if needed and closes it afterwards only if
 * it was closed on entry, so a caller's open connection stays open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using NetTopologySuite.Geometries;
using Npgsql;
using Npgsql.Schema;
using Npgsql.TypeMapping;
using NpgsqlTypes;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;
using RangeDomain = ArcGIS.Core.Data.RangeDomain;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql
        : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction,
            NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Returns a map from the table's actual column name to its domain description. The map is
        /// empty when any argument or the connection is null, when the domains table is missing,
        /// when any step throws, or when the final schema build fails.
        /// </summary>
        public override async Task<Dictionary<string, DomainDescription>> RestoreDomains(GISquirrelTableInfo tableInfo,
            Geodatabase gdb)
        {
            // Keys ignore case. Adding a key that already exists throws, and the catch below then
            // empties the whole result.
            Dictionary<string, DomainDescription> domains =
                new Dictionary<string, DomainDescription>(StringComparer.OrdinalIgnoreCase);

            if (Connection != null && tableInfo != null && gdb != null)
            {
                // The state on entry decides whether the finally block closes the connection, so a
                // connection the caller already had open is left open.
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // Without the domains metadata table there is nothing to restore, and the
                    // empty dictionary is returned.
                    if (ObjectExists(ObjectTypes.Table, DomainsTableSchema, _domainsTableName))
                    {
                        DomainsTable domainsTable = new DomainsTable();
                        ReadOnlyCollection<NpgsqlDbColumn> columns = null;

                        // Both parameters limit the join to the metadata rows whose feature-class
                        // record names this table's schema and data source.
                        NpgsqlParameter parameterDataSourceSchema = CreateParameter("DataSourceSchema",
                            NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
                        NpgsqlParameter parameterDataSource = CreateParameter("DataSource", NpgsqlDbType.Varchar,
                            tableInfo.DataSource);

                        // Joins the feature-class metadata (m) to the domain rows (d) on
                        // feature-class name. Rows are ordered by domain type, then lookup-table
                        // name.
                        using (NpgsqlCommand cmd = CreateCommand(out bool _, false,
                                   $"SELECT d.{QuoteIdentifier(_domainFeatureClassNameColumn)},d.{QuoteIdentifier(_domainColumnNameColumn)},d.{QuoteIdentifier(_domainTypeColumn)},d.{QuoteIdentifier(_rangeDomainMinValueColumn)},d.{QuoteIdentifier(_rangeDomainMaxValueColumn)},d.{QuoteIdentifier(_lutSchemaColumn)},d.{QuoteIdentifier(_lutNameColumn)},d.{QuoteIdentifier(_domainSplitPolicyColumn)},d.{QuoteIdentifier(_domainMergePolicyColumn)} " +
                                   $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                                   $"JOIN {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} d " +
                                   $"ON m.{QuoteIdentifier(_featureClassNameColumn)} = d.{QuoteIdentifier(_domainFeatureClassNameColumn)} " +
                                   $"WHERE m.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = {parameterDataSourceSchema.ParameterName} " +
                                   $"AND m.{QuoteIdentifier(_featureClassDataSourceColumn)} = {parameterDataSource.ParameterName} " +
                                   $"ORDER BY {QuoteIdentifier(_domainTypeColumn)},{QuoteIdentifier(_lutNameColumn)}"))
                        {
                            cmd.Parameters.Add(parameterDataSourceSchema);
                            cmd.Parameters.Add(parameterDataSource);

                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // A null range bound becomes 0, so a row with min 5 and no max
                                    // yields the range 5 to 0. Type and policy text is converted
                                    // to Esri enum values by name.
                                    domainsTable.Add(new DomainsTableRow
                                    {
                                        FeatureClassName = dr.SafeGetString(_domainFeatureClassNameColumn),
                                        ColName = dr.SafeGetString(_domainColumnNameColumn),
                                        DomainType = EsriEnumNameToValue<esriDomainType>(
                                            dr.SafeGetString(_domainTypeColumn)),
                                        RangeDomainMin = dr.SafeGetFloat(_rangeDomainMinValueColumn) ?? 0,
                                        RangeDomainMax = dr.SafeGetFloat(_rangeDomainMaxValueColumn) ?? 0,
                                        LutSchema = dr.SafeGetString(_lutSchemaColumn),
                                        LutName = dr.SafeGetString(_lutNameColumn),
                                        SplitPolicy =
                                            EsriEnumNameToValue<esriSplitPolicyType>(
                                                dr.SafeGetString(_domainSplitPolicyColumn)),
                                        MergePolicy =
                                            EsriEnumNameToValue<esriMergePolicyType>(
                                                dr.SafeGetString(_domainMergePolicyColumn))
                                    });
                                }
                            }

                            //grab the column info too
                            cmd.Parameters.Clear();
                            // LIMIT 0 returns no rows, but the reader still exposes the table's
                            // column schema. That schema supplies each column's real name and CLR
                            // type. The earlier parameters are cleared because this statement uses
                            // none.
                            cmd.CommandText = "SELECT * FROM " +
                                              QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource,
                                                  true) +
                                              " LIMIT 0";

                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                // The schema is captured here because the geodatabase work below
                                // runs after the command and reader are disposed.
                                columns = dr.GetColumnSchema();
                                dr.Close();
                            }
                        }

                        // Geodatabase and SchemaBuilder calls run inside QueuedTask.Run, on ArcGIS
                        // Pro's queued worker thread; awaiting it brings any exception back to the
                        // catch below.
                        await QueuedTask.Run(() =>
                        {
                            // Indexes existing geodatabase domains by name, ignoring case. Two
                            // domains whose names differ only in case would make ToDictionary
                            // throw, and that empties the result.
                            Dictionary<string, ArcGIS.Core.Data.Domain> gdbDomains = gdb.GetDomains()
                                .ToDictionary(d => d.GetName(), d => d, StringComparer.OrdinalIgnoreCase);

                            //so we don't recreate domains.
                            Dictionary<string, DomainDescription> createdDomains = new Dictionary<string, DomainDescription>();

                            // The builder only collects create operations; nothing reaches the
                            // geodatabase until sb.Build() after the loop.
                            SchemaBuilder sb = new SchemaBuilder(gdb);

                            // Pairs each domain row with the table column of the same name,
                            // ignoring case, so ColName "Status" matches column "status" and
                            // item.name is "status". Rows with no matching column are dropped.
                            // Columns whose CLR type has no Esri field type are also dropped.
                            // ToList fixes the set before the loop body runs.
                            foreach (var item in (from dtr in domainsTable
                                    join c in columns on dtr.ColName.ToLowerInvariant() equals c.ColumnName.ToLowerInvariant()
                                    select new { dtr, c }
                                    into a
                                    let ft = a.c.DataType?.ClrTypeToEsriFieldType()
                                    where ft != null
                                    select new { dtr = a.dtr, name = a.c.ColumnName, fieldType = ft.Value })
                                .ToList())
                            {
                                // Only range and coded-value types are handled; a row of any other
                                // type adds nothing.
                                switch (item.dtr.DomainType)
                                {
                                    // A range domain is named after the metadata column name, not
                                    // after a lookup table.
                                    case esriDomainType.esriDTRange:
                                    {
                                        //first see if the range domain already exists with the same name and field type.
                                        if (gdbDomains.TryGetValue(item.dtr.ColName, out ArcGIS.Core.Data.Domain d))
                                        {
                                            // An existing domain is reused only when it is a range
                                            // domain with the same field type as the column. A
                                            // different kind or field type falls through to
                                            // creating a new description.
                                            if (d is ArcGIS.Core.Data.RangeDomain existing &&
                                                d.GetFieldType() == item.fieldType)
                                            {
                                                //we'll snag this and continue;
                                                RangeDomainDescription rdd = new RangeDomainDescription(existing);

                                                // The result is keyed by the table's real column
                                                // name (item.name), which can differ in case from
                                                // ColName.
                                                domains.Add(item.name, rdd);

                                                // Recording the reused domain under ColName lets
                                                // later rows with the same ColName take it from
                                                // createdDomains.
                                                createdDomains.Add(item.dtr.ColName, rdd);

                                                // continue moves to the next item in the foreach,
                                                // skipping the rest of this case.
                                                continue;
                                            }
                                        }

                                        //it doesn't exist. See if we already might have created one previously with this j_col name                              

                                        
                                        if (createdDomains.TryGetValue(item.dtr.ColName, out DomainDescription domDesc))
                                        {
                                            domains.Add(item.dtr.ColName, domDesc);
                                            break;                                            
                                        }

                                        //no - create a new domain. Use the J_col name - maybe we can re-use it in the future if
                                        //we create muliple

                                        RangeDomainDescription rangeDomain = new RangeDomainDescription(
                                            item.dtr.ColName,
                                            item.fieldType, item.dtr.RangeDomainMin, item.dtr.RangeDomainMax);

                                        
                                        // sb.Create queues the domain, and its return value
                                        // replaces the local description so later reuse refers to
                                        // the queued domain.
                                        rangeDomain = new RangeDomainDescription(sb.Create(rangeDomain));

                                        domains.Add(item.name, rangeDomain);
                                        createdDomains.Add(item.dtr.ColName, rangeDomain);
                                        break;
                                    }
                                    // Coded-value domains are named after their lookup table, so
                                    // several columns that share one lookup table share one
                                    // domain.
                                    case esriDomainType.esriDTCodedValue:
                                    {
                                        // The first part that ParseTableName returns is discarded;
                                        // the schema and name are unquoted so they match domain
                                        // names and can be re-qualified.
                                        ParseTableName(item.dtr.LutName, out _, out string lutSchema, out string clutName);

                                        //see if the LUT schema exists as a coded domain already with the same name and type
                                        lutSchema = UnquoteIdentifier(lutSchema);

                                        //if the schema isn't set, use the data source schema as the likely source.

                                        if (string.IsNullOrEmpty(lutSchema))
                                        {
                                            // An unqualified lookup-table name is looked up in the
                                            // same schema as the data source table.
                                            lutSchema = tableInfo.DataSourceSchema;
                                        }

                                        //Look to see if a corresponding J_Col LutName CVD was already created in the DB.                                     

                                        clutName = UnquoteIdentifier(clutName);

                                        // The unquoted lookup-table name is the domain name,
                                        // matched case-insensitively against existing geodatabase
                                        // domains.
                                        if (gdbDomains.TryGetValue(clutName, out ArcGIS.Core.Data.Domain d))
                                        {
                                            // As with ranges, reuse needs both the coded-value
                                            // kind and the same field type as the column.
                                            if (d is ArcGIS.Core.Data.CodedValueDomain cvd &&
                                                d.GetFieldType() == item.fieldType)
                                            {
                                                CodedValueDomainDescription cvdd =
                                                    new CodedValueDomainDescription(cvd);
                                                domains.Add(item.name, cvdd);
                                                createdDomains.Add(clutName, cvdd);
                                                continue;
                                            }
                                        }

                                        //see if a corresponding LutName CVD was already created - if so, use it.

                                        if (createdDomains.TryGetValue(clutName, out DomainDescription dom))
                                        {
                                            // A domain already created for this lookup table
                                            // earlier in the loop is reused, not created twice.
                                            domains.Add(item.name, dom);
                                            continue;
                                        }
                                        
                                        //Still not found - it does not exist. We'll read the LUT and create a new CVD and store it under
                                        //the LutName value.

                                        ReadLut(lutSchema, clutName);

                                        // New coded-value domains always use the String field
                                        // type, matching the string keys that BuildCodedValueList
                                        // produces. Split and merge policies are taken from the
                                        // metadata row.
                                        CodedValueDomainDescription cvdd1 =
                                            new CodedValueDomainDescription(
                                                clutName,
                                                FieldType.String,
                                                BuildCodedValueList(lutSchema, clutName)) {
                                                SplitPolicy = GeodatabaseUtilityClass.ToSplitPolicy(item.dtr.SplitPolicy),
                                                MergePolicy = GeodatabaseUtilityClass.ToMergePolicy(item.dtr.MergePolicy)
                                            };

                                        // The description is rebuilt from the created domain, as
                                        // in the range case.
                                        cvdd1 = new CodedValueDomainDescription(sb.Create(cvdd1));

                                        domains.Add(item.name, cvdd1);
                                        createdDomains.Add(clutName, cvdd1);
                                        break;
                                    }
                                }
                            }

                            //apply the domains to the SchemaBuilder once.
                            if (domains.Any() && !sb.Build())
                            {
                                // A failed build empties the result, so the caller never receives
                                // domains that were not written.
                                domains.Clear();
                            }
                        });
                    }
                }
                catch (Exception)
                {
                    // Any failure yields an empty map rather than a partial one.
                    domains.Clear();
                }
                finally
                {
                    // Errors while closing are suppressed so they cannot replace the result being
                    // returned.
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
                                //suppress
                            }
                        }
                    }
                }
            }

            return domains;
        }

        /// <summary>
        /// Reads value and name pairs from the lookup table and returns them in a SortedList keyed
        /// by value. Because SortedList orders entries by key, the SQL sort order is not kept. A
        /// missing domains table returns an empty list. A failed query, including one caused by a
        /// repeated value, returns null.
        /// </summary>
        private SortedList<object, string> BuildCodedValueList(string lutSchema, string lutName)
        {
            SortedList<object, string> sortedList = new SortedList<object, string>();

            // This checks the domains metadata table, not the lookup table itself.
            if (!ObjectExists(ObjectTypes.Table, DomainsTableSchema, _domainsTableName))
            {
                return sortedList;
            }

            try
            {
                using (NpgsqlCommand cmd = CreateCommand(out bool _, false,
                           $"SELECT {QuoteIdentifier(_codedDomainValueColumn)},{QuoteIdentifier(_codedDomainNameColumn)} " +
                           $"FROM {QualifyTableName(lutSchema, lutName, true)} " +
                           $"ORDER BY {QuoteIdentifier(_codedDomainSortOrderColumn)}"))
                {
                    using (NpgsqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Ordinals follow the SELECT list: 0 is the code value and 1 is its
                            // display name.
                            string value = dr.SafeGetString(0);
                            string name = dr.SafeGetString(1);

                            // A row with a null value or a null name is skipped instead of
                            // producing an empty entry.
                            if (value != null && name != null)
                            {
                                sortedList.Add(value, name);
                            }
                        }

                        dr.Close();
                        return sortedList;
                    }
                }
            }
            catch (Exception)
            {
                // null, not an empty list, tells the caller that the read failed.
                sortedList = null;
            }

            return sortedList;
        }       
        
        /// <summary>
        /// Returns string.Empty on success, otherwise a message. The SQL is analysed first, and the
        /// CREATE statement is generated from that analysis, not taken from the caller's text.
        /// </summary>
        public override string CreateView(string sql, string viewSchema, string viewName)
        {
            if (Connection == null)
            {
                return Properties.Resources.ErrorNoDatabaseConnection;
            }

            if (string.IsNullOrEmpty(sql))
            {
                return Properties.Resources.ErrorViewNoSql;
            }

            if (string.IsNullOrEmpty(viewName))
            {
                return Properties.Resources.ErrorViewNoName;
            }

            SqlVisitorCreateAlterView vis;
            StringBuilder messages;
            StringBuilder errorMessages;

            // Only SQL that the analysis accepts is executed; rejected SQL goes to the message
            // handling further down.
            if (TryAnalyzeViewDefinitionInternal(sql, out vis, out messages, out errorMessages))
            {
                ConnectionState existingConnectionState = Connection.State;
                
                try
                {                    
                    OpenConnectionInternal();                    

                    // The view name is qualified and quoted before the generated CREATE statement
                    // is built around it.
                    using (NpgsqlCommand cmd = CreateCommand(out bool _, false,
                               vis.BuildCreateStatement(QualifyTableName(viewSchema, viewName, true), false)))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    return string.Empty;
                }
                catch (Exception ex)
                {                    
                    // Inside an active transaction, a failure is rethrown with only the message so
                    // the transaction owner must handle it; outside one, the message is returned.
                    return _dbTransaction != null ? throw new Exception(ex.Message) : ex.Message;
                }
                finally
                {
                    // Only a connection opened by this call is closed here, and it is closed
                    // through CloseConnection instead of Connection.Close.
                    if (existingConnectionState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            CloseConnection();
                        }
                    }
                }
            }


            // When analysis fails, informational and error messages are joined with no separator,
            // so "A" and "B" return "AB". Either one alone is returned as is, and with neither the
            // generic invalid-SQL text is returned.
            if (messages?.Length > 0)
            {
                if (errorMessages?.Length > 0)
                {
                    return messages.Append(errorMessages).ToString();
                }

                return messages.ToString();
            }

            if (errorMessages?.Length > 0)
            {
                return errorMessages.ToString();
            }

            return Properties.Resources.ErrorMessageSqlInvalid;
        }


        /// <summary>
        /// Lists the (schema, table) pairs for relations that a view or materialized view depends
        /// on. Both schema and name are required, and any failure returns an empty list.
        /// </summary>
        public override List<KeyValuePair<string, string>> GetViewTables(string viewSchema, string viewName)
        {
            List<KeyValuePair<string, string>> tables = new List<KeyValuePair<string, string>>();

            if (Connection != null && !string.IsNullOrEmpty(viewName) && !string.IsNullOrEmpty(viewSchema))
            {
                ConnectionState existingConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    using (NpgsqlCommand cmd = CreateCommand(out bool _,false))
                    {
                        NpgsqlParameter parameterViewSchema =
                            CreateParameter("viewSchema", NpgsqlDbType.Varchar, viewSchema);
                        NpgsqlParameter parameterViewName =
                            CreateParameter("viewName", NpgsqlDbType.Varchar, viewName);

                        cmd.Parameters.Add(parameterViewSchema);
                        cmd.Parameters.Add(parameterViewName);


                        // The query follows a view's rewrite rule through pg_depend to each
                        // relation the rule references. The condition dv.refobjid <> dt.refobjid
                        // excludes the view itself. DISTINCT folds the many per-column
                        // dependencies into one row per relation. Tables, views, materialized
                        // views and foreign tables are included, and only when the current user
                        // has USAGE on their owner.
                        cmd.CommandText =
                            "WITH vtu AS (SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog,nv.nspname::information_schema.sql_identifier AS view_schema,v.relname::information_schema.sql_identifier AS view_name,current_database()::information_schema.sql_identifier AS table_catalog,nt.nspname::information_schema.sql_identifier AS table_schema,t.relname::information_schema.sql_identifier AS table_name FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt WHERE nv.oid = v.relnamespace AND v.relkind IN ('v'::\"char\",'m'::\"char\") AND v.oid = dv.refobjid AND dv.refclassid = 'pg_class'::regclass::oid AND dv.classid = 'pg_rewrite'::regclass::oid AND dv.deptype = 'i'::\"char\" AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = 'pg_rewrite'::regclass::oid AND dt.refclassid = 'pg_class'::regclass::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND (t.relkind = ANY (ARRAY['r'::\"char\",'v'::\"char\",'m'::\"char\",'f'::\"char\"])) AND pg_has_role(t.relowner, 'USAGE'::text)) SELECT vtu.table_catalog,vtu.table_schema,vtu.table_name FROM vtu WHERE view_schema = " +
                            parameterViewSchema.ParameterName + " AND view_name = " + parameterViewName.ParameterName;

                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Each pair is the schema (column 1) and the table name (column 2).
                                if (!dr.IsDBNull(1) && !dr.IsDBNull(2))
                                {
                                    // Column 0, the catalog, is not returned; only the schema and
                                    // table name are.
                                    tables.Add(new KeyValuePair<string, string>(dr.GetString(1), dr.GetString(2)));
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // A failure discards any pairs already read, so no partial list is returned.
                    tables?.Clear();
                }
                finally
                {
                    if (existingConnectionState == ConnectionState.Closed)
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

            return tables;
        }

        /// <summary>
        /// Returns the view's SQL from pg_get_viewdef in pretty-printed form, or an empty string
        /// when there is no connection or view name, the result is null, or the query fails. An
        /// unknown view name makes the regclass cast fail, which also gives an empty string.
        /// </summary>
        private string GetViewDefinitionRaw(string viewSchema, string viewName)
        {
            if (Connection != null && !string.IsNullOrEmpty(viewName))
            {
                ConnectionState existingConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    if (string.IsNullOrEmpty(viewSchema))
                    {
                        // An empty schema falls back to the user's default schema before the name
                        // is qualified.
                        viewSchema = _userDefaultSchema;
                    }

                    using (NpgsqlCommand cmd = CreateCommand(out bool _,false))
                    {
                        NpgsqlParameter parameterViewName = CreateParameter("qualTable", NpgsqlDbType.Varchar,
                            QualifyTableName(viewSchema, viewName, true));

                        cmd.Parameters.Add(parameterViewName);

                        // The qualified name is passed as a parameter and cast to regclass, so
                        // PostgreSQL resolves it to the view's object id.
                        cmd.CommandText =
                            "SELECT pg_get_viewdef((" + parameterViewName.ParameterName +
                            @"::regclass)::oid,true)";
                        object o = cmd.ExecuteScalar();

                        // DBNull and null both become an empty string, which is also what every
                        // failure path returns.
                        return o is not DBNull && o != null ? o.ToString() : string.Empty;
                    }
                }
                catch (Exception)
                {
                    //Suppress
                }
                finally
                {
                    if (existingConnectionState == ConnectionState.Closed)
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

            return string.Empty;
        }
    }
}
