/*
 * Keeps a domains table on SQL Server that records, for each feature class column, a coded-value
 * or range domain and the lookup table that holds the coded values, and rebuilds geodatabase
 * domains from it. CreateCodedDomain and CreateRangeDomain each prepare an insert and pass it to
 * InsertDomain, which runs it only when that feature class and column have no row yet; coded
 * values then go into a lookup table with rising sort codes. UpdateDomainsTableSchema adds and
 * fills the lookup-schema column on older tables and installs a delete trigger that drops lookup
 * tables nobody references any more, and FixDomainsTableTrigger recreates that trigger when it is
 * missing. RestoreDomains reads the rows for one data source, matches them to the table's real
 * columns and creates or reuses domains in a single SchemaBuilder build, with ReadLut supplying
 * the codes. The methods that open the shared connection close it again only if they found it
 * closed.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using esriSplitPolicyType = ArcGIS.Core.Internal.CIM.esriSplitPolicyType;
using esriMergePolicyType = ArcGIS.Core.Internal.CIM.esriMergePolicyType;
using Field = ArcGIS.Core.Data.Field;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, System.Data.Common.DbColumn, SqlDbType>
    {
        #region Methods

        /// <summary>
        /// Rewrites the OGC metadata entry only when the MaintainOgcMetadata setting is on. The
        /// delete is keyed by the names the class had before, and the insert takes the current
        /// names from tableInfo, so a changed catalog, schema, table or geometry column leaves no
        /// entry under the old names.
        /// </summary>
        private void UpdateFeatureClassOgc(
             GISquirrelTableInfo tableInfo,
             string originalCatalog,
             string originalSchema,
             string originalTable,
             string originalGeometryColumn)
        {
            if (Properties.Settings.Default.MaintainOgcMetadata)
            {
                this.DeleteFeatureClassOgc(originalCatalog, originalSchema, originalTable, originalGeometryColumn);
                this.InsertFeatureClassOgc(tableInfo);
            }

        }

        /// <summary>
        /// Upgrades the domains table by adding the lookup-schema column, filling it and installing
        /// the delete trigger. It returns true only when that upgrade ran and, where it used its
        /// own transaction, committed. It returns false when checkDomainsTableExists is set and the
        /// table is missing, or when the column already exists, in which case only a missing
        /// trigger is recreated.
        /// </summary>
        private bool UpdateDomainsTableSchema(bool checkDomainsTableExists, SqlCommand cmd = null)
        {
            // Records whether this method owns the command; the same flag later decides disposal
            // and whether errors are rethrown.
            bool dispose = cmd == null;
            // The state on entry decides in the finally block whether the connection is closed
            // again, so a connection the caller opened stays open.
            ConnectionState st = _dbConnection.State;
            bool blnResult = false;
            bool altered = false;
            SqlTransaction upgradeTransaction = null;
            if (dispose)
                cmd = CreateCommand(out _, false);
            else
            {
                // A caller's command keeps no parameters from its last statement, and it joins the
                // shared transaction when one is active.
                cmd.Parameters.Clear();
                if (_dbTransaction != null && cmd.Transaction != _dbTransaction)
                    cmd.Transaction = _dbTransaction;
            }

            try
            {
                // Open is tested as a flag, so any state without the Open bit, such as Closed or
                // Broken, leads to an Open call.
                if ((_dbConnection.State & ConnectionState.Open) != ConnectionState.Open)
                    _dbConnection.Open();

                if (checkDomainsTableExists && !HasDomainsTable())
                    return false;

                //Add lutschema
                System.Data.DataRow[] res1 = TableColumns(DomainsTableSchema, _domainsTableName, cmd).Table.Rows.Cast<System.Data.DataRow>().Where(r => string.Equals(r.Field<string>("COLUMN_NAME"), _lutSchemaColumn, StringComparison.OrdinalIgnoreCase)).ToArray();
                // A single column row matching the lookup-schema name, compared ignoring case,
                // means the table is already upgraded; only the trigger is checked, and false
                // tells the caller nothing was altered.
                if (res1.Count() == 1)
                {
                    FixDomainsTableTrigger(cmd);
                    return false;
                }

                string strQualifiedTableName = QualifyTableName(DomainsTableSchema, _domainsTableName, true);
                cmd.Parameters.Clear();
                // Without a caller transaction the upgrade runs in its own one, so a failed step
                // leaves the table as it was and the next call tries again.
                if (dispose && cmd.Transaction == null)
                    cmd.Transaction = upgradeTransaction = _dbConnection.BeginTransaction();
                // The new column uses the first part that _textFieldTypeSplitRegex cuts from
                // TextFieldType, quoted as an identifier, with a fixed length of 128.
                cmd.CommandText = $"ALTER TABLE {strQualifiedTableName} " +
                                  $"ADD {QuoteIdentifier(_lutSchemaColumn)} {QuoteIdentifier(_textFieldTypeSplitRegex.Split(TextFieldType).First())}({128})";

                //Execute command.
                cmd.ExecuteNonQuery();
                // Once the ALTER has run without a private transaction, a later failure is
                // rethrown rather than hidden, since nothing here can undo the added column.
                altered = true;
                //Update operation.
                cmd.CommandText = $"UPDATE d " +
                                  $"SET d.{QuoteIdentifier(_lutSchemaColumn)} = m.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} " +
                                  $"FROM {strQualifiedTableName} d " +
                                  $"JOIN {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                                  $"ON d.{QuoteIdentifier(_domainFeatureClassNameColumn)} = m.{QuoteIdentifier(_featureClassNameColumn)} " +
                                  $"WHERE d.{QuoteIdentifier(_lutNameColumn)} IS NOT NULL";
                // Copies the data source schema from the feature class table into the new column
                // for each domain row that names a lookup table, matched by feature class name;
                // rows with no lookup name, such as range rows, stay NULL.
                cmd.ExecuteNonQuery();
                // The trigger is created through the same command, so with a private transaction
                // it is rolled back together with the column if anything fails before the commit.
                CreateDomainsTableTrigger(cmd);
                // Only a transaction begun here is committed; with a caller's transaction the
                // changes stay pending until the caller commits.
                upgradeTransaction?.Commit();

                blnResult = true;
            }
            catch
            {
                // With a private transaction the error is swallowed after the rollback, so the
                // method returns false and a later call can retry. Without one, errors are
                // rethrown for a caller's command or after the ALTER; an owned command that fails
                // earlier, for example while reading columns, just yields false.
                if (upgradeTransaction != null)
                {
                    try
                    {
                        // A failing rollback is ignored so the error path still ends in returning
                        // false.
                        upgradeTransaction.Rollback();
                    }
                    catch
                    {
                    }
                }
                else if (!dispose || altered)
                    throw;
            }
            finally
            {
                // The transaction is disposed before the command that carries it; nulling cmd only
                // clears this local reference.
                upgradeTransaction?.Dispose();
                if (dispose)
                {
                    cmd.Dispose();
                    cmd = null;
                }

                if (st == ConnectionState.Closed)
                {
                    // Close failures are swallowed so they cannot replace the result or an
                    // exception from the try block.
                    try
                    {
                        _dbConnection.Close();
                    }
                    catch
                    {
                    }
                }
            }

            return blnResult;
        }

        /// <summary>
        /// Drops the domains table's delete trigger if present and creates it again, so repeated
        /// calls leave one current trigger. Without a connection it does nothing. It has no catch:
        /// SQL errors reach the caller after cleanup. With a caller's command it runs inside
        /// whatever transaction that command carries.
        /// </summary>
        private void CreateDomainsTableTrigger(SqlCommand cmd = null)
        {
            if (Connection == null)
                return;

            bool dispose = cmd == null;
            ConnectionState st = Connection.State;

            if (dispose)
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
                string triggerName = DomainsTableTriggerName();

                // SQL Server 2000 has no sys.objects view, so that version looks the trigger up in
                // sysobjects; both queries match only objects of type TR.
                if (_databaseVersion == MssqlVersion.SqlServer2000)
                    cmd.CommandText = "IF EXISTS (SELECT * FROM sysobjects WHERE [id] = OBJECT_ID(N'" + triggerName + "') AND [type] = 'TR')" +
                                      "DROP TRIGGER " + triggerName;
                else
                    cmd.CommandText = "IF EXISTS (SELECT * FROM sys.objects WHERE [object_id] = OBJECT_ID(N'" + triggerName + "') AND [type] = 'TR') " +
                                      "DROP TRIGGER " + triggerName;
                cmd.ExecuteNonQuery();

                // For the deleted rows, the trigger collects coded-value rows sharing their
                // feature class name. It drops each such lookup table once (DISTINCT) when its
                // schema and table still exist in sys.schemas and sys.tables. It also requires
                // that no row of a different feature class references the same schema and table,
                // the LEFT JOIN finding none. The names are built with QUOTENAME, and each DROP
                // runs as dynamic SQL through a cursor.
                cmd.CommandText =

                $"CREATE TRIGGER {triggerName}\n" +
                $"\tON {QuoteIdentifier(DomainsTableSchema)}.{QuoteIdentifier(_domainsTableName)}\n" +
                $"\tFOR DELETE\n" +
                $"AS\n" +
                $"BEGIN\n" +
                $"\tSET NOCOUNT ON;\n\n" +

                $"\tDECLARE DropLut_Cursor CURSOR FOR\n" +
                $"\t\tSELECT DISTINCT QUOTENAME(adl.{QuoteIdentifier(_lutSchemaColumn)}) + '.' + QUOTENAME(adl.{QuoteIdentifier(_lutNameColumn)}) AS drop_lut\n" +
                $"\t\tFROM deleted del\n" +
                $"\t\t\tJOIN {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} adl ON del.{QuoteIdentifier(_domainFeatureClassNameColumn)} = adl.{QuoteIdentifier(_domainFeatureClassNameColumn)}\n" +
                $"\t\t\tJOIN [sys].[schemas] n ON adl.{QuoteIdentifier(_lutSchemaColumn)} = n.[name]\n" +
                $"\t\t\tJOIN [sys].[tables] c ON adl.{QuoteIdentifier(_lutNameColumn)} = c.[name] AND n.[schema_id] = c.[schema_id]\n" +
                $"\t\t\tLEFT JOIN {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} adr\n" +
                $"\t\t\t\tON adl.{QuoteIdentifier(_lutSchemaColumn)} = adr.{QuoteIdentifier(_lutSchemaColumn)}\n" +
                $"\t\t\t\t\tAND adl.{QuoteIdentifier(_lutNameColumn)} = adr.{QuoteIdentifier(_lutNameColumn)}\n" +
                $"\t\t\t\t\tAND adl.{QuoteIdentifier(_domainFeatureClassNameColumn)} <> adr.{QuoteIdentifier(_domainFeatureClassNameColumn)}\n" +
                $"\t\tWHERE adl.{QuoteIdentifier(_domainTypeColumn)} = 'CodedValue'\n" +
                $"\t\t\tAND adr.{QuoteIdentifier(_domainFeatureClassNameColumn)} IS NULL\n\n" +

                $"\tOPEN DropLut_Cursor;\n" +
                $"\tDECLARE @lutname nvarchar(235);\n" +
                $"\tDECLARE @sqlstmnt nvarchar(4000)\n" +
                $"\tFETCH NEXT FROM DropLut_Cursor INTO @lutname;\n" +
                $"\tWHILE @@FETCH_STATUS = 0\n" +
                $"\t\tBEGIN\n" +
                $"\t\t\tSET @sqlstmnt = 'DROP TABLE ' + @lutname;\n" +
                $"\t\t\tEXEC sp_executesql @sqlstmnt;\n" +
                $"\t\t\tFETCH NEXT FROM DropLut_Cursor INTO @lutname;\n" +
                $"\t\tEND;\n" +
                $"\t\tCLOSE DropLut_Cursor;\n" +
                $"\t\tDEALLOCATE DropLut_Cursor;\n" +
                $"END;";
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (dispose)
                    cmd.Dispose();

                // The connection is closed only if this call found it closed.
                if (st == ConnectionState.Closed)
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

        /// <summary>
        /// Creates the delete trigger only when sys.objects holds no trigger of that name. Errors
        /// are swallowed when this method owns the command and rethrown when the caller passed one,
        /// so the caller's error handling still runs.
        /// </summary>
        private void FixDomainsTableTrigger(SqlCommand cmd = null)
        {
            if (Connection == null)
                return;

            bool dispose = cmd == null;
            ConnectionState st = Connection.State;
            if (dispose)
                cmd = CreateCommand(out _, false);
            else
            {
                cmd.Parameters.Clear();
                // The shared transaction is attached only if it belongs to this connection.
                if (_dbTransaction != null && _dbTransaction.Connection == Connection && cmd.Transaction != _dbTransaction)
                    cmd.Transaction = _dbTransaction;
            }

            try
            {
                OpenConnectionInternal();
                string triggerName = DomainsTableTriggerName();
                cmd.CommandText = "SELECT COUNT(*) AS N FROM sys.objects WHERE [object_id] = OBJECT_ID(N'" + triggerName + "') AND [type] = 'TR'";
                // COUNT(*) is read as an int; zero means the trigger is missing, and the same
                // command, with its transaction, creates it.
                if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                    CreateDomainsTableTrigger(cmd);
            }
            catch
            {
                if (!dispose)
                    throw;
            }
            finally
            {
                if (dispose)
                    cmd.Dispose();

                if (st == ConnectionState.Closed)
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

        /// <summary>
        /// Builds the schema-qualified trigger name with each part quoted; for schema s and table t
        /// the second part is TR_s_t_del. The same string goes into the OBJECT_ID lookups and the
        /// DROP and CREATE TRIGGER statements.
        /// </summary>
        private string DomainsTableTriggerName()
        {
            return $"{QuoteIdentifier(DomainsTableSchema)}.{QuoteIdentifier($"TR_{DomainsTableSchema}_{_domainsTableName}_del")}";
        }

        /// <summary>
        /// The name of the lookup table of a field's coded value domain (the subtype's domain where a
        /// subtype is given): the domain's name without spaces, as the PostgreSQL class names it.
        /// </summary>
        private static string domainLutName(Subtype subtype, FeatureClass fClass, Field field)
        {
            // The null-conditional makes the result null when the field has no domain; only spaces
            // are removed from the name, other characters stay.
            return field.GetDomain(subtype)?.GetName().Replace(" ", string.Empty);
        }

        /// <summary>
        /// Records a coded-value domain for one field and fills its lookup table in three steps:
        /// the domains-table row, the lookup table when IsSameDomain reports none to reuse, and the
        /// code/name pairs. Nothing happens if any argument or the connection is null. InsertDomain
        /// skips the row unless the command's connection is open. tableInfo.LutSchema and LutName
        /// are set in place for the caller.
        /// </summary>
        private async Task CreateCodedDomain(
            GISquirrelTableInfo tableInfo,
            FeatureClass fClass,
            Field field,
            CodedValueDomain codedDomain,
            bool showMsg)
        {
            if (tableInfo != null &&
                fClass != null &&
                field != null &&
                codedDomain != null &&
                Connection != null)
            {
                // An empty lookup schema defaults to the data source schema, so the lookup table
                // sits beside the feature class table.
                if (string.IsNullOrEmpty(tableInfo.LutSchema))
                    tableInfo.LutSchema = tableInfo.DataSourceSchema;

                string lutName = null;
                // GetDomain runs inside QueuedTask.Run because ArcGIS Pro requires geodatabase
                // calls on its main CIM thread.
                await QueuedTask.Run(() => { lutName = domainLutName(null, fClass, field); });
                // When Item1 is true no lookup table is created; Item2 becomes the lookup name
                // written to the domains row and used by every later statement.
                var lutUsed = await IsSameDomain(field, fClass, codedDomain, tableInfo.LutSchema, lutName, showMsg);
                bool createLutTable = !lutUsed.Item1;
                tableInfo.LutName = lutUsed.Item2;

                #region Insert row in domains table

                using (SqlCommand command = CreateCommand(out _, false))
                {
                    SqlParameter pDomainFeatureClassNameColumn = new SqlParameter(ParameterName(_domainFeatureClassNameColumn), tableInfo.Name);
                    SqlParameter pDomainColumnNameColumn = new SqlParameter(ParameterName(_domainColumnNameColumn), field.Name);
                    SqlParameter pDomainTypeColumn = new SqlParameter(ParameterName(_domainTypeColumn), EsriEnumValueToName(esriDomainType.esriDTCodedValue));
                    SqlParameter pLutSchemaColumn = new SqlParameter(ParameterName(_lutSchemaColumn), tableInfo.LutSchema);
                    SqlParameter pLutNameColumn = new SqlParameter(ParameterName(_lutNameColumn), tableInfo.LutName);
                    SqlParameter pDomainSplitPolicyColumn = new SqlParameter(ParameterName(_domainSplitPolicyColumn), EsriEnumValueToName(codedDomain.SplitPolicy));
                    SqlParameter pDomainMergePolicyColumn = new SqlParameter(ParameterName(_domainMergePolicyColumn), EsriEnumValueToName(codedDomain.MergePolicy));

                    command.Parameters.AddRange(new SqlParameter[]
                    {
                pDomainFeatureClassNameColumn,
                pDomainColumnNameColumn,
                pDomainTypeColumn,
                pLutSchemaColumn,
                pLutNameColumn,
                pDomainSplitPolicyColumn,
                pDomainMergePolicyColumn,
                    }
                    );

                    command.CommandText =
                        $"INSERT INTO {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} ({QuoteIdentifier(_domainFeatureClassNameColumn)},{QuoteIdentifier(_domainColumnNameColumn)},{QuoteIdentifier(_domainTypeColumn)},{QuoteIdentifier(_lutSchemaColumn)},{QuoteIdentifier(_lutNameColumn)},{QuoteIdentifier(_domainSplitPolicyColumn)},{QuoteIdentifier(_domainMergePolicyColumn)}) " +
                        $"VALUES ({pDomainFeatureClassNameColumn.ParameterName},{pDomainColumnNameColumn.ParameterName},{pDomainTypeColumn.ParameterName},{pLutSchemaColumn.ParameterName},{pLutNameColumn.ParameterName},{pDomainSplitPolicyColumn.ParameterName},{pDomainMergePolicyColumn.ParameterName})";

                    InsertDomain(tableInfo, field, command);
                }

                #endregion Insert row in domains table

                // The lookup table is created after the domains row is written; an existing table
                // is filled as it is.
                if (createLutTable)
                    CreateLookupTable(tableInfo.LutSchema, tableInfo.LutName, field);

                #region Insert the rows into lut table

                // New pairs are numbered after the highest sort order present; MAX over an empty
                // table is NULL, which keeps the start at 1. Example: with a highest sort order of
                // 7, three new pairs get 8, 9 and 10.
                int maxSortCode = 1;
                using (SqlCommand maxCmd = CreateCommand(out _, false,
                    $"SELECT MAX({QuoteIdentifier(_codedDomainSortOrderColumn)}) " +
                    $"FROM {QualifyTableName(tableInfo.LutSchema, tableInfo.LutName, true)}"))
                {
                    if (maxCmd.ExecuteScalar() != DBNull.Value)
                    {
                        // The query runs again here to read the value; the unboxing cast needs the
                        // column to return an int.
                        maxSortCode = (int)maxCmd.ExecuteScalar() + 1;
                    }
                }
                SqlParameter pCodedDomainValue = new SqlParameter(ParameterName(_codedDomainValueColumn), SqlDbType.NVarChar);
                SqlParameter pCodedDomainName = new SqlParameter(ParameterName(_codedDomainNameColumn), SqlDbType.NVarChar);
                SqlParameter pCodedDomainSortOrder = new SqlParameter(ParameterName(_codedDomainSortOrderColumn), SqlDbType.Int);

                // The INSERT ... SELECT ... WHERE COUNT(*) = 0 form adds a pair only when no row
                // has the same value and name, so repeating the call does not duplicate pairs.
                using (SqlCommand cmd = CreateCommand(out _, false,
                    $"INSERT INTO {QualifyTableName(tableInfo.LutSchema, tableInfo.LutName, true)}({QuoteIdentifier(_codedDomainValueColumn)},{QuoteIdentifier(_codedDomainNameColumn)},{QuoteIdentifier(_codedDomainSortOrderColumn)}) " +
                    $"SELECT {pCodedDomainValue.ParameterName},{pCodedDomainName.ParameterName},{pCodedDomainSortOrder.ParameterName} " +
                    $"WHERE (SELECT COUNT(*) FROM {QualifyTableName(tableInfo.LutSchema, tableInfo.LutName, true)} " +
                    $"WHERE {QuoteIdentifier(_codedDomainValueColumn)} = {pCodedDomainValue.ParameterName} " +
                    $"AND {QuoteIdentifier(_codedDomainNameColumn)} = {pCodedDomainName.ParameterName}) = 0"
                    )
                    )
                {
                    cmd.Parameters.Add(pCodedDomainValue);
                    cmd.Parameters.Add(pCodedDomainName);
                    cmd.Parameters.Add(pCodedDomainSortOrder);

                    // The loop runs on the CIM thread because GetCodedValuePairs is a geodatabase
                    // call; the same three parameters are refilled for every pair.
                    await QueuedTask.Run(() =>
                    {
                        #region Insert the rows into lut table

                        foreach (var codedValue in codedDomain.GetCodedValuePairs())
                        {
                            pCodedDomainValue.Value = codedValue.Key;
                            pCodedDomainName.Value = codedValue.Value;
                            pCodedDomainSortOrder.Value = maxSortCode;

                            cmd.ExecuteNonQuery();

                            // The counter advances for each pair whether or not a row was
                            // inserted, so skipped pairs leave gaps in the numbering.
                            maxSortCode++;
                        }

                        #endregion Insert the rows into lut table
                    });
                }

                #endregion Insert the rows into lut table
            }
        }

        /// <summary>
        /// Writes one domains-table row for a range domain with its type, minimum, maximum and
        /// split and merge policies; no lookup table is involved. Like the coded path, it relies on
        /// InsertDomain, which skips the insert when the feature class and column already have a
        /// row or the connection is not open.
        /// </summary>
        private async Task CreateRangeDomain(
            GISquirrelTableInfo tableInfo,
            Field field,
            RangeDomain rangeDomain)
        {
            #region Insert the row on domains table

            SqlParameter pRangeDomainMinValueColumn;
            SqlParameter paramRangeDomainMaxValueColumn;

            using (SqlCommand command = CreateCommand(out _, false))
            {
                SqlParameter pDomainFeatureClassNameColumn = new SqlParameter(ParameterName(_domainFeatureClassNameColumn), tableInfo.Name);
                SqlParameter pDomainColumnNameColumn = new SqlParameter(ParameterName(_domainColumnNameColumn), field.Name);
                SqlParameter pDomainTypeColumn = new SqlParameter(ParameterName(_domainTypeColumn), EsriEnumValueToName(esriDomainType.esriDTRange));
                pRangeDomainMinValueColumn = null;
                paramRangeDomainMaxValueColumn = null;
                // Minimum and maximum are read on the CIM thread; the parameters are assigned to
                // outer variables because the insert needs them after the await.
                await QueuedTask.Run(() =>
                {
                    if (rangeDomain.GetFieldType() == FieldType.Date)
                    {
                        // Date bounds are converted to UTC and stored as tick counts in
                        // 100-nanosecond units, so the columns hold numbers for every range type.
                        // ConvertTimeToUtc treats a DateTime of Unspecified kind as local time.
                        pRangeDomainMinValueColumn = new SqlParameter(ParameterName(_rangeDomainMinValueColumn), TimeZoneInfo.ConvertTimeToUtc((DateTime)rangeDomain.GetMinValue()).Ticks);
                        paramRangeDomainMaxValueColumn = new SqlParameter(ParameterName(_rangeDomainMaxValueColumn), TimeZoneInfo.ConvertTimeToUtc((DateTime)rangeDomain.GetMaxValue()).Ticks);
                    }
                    else
                    {
                        // Other field types pass the boxed value directly, and SqlParameter infers
                        // the SQL type from it.
                        pRangeDomainMinValueColumn = new SqlParameter(ParameterName(_rangeDomainMinValueColumn), rangeDomain.GetMinValue());
                        paramRangeDomainMaxValueColumn = new SqlParameter(ParameterName(_rangeDomainMaxValueColumn), rangeDomain.GetMaxValue());
                    }
                }
                );
                SqlParameter pDomainSplitPolicyColumn = new SqlParameter(ParameterName(_domainSplitPolicyColumn), EsriEnumValueToName(rangeDomain.SplitPolicy));
                SqlParameter pDomainMergePolicyColumn = new SqlParameter(ParameterName(_domainMergePolicyColumn), EsriEnumValueToName(rangeDomain.MergePolicy));

                command.Parameters.Add(pDomainFeatureClassNameColumn);
                command.Parameters.Add(pDomainColumnNameColumn);
                command.Parameters.Add(pDomainTypeColumn);
                command.Parameters.Add(pRangeDomainMinValueColumn);
                command.Parameters.Add(paramRangeDomainMaxValueColumn);
                command.Parameters.Add(pDomainSplitPolicyColumn);
                command.Parameters.Add(pDomainMergePolicyColumn);

                command.CommandText =
                    $"INSERT INTO {QualifyTableName(DomainsTableSchema, _domainsTableName, true)}({QuoteIdentifier(_domainFeatureClassNameColumn)},{QuoteIdentifier(_domainColumnNameColumn)},{QuoteIdentifier(_domainTypeColumn)},{QuoteIdentifier(_rangeDomainMinValueColumn)},{QuoteIdentifier(_rangeDomainMaxValueColumn)},{QuoteIdentifier(_domainSplitPolicyColumn)},{QuoteIdentifier(_domainMergePolicyColumn)}) " +
                    $"VALUES ({pDomainFeatureClassNameColumn.ParameterName},{pDomainColumnNameColumn.ParameterName},{pDomainTypeColumn.ParameterName},{pRangeDomainMinValueColumn.ParameterName},{paramRangeDomainMaxValueColumn.ParameterName},{pDomainSplitPolicyColumn.ParameterName},{pDomainMergePolicyColumn.ParameterName})";
                InsertDomain(tableInfo, field, command);
            }

            #endregion Insert the row on domains table
        }

        /// <summary>
        /// Runs a prepared insert only when the domains table has no row for this feature class
        /// name and column name, so each pair keeps its first domain row. It returns silently when
        /// the command, its connection or an open connection is missing.
        /// </summary>
        private void InsertDomain(GISquirrelTableInfo tableInfo, Field field, SqlCommand command)
        {
            if (command == null ||
                command.Connection == null ||
                command.Connection.State != ConnectionState.Open
            )
                return;

            // The check uses its own command on the same connection. It joins the shared
            // transaction only when that transaction belongs to this connection, so it sees rows
            // written earlier in the same transaction.
            using (SqlCommand checkCommand = command.Connection.CreateCommand())
            {
                if (_dbTransaction != null && _dbTransaction.Connection == command.Connection)
                    checkCommand.Transaction = _dbTransaction;

                checkCommand.CommandTimeout = Settings.Default.CommandTimeout;
                SqlParameter pDomainFeatureClassNameColumn = new SqlParameter(ParameterName(_domainFeatureClassNameColumn), tableInfo.Name);
                SqlParameter pDomainColumnNameColumn = new SqlParameter(ParameterName(_domainColumnNameColumn), field.Name);

                checkCommand.Parameters.Add(pDomainFeatureClassNameColumn);
                checkCommand.Parameters.Add(pDomainColumnNameColumn);

                checkCommand.CommandText =
                    $"SELECT COUNT(*) AS N FROM {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} " +
                    $"WHERE {QuoteIdentifier(_domainFeatureClassNameColumn)} = {pDomainFeatureClassNameColumn.ParameterName} " +
                    $"AND {QuoteIdentifier(_domainColumnNameColumn)} = {pDomainColumnNameColumn.ParameterName}";

                // Only a count of zero inserts; any count above zero leaves the table unchanged.
                if (Convert.ToInt64(checkCommand.ExecuteScalar()) == 0)
                    command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rebuilds geodatabase domains for one data source from the domains table and returns them
        /// keyed by the actual column name, ignoring case. The result is empty when an argument or
        /// the connection is missing, when the domains table does not exist, or on any error,
        /// including a failed schema build.
        /// </summary>
        public override async Task<Dictionary<string, DomainDescription>> RestoreDomains(GISquirrelTableInfo tableInfo, Geodatabase gdb)
        {
            Dictionary<string, DomainDescription> domains = new Dictionary<string, DomainDescription>(StringComparer.OrdinalIgnoreCase);

            if (Connection == null || tableInfo == null || gdb == null)
                return domains;

            ConnectionState previousConnectionState = Connection.State;

            try
            {
                OpenConnectionInternal();

                if (!ObjectExists(ObjectTypes.Table, DomainsTableSchema, _domainsTableName))
                    return domains;

                DomainsTable domainsTable = new DomainsTable();
                ReadOnlyCollection<DbColumn> columns;
                SqlParameter parameterDataSourceSchema = CreateParameter("DataSourceSchema", SqlDbType.NVarChar, tableInfo.DataSourceSchema);
                SqlParameter parameterDataSource = CreateParameter("DataSource", SqlDbType.NVarChar, tableInfo.DataSource);

                // Joins the feature class table to the domains table by feature class name and
                // keeps rows whose class has this data source and schema; the ORDER BY only fixes
                // the order in which domains are created.
                using (SqlCommand cmd = CreateCommand(out bool _, false,
                           $"SELECT d.{QuoteIdentifier(_domainFeatureClassNameColumn)},d.{QuoteIdentifier(_domainColumnNameColumn)},d.{QuoteIdentifier(_domainTypeColumn)},d.{QuoteIdentifier(_rangeDomainMinValueColumn)},d.{QuoteIdentifier(_rangeDomainMaxValueColumn)},d.{QuoteIdentifier(_lutSchemaColumn)},d.{QuoteIdentifier(_lutNameColumn)},d.{QuoteIdentifier(_domainSplitPolicyColumn)},d.{QuoteIdentifier(_domainMergePolicyColumn)} " +
                           $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                           $"JOIN {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} d " +
                           $"ON m.{QuoteIdentifier(_featureClassNameColumn)} = d.{QuoteIdentifier(_domainFeatureClassNameColumn)} " +
                           $"WHERE m.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = {parameterDataSourceSchema.ParameterName} " +
                           $"AND m.{QuoteIdentifier(_featureClassDataSourceColumn)} = {parameterDataSource.ParameterName} " +
                           $"ORDER BY d.{QuoteIdentifier(_domainTypeColumn)},d.{QuoteIdentifier(_lutNameColumn)}"))
                {
                    cmd.Parameters.Add(parameterDataSourceSchema);
                    cmd.Parameters.Add(parameterDataSource);

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Missing range bounds read as 0, and bounds are read as floats
                            // whatever type was stored.
                            domainsTable.Add(new DomainsTableRow
                            {
                                FeatureClassName = dr.SafeGetString(_domainFeatureClassNameColumn),
                                ColName = dr.SafeGetString(_domainColumnNameColumn),
                                DomainType = EsriEnumNameToValue<esriDomainType>(dr.SafeGetString(_domainTypeColumn)),
                                RangeDomainMin = dr.SafeGetFloat(_rangeDomainMinValueColumn) ?? 0,
                                RangeDomainMax = dr.SafeGetFloat(_rangeDomainMaxValueColumn) ?? 0,
                                LutSchema = dr.SafeGetString(_lutSchemaColumn),
                                LutName = dr.SafeGetString(_lutNameColumn),
                                SplitPolicy = EsriEnumNameToValue<esriSplitPolicyType>(dr.SafeGetString(_domainSplitPolicyColumn)),
                                MergePolicy = EsriEnumNameToValue<esriMergePolicyType>(dr.SafeGetString(_domainMergePolicyColumn))
                            });
                        }
                    }

                    // TOP 0 returns only the column schema, which matches domain rows to the
                    // table's real columns and their CLR types.
                    cmd.Parameters.Clear();
                    cmd.CommandText = $"SELECT TOP 0 * FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}";

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        columns = dr.GetColumnSchema();
                    }
                }

                // Rows are matched to columns by lower-case name, so case differences do not
                // matter. Columns whose CLR type has no Esri field type are dropped, and a row
                // whose column no longer exists matches nothing.
                var items = (from dtr in domainsTable
                             join c in columns on dtr.ColName.ToLowerInvariant() equals c.ColumnName.ToLowerInvariant()
                             let ft = c.DataType?.ClrTypeToEsriFieldType()
                             where ft != null
                             select new { dtr, name = c.ColumnName, fieldType = ft.Value }).ToList();

                await QueuedTask.Run(() =>
                {
                    // Existing geodatabase domains are looked up by name ignoring case.
                    // createdDomains remembers descriptions made in this pass, so a domain shared
                    // by several columns is created only once.
                    Dictionary<string, Domain> gdbDomains = gdb.GetDomains().ToDictionary(d => d.GetName(), d => d, StringComparer.OrdinalIgnoreCase);
                    Dictionary<string, DomainDescription> createdDomains = new Dictionary<string, DomainDescription>();
                    // SchemaBuilder only queues the Create calls; the geodatabase changes when
                    // Build runs below.
                    SchemaBuilder sb = new SchemaBuilder(gdb);

                    foreach (var item in items)
                    {
                        if (item.dtr.DomainType == esriDomainType.esriDTRange)
                        {
                            // A range domain is named after its column; an existing range domain
                            // of that name is reused only when its field type matches the
                            // column's.
                            if (gdbDomains.TryGetValue(item.dtr.ColName, out Domain d) && d is RangeDomain existing && d.GetFieldType() == item.fieldType)
                            {
                                RangeDomainDescription rdd = new RangeDomainDescription(existing);
                                domains.Add(item.name, rdd);
                                createdDomains.Add(item.dtr.ColName, rdd);
                            }
                            else if (createdDomains.TryGetValue(item.dtr.ColName, out DomainDescription domDesc))
                            {
                                domains.Add(item.dtr.ColName, domDesc);
                            }
                            else
                            {
                                // The description is rebuilt from what sb.Create returns, so later
                                // columns in this pass refer to the queued definition.
                                RangeDomainDescription rangeDomain = new RangeDomainDescription(item.dtr.ColName, item.fieldType, item.dtr.RangeDomainMin, item.dtr.RangeDomainMax);
                                rangeDomain = new RangeDomainDescription(sb.Create(rangeDomain));
                                domains.Add(item.name, rangeDomain);
                                createdDomains.Add(item.dtr.ColName, rangeDomain);
                            }
                        }
                        else if (item.dtr.DomainType == esriDomainType.esriDTCodedValue)
                        {
                            // An unqualified lookup name falls back to the data source schema.
                            ParseTableName(item.dtr.LutName, out _, out string lutSchema, out string clutName);
                            // Schema and name are unquoted so they compare with geodatabase domain
                            // names and can be requalified when ReadLut reads the table.
                            lutSchema = UnquoteIdentifier(lutSchema);

                            if (string.IsNullOrEmpty(lutSchema))
                            {
                                lutSchema = tableInfo.DataSourceSchema;
                            }

                            clutName = UnquoteIdentifier(clutName);

                            // A coded-value domain is named after its lookup table and reused when
                            // an existing one has the column's field type.
                            if (gdbDomains.TryGetValue(clutName, out Domain d) && d is CodedValueDomain cvd && d.GetFieldType() == item.fieldType)
                            {
                                CodedValueDomainDescription cvdd = new CodedValueDomainDescription(cvd);
                                domains.Add(item.name, cvdd);
                                createdDomains.Add(clutName, cvdd);
                            }
                            else if (createdDomains.TryGetValue(clutName, out DomainDescription dom))
                            {
                                domains.Add(item.name, dom);
                            }
                            else
                            {
                                // A new coded domain is typed String and built from the lookup
                                // pairs; the SortedList orders them by code, not by stored sort
                                // order. If ReadLut fails, null goes in as the code list.
                                Dictionary<string, string> lut = ReadLut(lutSchema, clutName);
                                CodedValueDomainDescription cvdd1 = new CodedValueDomainDescription(
                                    clutName,
                                    FieldType.String,
                                    lut == null ? null : new SortedList<object, string>(lut.ToDictionary(kv => (object)kv.Key, kv => kv.Value)))
                                {
                                    SplitPolicy = GeodatabaseUtilityClass.ToSplitPolicy(item.dtr.SplitPolicy),
                                    MergePolicy = GeodatabaseUtilityClass.ToMergePolicy(item.dtr.MergePolicy)
                                };
                                cvdd1 = new CodedValueDomainDescription(sb.Create(cvdd1));
                                domains.Add(item.name, cvdd1);
                                createdDomains.Add(clutName, cvdd1);
                            }
                        }
                    }

                    // The domains are applied once; a failed build reports none.
                    if (domains.Any() && !sb.Build())
                    {
                        domains.Clear();
                    }
                });
            }
            catch (Exception)
            {
                // Any failure, such as a duplicate key when two rows map to the same column,
                // empties the result instead of propagating.
                domains.Clear();
            }
            finally
            {
                // The connection is closed only if this call found it closed and it is open now.
                if (previousConnectionState == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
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

            return domains;
        }

        /// <summary>
        /// Reads the code/name pairs of one lookup table in sort order, skipping pairs with a null
        /// code or name. It returns null without a connection or when the domains table is missing.
        /// It also returns null on any error, such as a missing lookup table or a repeated code,
        /// since Dictionary.Add throws on duplicate keys.
        /// </summary>
        private Dictionary<string, string> ReadLut(string lutSchema, string lutName)
        {
            Dictionary<string, string> ret = null;
            if (Connection != null)
            {
                ConnectionState state = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    if (ObjectExists(ObjectTypes.Table, DomainsTableSchema, _domainsTableName))
                    {
                        using (SqlCommand cmd = CreateCommand(out _, false,
                                  $"SELECT {QuoteIdentifier(_codedDomainValueColumn)},{QuoteIdentifier(_codedDomainNameColumn)} " +
                                  $"FROM {QualifyTableName(lutSchema, lutName, true)} " +
                                  $"ORDER BY {QuoteIdentifier(_codedDomainSortOrderColumn)}"
                                                ))
                        {
                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                ret = new Dictionary<string, string>();

                                while (reader.Read())
                                {
                                    string key = reader.SafeGetString(0);
                                    string value = reader.SafeGetString(1);

                                    if (key != null && value != null)
                                    {
                                        ret.Add(key, value);
                                    }
                                }

                                // Returning from inside the using blocks still runs the finally,
                                // which closes a connection this call opened.
                                return ret;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    ret = null;
                }
                finally
                {
                    if (state == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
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

            return ret;
        }

        /// <summary>
        /// Detects the server version and whether it is Azure once per instance. The query runs
        /// only while _isAzure has no value, and later calls return the cached _databaseVersion.
        /// Without a connection it returns UnknownVersion; errors propagate after a connection that
        /// was closed is closed again.
        /// </summary>
        private MssqlVersion DatabaseVersion()
        {
            if (Connection != null)
            {
                ConnectionState state = Connection.State;
                try
                {
                    if (!_isAzure.HasValue)
                    {
                        OpenConnectionInternal();
                        int value = -1;
                        // Integer division of @@MICROSOFTVERSION by 2^24 keeps only the bits above
                        // the low 24, which the switch maps to a version; for example 15 × 2^24 +
                        // 4000 gives 15, SqlServer2019.
                        using (SqlCommand cmd = CreateCommand(out _, false, "SELECT @@MICROSOFTVERSION / POWER(2,24) AS version, @@VERSION AS versionString"))
                        {
                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    value = Convert.ToInt32(reader.GetValue(0));
                                    // Azure is detected when @@VERSION contains the word Azure in
                                    // any letter case.
                                    _isAzure = (reader.GetString(1).IndexOf("Azure", StringComparison.CurrentCultureIgnoreCase).Equals(-1) == false);
                                }
                            }
                        }

                        // If no row came back, value stays -1 and _isAzure stays unset, so the
                        // next call queries again; any value outside 8 to 15 gives UnknownVersion.
                        switch (value)
                        {
                            case 8:
                                _databaseVersion = MssqlVersion.SqlServer2000;
                                break;

                            case 9:
                                _databaseVersion = MssqlVersion.SqlServer2005;
                                break;

                            case 10:
                                _databaseVersion = MssqlVersion.SqlServer2008;
                                break;

                            case 11:
                                _databaseVersion = MssqlVersion.SqlServer2012;
                                break;

                            case 12:
                                _databaseVersion = MssqlVersion.SqlServer2014;
                                break;

                            case 13:
                                _databaseVersion = MssqlVersion.SqlServer2016;
                                break;

                            case 14:
                                _databaseVersion = MssqlVersion.SqlServer2017;
                                break;

                            case 15:
                                _databaseVersion = MssqlVersion.SqlServer2019;
                                break;
                            default:
                                _databaseVersion = MssqlVersion.UnknownVersion;
                                break;
                        }
                    }

                    return _databaseVersion;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (state == ConnectionState.Closed)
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

            return MssqlVersion.UnknownVersion;
        }

        /// <summary>
        /// Returns defaultSchema unchanged when it is non-empty or there is no connection, and
        /// otherwise asks the server. The current user's own default schema is used first. Failing
        /// that, it takes a default schema of a principal the user is a member of. Failing that, or
        /// on any error, it returns GlobalDefaultSchema.
        /// </summary>
        private string GetUserDefaultSchema(string defaultSchema)
        {
            if (string.IsNullOrEmpty(defaultSchema) &&
                Connection != null)
            {
                ConnectionState state = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using (SqlCommand cmd = CreateCommand(out _, false))
                    {
                        // Resolving the schema also fills the cached version and Azure flag
                        // through DatabaseVersion.
                        _databaseVersion = DatabaseVersion();

                        cmd.CommandText = $"SELECT [default_schema_name] FROM [sys].[database_principals] WHERE [name] = CURRENT_USER";

                        object schemaName = cmd.ExecuteScalar();
                        // Both DBNull and null mean no schema, covering a NULL column value and a
                        // query that returns no row.
                        if (!(schemaName is DBNull) && schemaName != null)
                        {
                            return schemaName.ToString();
                        }

                        // IS_MEMBER = 1 keeps the roles and groups the current user belongs to;
                        // the first non-null schema read wins, and without ORDER BY the order is
                        // not defined.
                        cmd.CommandText = $"SELECT [default_schema_name] FROM [sys].[database_principals] WHERE IS_MEMBER([name]) = 1 AND [default_schema_name] IS NOT NULL";

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(0))
                                {
                                    return reader.GetString(0);
                                }
                            }
                        }

                        return GlobalDefaultSchema;
                    }
                }
                catch (Exception)
                {
                    return GlobalDefaultSchema;
                }
                finally
                {
                    // The connection is closed through CloseConnection only if this call found it
                    // closed.
                    if (state == ConnectionState.Closed)
                    {
                        CloseConnection();
                    }
                }
            }

            return defaultSchema;
        }

        #endregion Methods
    }
}
