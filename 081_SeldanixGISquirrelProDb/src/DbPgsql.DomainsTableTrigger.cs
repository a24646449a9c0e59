/*
 * Finds the integer key columns behind a PostgreSQL view, looks up spatial base tables, keeps a
 * domains table and its delete trigger up to date, and registers coded-value domains in lookup
 * tables. Key-column discovery runs a catalog query for the view. Each result column that has no
 * single-column primary or unique index sends its table back through the same query, as a UNION,
 * until no new statement is produced. UpdateDomainsTableSchema adds and backfills the
 * lookup-schema column and then rebuilds the trigger, or else has FixDomainsTableTrigger recreate
 * the trigger only if it is missing. These methods share Connection and _dbTransaction, accept an
 * optional caller command, and close the connection only when it was closed on entry.
 */
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
  public partial class DbPgsql : DatabaseClass<Npgsql.NpgsqlConnection, Npgsql.NpgsqlConnectionStringBuilder, Npgsql.NpgsqlTransaction, Npgsql.NpgsqlCommand, Npgsql.NpgsqlParameter,
    Npgsql.NpgsqlDataReader, Npgsql.NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlTypes.NpgsqlDbType>
  {
    /// <summary>
    /// Returns a map from each base table reached through the view named by tableInfo's
    /// DataSourceSchema and DataSource to its integer key columns, each tagged 1 for primary key or
    /// 2 for unique. Errors are swallowed, and whatever was gathered before the failure is
    /// returned.
    /// </summary>
    private Dictionary<GISquirrelTableInfo, Dictionary<string, int>> GetViewKeyColumns(GISquirrelTableInfo tableInfo, NpgsqlCommand cmd)
    {
      // The helper's usedTables set is built with the same comparer, so a table counts as the same
      // key in both collections.
      var rtnValue = new Dictionary<GISquirrelTableInfo, Dictionary<string, int>>(new TableInfoTableEqualityComparer(StringComparison.OrdinalIgnoreCase));
      // The vcu CTE follows pg_depend through pg_rewrite rules to list every column that a view or
      // materialized view reads from a table, view, materialized view or foreign table. The outer
      // query keeps int4/int8 columns and LEFT JOINs single-column indexes on them: 1 is primary,
      // 2 is unique, and 3 means a non-unique index or none. The {0} and {1} placeholders take the
      // view schema and name as SQL literals.
      var sql = "WITH vcu AS (SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog,nv.nspname::information_schema.sql_identifier AS view_schema,v.relname::information_schema.sql_identifier AS view_name,current_database()::information_schema.sql_identifier AS table_catalog,nt.nspname::information_schema.sql_identifier AS table_schema,t.relname::information_schema.sql_identifier AS table_name,a.attname::information_schema.sql_identifier AS column_name FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt,pg_attribute a WHERE nv.oid = v.relnamespace AND v.relkind IN('v'::\"char\",'m'::\"char\") AND v.oid = dv.refobjid AND dv.refclassid = 'pg_class'::regclass::oid AND dv.classid = 'pg_rewrite'::regclass::oid AND dv.deptype = 'i'::\"char\" AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = 'pg_rewrite'::regclass::oid AND dt.refclassid = 'pg_class'::regclass::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND(t.relkind = ANY(ARRAY['r'::\"char\",'v'::\"char\",'m'::\"char\",'f'::\"char\"])) AND t.oid = a.attrelid AND dt.refobjsubid = a.attnum AND pg_has_role(t.relowner, 'USAGE'::text)) SELECT CASE WHEN ix.indisprimary THEN 1 WHEN ix.indisunique THEN 2 ELSE 3 END AS index_type,vcu.table_catalog,vcu.table_schema,vcu.table_name,vcu.column_name FROM vcu JOIN pg_namespace n ON vcu.table_schema = n.nspname JOIN pg_class c ON n.oid = c.relnamespace AND vcu.table_name = c.relname JOIN pg_attribute a ON c.oid = a.attrelid AND vcu.column_name = a.attname JOIN pg_type t ON a.atttypid = t.oid LEFT JOIN pg_index ix ON c.oid = ix.indrelid AND ix.indnatts = 1 AND a.attnum = ANY(ix.indkey) WHERE t.typname IN ('int4','int8','serial','bigserial') AND vcu.view_schema = '{0}' AND vcu.view_name = '{1}'";

      // Connection is tested here, but all the work below goes through cmd.Connection.
      if (tableInfo != null && cmd != null && Connection != null) {
        var initialConnectionState = cmd.Connection.State;
        try
        {
          // The flag test treats any state that includes Open as already open, so the connection
          // is neither opened nor later closed.
          if ((initialConnectionState & ConnectionState.Open) != ConnectionState.Open)
          {
            cmd.Connection.Open();
          }
          if (cmd.Connection.State == ConnectionState.Open)
          {
            // Quotes are doubled because the names are formatted into string literals. The extra
            // ORDER BY lists primary-key rows before unique rows for each table, so the first
            // column recorded is the primary key.
            cmd.CommandText = string.Format(sql, tableInfo.DataSourceSchema?.Replace("'", "''"), tableInfo.DataSource?.Replace("'", "''")) + " ORDER BY vcu.table_schema,vcu.table_name,CASE WHEN ix.indisprimary THEN 0 WHEN ix.indisunique THEN 1 ELSE 2 END";
            // The statement carries its values as literals, so leftover parameters from the caller
            // are removed.
            cmd.Parameters.Clear();

            // Each helper call runs the current CommandText and replaces it with the next level's
            // UNION or with an empty string. For example, with view v1 on view v2 on table t, the
            // first pass gets index_type 3 for v2's columns and queues v2. The next pass then
            // finds t's primary key.
            while (!string.IsNullOrEmpty(cmd.CommandText)) {
              GetViewKeyColumnsBuildMetadataStatement(sql, cmd, rtnValue);
              if (!string.IsNullOrEmpty(cmd.CommandText))
                GetViewKeyColumnsBuildMetadataStatement(sql, cmd, rtnValue);
            }
          }
        }
        catch { }
        finally
        {
          // The connection is closed only if this method opened it, so a connection the caller
          // left open stays open.
          if ((initialConnectionState & ConnectionState.Open) != ConnectionState.Open && cmd.Connection.State == ConnectionState.Open)
          {
            try
            {
              cmd.Connection.Close();
            }
            catch { }
          }
        }
      }

      return rtnValue;
    }

    /// <summary>
    /// Runs the command and sorts its rows: those with index_type 1 or 2 go into keyCols. Any other
    /// row's table is treated as a possible view and queued once for the next pass. cmd.CommandText
    /// is then set to the next statement, or emptied when nothing was queued.
    /// </summary>
    private void GetViewKeyColumnsBuildMetadataStatement(string tableInfoSql, NpgsqlCommand cmd, Dictionary<GISquirrelTableInfo, Dictionary<string, int>> keyCols) {
      if (cmd != null && cmd.Connection != null && cmd.Connection.State == ConnectionState.Open && !string.IsNullOrEmpty(tableInfoSql) && keyCols != null)
      {
        GISquirrelTableInfo tableInfo;
        int indexType;
        var sb = new StringBuilder();
        var usedTables = new HashSet<GISquirrelTableInfo>(new TableInfoTableEqualityComparer(StringComparison.OrdinalIgnoreCase));

        using (var dr = cmd.ExecuteReader(CommandBehavior.Default))
        {
          while (dr.Read())
          {
            tableInfo = new GISquirrelTableInfo()
            {
              DataSourceCatalog = dr["table_catalog"].ToString(),
              DataSourceSchema = dr["table_schema"].ToString(),
              DataSource = dr["table_name"].ToString()
            };

            // The condition reads index_type into indexType and tests it in one step. A row with 3
            // falls through to the queueing branch.
            if (!dr.IsDBNull(0) && (indexType = dr.GetInt32(0)) < 3) {
              if (keyCols.ContainsKey(tableInfo)) {
                // A column can come back more than once, for example once per index on it. Only
                // the first entry is kept, and the row order makes that the lowest index_type.
                if (!keyCols[tableInfo].ContainsKey(dr["column_name"].ToString()))
                  keyCols[tableInfo].Add(dr["column_name"].ToString(), indexType);
              }
              else
                keyCols.Add(tableInfo, new Dictionary<string, int>() { { dr["column_name"].ToString(), indexType } });
            }
            else if (!usedTables.Contains(tableInfo))
            {
              usedTables.Add(tableInfo);
              // tableInfoSql is the template without ORDER BY, so each branch is a plain SELECT
              // wrapped in parentheses, as UNION requires.
              sb.AppendFormat(" UNION ({0})", string.Format(tableInfoSql, tableInfo.DataSourceSchema.Replace("'", "''"), tableInfo.DataSource.Replace("'", "''")));
            }
          }

          if (!dr.IsClosed)
            dr.Close();

          // Seven is the length of the leading " UNION ". For example, " UNION (A) UNION (B)"
          // becomes "WITH cte AS ((A) UNION (B)) SELECT * FROM cte ORDER BY …". UNION also removes
          // duplicate rows between the branches.
          if (sb.Length > 7)
          {
            sb.Remove(0, 7).Insert(0, "WITH cte AS (").Append(") SELECT * FROM cte ORDER BY table_schema,table_name,index_type");
            cmd.CommandText = sb.ToString();
          }
          else
            cmd.CommandText = string.Empty;
        }
      }
    }

    /// <summary>
    /// Works like the key-column helper, for geometry. A row whose first column is false is added
    /// to spatialTables with its column as GeometryColumn. Rows that are true or null queue their
    /// schema/table pair, once per pass, for another UNION round. Pairs are compared with the
    /// default case-sensitive string equality.
    /// </summary>
    private void GetViewSpatialTablesBuildMetadataStatement(string tableInfoSql, NpgsqlCommand cmd, List<GISquirrelTableInfo> spatialTables) {
      if (cmd != null && cmd.Connection?.State == ConnectionState.Open && !string.IsNullOrEmpty(tableInfoSql) && spatialTables != null) {
        KeyValuePair<string, string> schemaTable;
        var sb = new StringBuilder();
        var usedSchemaTables = new HashSet<KeyValuePair<string, string>>();

        using (var dr = cmd.ExecuteReader(CommandBehavior.Default))
        {
          while (dr.Read())
          {
            schemaTable = new KeyValuePair<string, string>(dr["table_schema"].ToString(), dr["table_name"].ToString());

            if (!dr.IsDBNull(0) && !dr.GetBoolean(0)) {
              spatialTables.Add(new GISquirrelTableInfo()
              {
                DataSourceCatalog = dr["table_catalog"].ToString(),
                DataSourceSchema = dr["table_schema"].ToString(),
                DataSource = dr["table_name"].ToString(),
                GeometryColumn = dr["column_name"].ToString()
              });
            }
            else if (!usedSchemaTables.Contains(schemaTable))
            {
              usedSchemaTables.Add(schemaTable);
              sb.AppendFormat(" UNION ({0})", string.Format(tableInfoSql, schemaTable.Key.Replace("'", "''"), schemaTable.Value.Replace("'", "''")));
            }
          }

          if (!dr.IsClosed)
            dr.Close();

          if (sb.Length > 7)
          {
            // Unlike the key-column variant, no ORDER BY is appended, so rows come back in no set
            // order.
            sb.Remove(0, 7).Insert(0, "WITH cte AS (").Append(") SELECT * FROM cte");
            cmd.CommandText = sb.ToString();
          }
          else
            cmd.CommandText = string.Empty;
        }
      }
    }

    /// <summary>
    /// Makes sure the domains table has the lookup-schema column. Returns true only when the column
    /// was added, backfilled and the trigger recreated. When checkDomainsTableExists is set and the
    /// table is missing, nothing is done and false is returned. Errors are swallowed when the
    /// method created its own command and rethrown when the caller supplied it.
    /// </summary>
    private bool UpdateDomainsTableSchema(bool checkDomainsTableExists, NpgsqlCommand cmd = null) {
      if (Connection != null) {
        bool isCmdOwner = cmd == null;

        if (isCmdOwner)
          cmd = Connection.CreateCommand();
        else
        {
          if (cmd.Connection == null)
            cmd.Connection = Connection;
          cmd.Parameters.Clear();
        }

        // The state is taken from Connection, while the finally block closes cmd.Connection.
        var initialConnectionState = Connection.State;

        // The shared transaction is attached only when cmd runs on the transaction's own
        // connection.
        if (_dbTransaction != null && cmd.Transaction != _dbTransaction && cmd.Connection == _dbTransaction.Connection)
          cmd.Transaction = _dbTransaction;

        try
        {
          OpenConnectionInternal();
          var pDomainsTableSchema = CreateParameter("nspname", NpgsqlDbType.Varchar, DomainsTableSchema);
          var pDomainLutTable = CreateParameter("relname", NpgsqlDbType.Varchar, _domainsTableName);
          cmd.Parameters.Add(pDomainsTableSchema);
          cmd.Parameters.Add(pDomainLutTable);

          // pg_class holds every relation in the schema, so a count of 1 means one relation with
          // that name exists there.
          cmd.CommandText = $"SELECT count(*) AS n FROM pg_class c JOIN pg_namespace n ON c.relnamespace = n.oid WHERE n.nspname = {pDomainsTableSchema.ParameterName} AND c.relname = {pDomainLutTable.ParameterName} ";

          // When checkDomainsTableExists is false, the existence query is skipped because of
          // short-circuit evaluation.
          if (!checkDomainsTableExists || Convert.ToInt64(cmd.ExecuteScalar()) == 1)
          {
            var pDomainLutSchema = CreateParameter("attname", NpgsqlDbType.Varchar, _lutSchemaColumn);
            cmd.Parameters.Add(pDomainLutSchema);

            cmd.CommandText = $"SELECT count(*) AS n FROM pg_attribute a JOIN pg_class c ON a.attrelid = c.oid JOIN pg_namespace n ON c.relnamespace = n.oid WHERE n.nspname = {pDomainsTableSchema.ParameterName} AND c.relname = {pDomainLutTable.ParameterName} AND a.attname = {pDomainLutSchema.ParameterName}";

            // A count other than 1 means the lookup-schema column is missing, so the migration
            // below runs.
            if (Convert.ToInt64(cmd.ExecuteScalar()) != 1)
            {
              var fqDomainTableName = QualifyTableName(DomainsTableSchema, _domainsTableName, true);
              DomainsTableTriggerName(out string triggerName, out _);

              cmd.Parameters.Clear();

              // The part of TextFieldType matched by _rxTextFieldTypeReplaceLength is removed and
              // a length of 128 is applied. IF EXISTS stops the statement from failing when the
              // table check above was skipped.
              cmd.CommandText = $"ALTER TABLE IF EXISTS {fqDomainTableName} " +
                $"ADD COLUMN {QuoteIdentifier(_lutSchemaColumn)} {QuoteIdentifier(_rxTextFieldTypeReplaceLength.Replace(TextFieldType, string.Empty))}({128})";
              cmd.ExecuteNonQuery();

              // Backfill: each domain row that has a lookup name takes the data-source schema of
              // the feature-class row with the same feature-class name. Rows with no match are
              // left null.
              cmd.CommandText = $"UPDATE {fqDomainTableName} d " +
                $"SET {QuoteIdentifier(_lutSchemaColumn)} = m.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} " +
                $"FROM  {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                $"WHERE d.{QuoteIdentifier(_domainFeatureClassNameColumn)} = m.{QuoteIdentifier(_featureClassNameColumn)} " +
                $"AND d.{QuoteIdentifier(_lutNameColumn)} IS NOT NULL";
              cmd.ExecuteNonQuery();

              // The trigger function reads the new column, so it is rebuilt here on the same
              // command, and so on the same connection and transaction.
              CreateDomainsTableTrigger(false, cmd);

              return true;
            }
            else
              FixDomainsTableTrigger(cmd);
          }
        }
        catch
        {
          if (!isCmdOwner)
            throw;
        }
        finally
        {
          // The connection is closed only when it was closed before the call.
          if (initialConnectionState == ConnectionState.Closed && cmd.Connection.State == ConnectionState.Open)
          {
            try
            {
              cmd.Connection.Close();
            }
            catch { }
          }

          if (isCmdOwner)
            cmd.Dispose();
        }
      }

      return false;
    }

    /// <summary>
    /// Drops the domains-table delete trigger and its function, then recreates the function and,
    /// unless functionOnly is set, the trigger. There is no catch, so errors reach the caller after
    /// cleanup.
    /// </summary>
    private void CreateDomainsTableTrigger(bool functionOnly = false, NpgsqlCommand cmd = null)
    {
      if (Connection != null)
      {
        var isCmdOwner = cmd is null;
        // This state decides whether CloseConnection is called in the finally block.
        var initialConnectionState = Connection.State;

        if (isCmdOwner)
          cmd = CreateCommand(out _, false);
        else
        {
          cmd.Parameters.Clear();
          if (_dbTransaction != null && cmd.Transaction != _dbTransaction)
            cmd.Transaction = _dbTransaction;
        }

        try
        {
          OpenConnectionInternal();

          DomainsTableTriggerName(out string sTriggerName, out string sTriggerFunctionName);

          // The trigger is dropped before its function because PostgreSQL will not drop a function
          // that a trigger still uses unless CASCADE is given.
          cmd.CommandText = "DROP TRIGGER IF EXISTS " + sTriggerName + " ON " + QualifyTableName(DomainsTableSchema, _domainsTableName, true);
          cmd.ExecuteNonQuery();

          cmd.CommandText = "DROP FUNCTION IF EXISTS " + sTriggerFunctionName + "()";
          cmd.ExecuteNonQuery();

          // For each deleted row, the function selects coded-value rows in the domains table whose
          // feature class matches OLD's. It keeps only those whose schema/name pair is used by no
          // row of another feature class (the LEFT JOIN with adr IS NULL) and that exist in
          // pg_class. It then drops each such table by its quote_ident-built name. In the
          // EXCEPTION block, an error is turned into a notice, so the delete itself still
          // completes. The block's subtransaction undoes any drops already made.
          cmd.CommandText = "CREATE OR REPLACE FUNCTION " + sTriggerFunctionName + "()\n" +
            "RETURNS trigger AS\n" +
            "$BODY$\n" +
            "DECLARE\n" +
            "\tr record;\n" +
            "BEGIN\n" +
            "\tFOR r IN\n" +
            $"\t\tSELECT DISTINCT quote_ident(adl.{QuoteIdentifier(_lutSchemaColumn)}) || '.' || quote_ident(adl.{QuoteIdentifier(_lutNameColumn)}) AS drop_lut\n" +
            "\t\tFROM " + QualifyTableName(DomainsTableSchema, _domainsTableName, true) + " adl\n" +
            "\t\t\tJOIN pg_namespace n ON adl." + QuoteIdentifier(_lutSchemaColumn) + " = n.nspname\n" +
            "\t\t\tJOIN pg_class c ON adl." + QuoteIdentifier(_lutNameColumn) + " = c.relname AND n.oid = c.relnamespace\n" +
            "\t\t\tLEFT JOIN " + QualifyTableName(DomainsTableSchema, _domainsTableName, true) + " adr\n" +
            $"\t\t\t\tON adl.{QuoteIdentifier(_lutSchemaColumn)} = adr.{QuoteIdentifier(_lutSchemaColumn)}\n" +
            $"\t\t\t\t\tAND adl.{QuoteIdentifier(_lutNameColumn)} = adr.{QuoteIdentifier(_lutNameColumn)}\n" +
            $"\t\t\t\t\tAND adl.{QuoteIdentifier(_domainFeatureClassNameColumn)} != adr.{QuoteIdentifier(_domainFeatureClassNameColumn)}\n" +
            $"\t\tWHERE adl.{QuoteIdentifier(_domainTypeColumn)} = '{EsriEnumValueToName(esriDomainType.esriDTCodedValue)}'::text\n" +
            "\t\t\tAND adr." + QuoteIdentifier(_domainFeatureClassNameColumn) + " IS NULL\n" +
            $"\t\t\tAND adl.{QuoteIdentifier(_domainFeatureClassNameColumn)} = OLD.{QuoteIdentifier(_domainFeatureClassNameColumn)}\n" +
            "\tLOOP\n" +
            "\t\tEXECUTE 'DROP TABLE ' || r.drop_lut;\n" +
            "\tEND LOOP;\n" +
            "\tRETURN OLD;\n" +
            "EXCEPTION WHEN others THEN\n" +
            "\tRAISE NOTICE '% %', SQLERRM, SQLSTATE;\n" +
            "\tRETURN OLD;\n" +
            "END;\n" +
            "$BODY$\n" +
            "LANGUAGE plpgsql VOLATILE\n" +
            "COST 100;\n";
          cmd.ExecuteNonQuery();

          // With functionOnly set, the trigger dropped above is not recreated, so only the
          // function remains.
          if (!functionOnly)
          {
            // The trigger is row-level and AFTER DELETE, which is the same combination
            // FixDomainsTableTrigger counts.
            cmd.CommandText = $"CREATE TRIGGER {sTriggerName} " +
              "AFTER DELETE " +
              $"ON {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} " +
              $"FOR EACH ROW EXECUTE PROCEDURE {sTriggerFunctionName}()";
            cmd.ExecuteNonQuery();
          }
        }
        finally
        {
          if (isCmdOwner)
            cmd.Dispose();

          if (initialConnectionState == ConnectionState.Closed)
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

    /// <summary>
    /// Recreates the function and trigger when the domains table has no row-level AFTER DELETE
    /// trigger. Any trigger with those bits counts, whatever function it calls.
    /// </summary>
    private void FixDomainsTableTrigger(NpgsqlCommand cmd = null) {
      if (Connection != null) {
        var isCmdOwner = cmd is null;
        ConnectionState initialConnectionState;

        if (isCmdOwner) {
          cmd = CreateCommand(out _, false);
        }
        else
        {
          if (cmd.Connection == null)
            cmd.Connection = Connection;
          cmd.Parameters.Clear();
        }

        initialConnectionState = cmd.Connection.State;

        if (_dbTransaction != null && cmd.Transaction != _dbTransaction && _dbTransaction.Connection == cmd.Connection)
          cmd.Transaction = _dbTransaction;

        try
        {
          OpenConnectionInternal();

          // The value is the quoted, schema-qualified table name, which the ::regclass cast
          // resolves. If the table does not exist, the cast raises an error, which is rethrown
          // only for a caller-supplied command.
          var pDomainLut = CreateParameter(_domainsTableName, NpgsqlDbType.Varchar, QualifyTableName(DomainsTableSchema, _domainsTableName, true));
          cmd.Parameters.Add(pDomainLut);

          // This counts non-internal triggers on the domains table whose tgtype bits mark them as
          // row-level, AFTER, and DELETE. When there are none, the function and the trigger are
          // recreated.
          cmd.CommandText = "SELECT count(*) AS N FROM pg_trigger t JOIN pg_proc p on t.tgfoid = p.oid " +
            "WHERE NOT tgisinternal AND (tgtype::int::bit(7) & b'0000001')::int != 0 AND (tgtype::int::bit(7) & b'0000010')::int = 0 AND (tgtype::int::bit(7) & b'0001000')::int != 0 " +
            $"AND t.tgrelid = {pDomainLut.ParameterName}::regclass";

          // A count of 0 triggers recreation. Existing matching triggers are left untouched.
          if (Convert.ToInt64(cmd.ExecuteScalar()) <= 0)
            CreateDomainsTableTrigger(false, cmd);
        }
        catch
        {
          if (!isCmdOwner)
            throw;
        }
        finally
        {
          if (initialConnectionState == ConnectionState.Closed && cmd.Connection.State == ConnectionState.Open)
          {
            try
            {
              cmd.Connection.Close();
            }
            catch { }
          }

          if (isCmdOwner)
            cmd.Dispose();
        }
      }

    }

    /// <summary>
    /// The trigger name is not schema-qualified, since PostgreSQL triggers belong to their table.
    /// The function name is the QuoteIdentifier result with a leading "tr_" (any case) changed to
    /// "trf_", qualified by the domains schema. For example, schema gis and table domains give
    /// tr_gis_domains_del, and trf_gis_domains_del when the prefix starts the string.
    /// </summary>
    private void DomainsTableTriggerName(out string triggerName, out string triggerFunction) {
      triggerName = QuoteIdentifier($"tr_{DomainsTableSchema}_{_domainsTableName}_del");
      triggerFunction = QualifyTableName(DomainsTableSchema, Regex.Replace(triggerName, "^tr_", "trf_", RegexOptions.IgnoreCase), true);
    }

    /// <summary>
    /// Registers a coded-value domain for a field. It defaults LutSchema to the data-source schema
    /// and picks the lookup name through IsSameDomain. It then inserts the domain row, creates the
    /// lookup table when needed, and adds the coded values with sort codes after the current
    /// maximum.
    /// </summary>
    private async Task CreateCodedDomain(GISquirrelTableInfo tableInfo, FeatureClass fClass, ArcGIS.Core.Data.Field field, CodedValueDomain codedDomain, bool showMsg) {
      if (tableInfo != null && fClass != null && field != null && codedDomain != null && Connection != null) {
        if (string.IsNullOrEmpty(tableInfo.LutSchema))
          tableInfo.LutSchema = tableInfo.DataSourceSchema;

        string lutName = null;

        // ArcGIS.Core objects such as the domain must be read on QueuedTask's thread. Spaces are
        // removed to form the lookup name.
        await QueuedTask.Run(() => {
          lutName = codedDomain.GetName().Replace(" ", string.Empty);
        });

        // When Item1 is false, a new lookup table is created. Item2 replaces LutName, so the table
        // used below can differ from lutName.
        Tuple<bool, string> domainInfo = await IsSameDomain(field, fClass, codedDomain, tableInfo.LutSchema, lutName, showMsg);
        var createLookupTable = !domainInfo.Item1;
        tableInfo.LutName = domainInfo.Item2;

        using (var cmd = CreateCommand(out _, false))
        {
          // Each parameter is named after the column it fills.
          var pInstance = CreateParameter(_domainFeatureClassNameColumn, NpgsqlDbType.Varchar, tableInfo.Name);
          var pDomainName = CreateParameter(_domainColumnNameColumn, NpgsqlDbType.Varchar, field.Name);
          var pDomainType = CreateParameter(_domainTypeColumn, NpgsqlDbType.Varchar, EsriEnumValueToName(esriDomainType.esriDTCodedValue));
          var pDomainLutTable = CreateParameter(_lutSchemaColumn, NpgsqlDbType.Varchar, tableInfo.LutSchema);
          var pDomainLutDefTable = CreateParameter(_lutNameColumn, NpgsqlDbType.Varchar, tableInfo.LutName);
          var pDomainSplitPolicy = CreateParameter(_domainSplitPolicyColumn, NpgsqlDbType.Varchar, EsriEnumValueToName(codedDomain.SplitPolicy));
          var pDomainMergePolicy = CreateParameter(_domainMergePolicyColumn, NpgsqlDbType.Varchar, EsriEnumValueToName(codedDomain.MergePolicy));

          cmd.Parameters.AddRange(new[] { pInstance, pDomainName, pDomainType, pDomainLutTable, pDomainLutDefTable, pDomainSplitPolicy, pDomainMergePolicy });
          cmd.CommandText = "INSERT INTO " + QualifyTableName(DomainsTableSchema, _domainsTableName, true) + " (" + QuoteIdentifier(_domainFeatureClassNameColumn) + "," + QuoteIdentifier(_domainColumnNameColumn) + "," + QuoteIdentifier(_domainTypeColumn) + "," + QuoteIdentifier(_lutSchemaColumn) + "," + QuoteIdentifier(_lutNameColumn) + "," + QuoteIdentifier(_domainSplitPolicyColumn) + "," + QuoteIdentifier(_domainMergePolicyColumn) + ") VALUES (" + pInstance.ParameterName + "," + pDomainName.ParameterName + "," + pDomainType.ParameterName + "," + pDomainLutTable.ParameterName + "," + pDomainLutDefTable.ParameterName + "," + pDomainSplitPolicy.ParameterName + "," + pDomainMergePolicy.ParameterName + ")";

          // The prepared INSERT is passed to InsertDomain along with tableInfo and field, rather
          // than executed here.
          InsertDomain(tableInfo, field, cmd);
        }

        // The lookup table is created after the domain row is written.
        if (createLookupTable)
          CreateLookupTable(tableInfo.LutSchema, tableInfo.LutName, field);

        // MAX over an empty table returns NULL, which arrives as DBNull, so numbering starts at 1.
        // If the maximum is 5, numbering starts at 6.
        var maxSortCode = 1;
        using (var cmd = CreateCommand(out _, false, $"SELECT MAX({QuoteIdentifier(_codedDomainSortOrderColumn)}) " +
          $"FROM {QualifyTableName(tableInfo.LutSchema, tableInfo.LutName, true)}"))
        {
          var objMaxSortCode = cmd.ExecuteScalar();
          if (!(objMaxSortCode is DBNull) && objMaxSortCode != null)
            maxSortCode = (int)cmd.ExecuteScalar() + 1;
        }

        using (var cmd = CreateCommand(out _, false))
        {
          // The parameters start as null and are set for each coded value in the loop below.
          var pCodedDomainValue = CreateParameter(_codedDomainValueColumn, NpgsqlDbType.Varchar, null);
          var pCodedDomainName = CreateParameter(_codedDomainNameColumn, NpgsqlDbType.Varchar, null);
          var pCodedDomainSortOrder = CreateParameter(_codedDomainSortOrderColumn, NpgsqlDbType.Integer, null);
          cmd.Parameters.AddRange(new[] { pCodedDomainValue, pCodedDomainName, pCodedDomainSortOrder });
          // The INSERT … SELECT … WHERE count = 0 form skips any pair whose value and name are
          // both already present, so running it again adds no duplicates.
          cmd.CommandText = $"INSERT INTO {QualifyTableName(tableInfo.LutSchema, tableInfo.LutName, true)}({QuoteIdentifier(_codedDomainValueColumn)},{QuoteIdentifier(_codedDomainNameColumn)},{QuoteIdentifier(_codedDomainSortOrderColumn)}) " +
            $"SELECT {pCodedDomainValue.ParameterName},{pCodedDomainName.ParameterName},{pCodedDomainSortOrder.ParameterName} " +
            $"WHERE (SELECT COUNT(*) FROM {QualifyTableName(tableInfo.LutSchema, tableInfo.LutName, true)} " +
            $"WHERE {QuoteIdentifier(_codedDomainValueColumn)} = {pCodedDomainValue.ParameterName} " +
            $"AND {QuoteIdentifier(_codedDomainNameColumn)} = {pCodedDomainName.ParameterName}) = 0";

          // n advances even for skipped pairs. For example, with a maximum of 3 and pairs A and B
          // where A exists, A is skipped (n goes 4 to 5) and B is inserted with 5.
          await QueuedTask.Run(() => {
            var n = maxSortCode;
            foreach (var item in codedDomain.GetCodedValuePairs())
            {
              pCodedDomainValue.Value = item.Key;
              pCodedDomainName.Value = item.Value;
              pCodedDomainSortOrder.Value = n;
              _ = cmd.ExecuteNonQuery();
              n++;
            }
          });
        }
      }
    }
  }
}
