/*
 * Builds and fills a PostgreSQL table that records which feature class column uses which
 * geodatabase domain. CreateDomainsTable reads the type of the feature-class name column from the
 * system catalogs, creates the domains table with check constraints, a foreign key back to the
 * feature class table, grants and a trigger. CreateDomains walks the domains of a FeatureClass and
 * hands each field to CreateCodedDomain or CreateRangeDomain. Both methods share _dbTransaction:
 * they commit or roll back only a transaction they began themselves. They close the connection
 * afterwards only if it was closed on entry.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using Domain = ArcGIS.Core.Data.Domain;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;
using RangeDomain = ArcGIS.Core.Data.RangeDomain;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Npgsql;
using NpgsqlTypes;
using PostgreSqlParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction,
        NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Does nothing when there is no Connection. Any failure in the DDL is rethrown after a
        /// rollback of a transaction started here.
        /// </summary>
        public override void CreateDomainsTable()
        {
            if (Connection != null)
            {
                // The state on entry decides in the finally block whether this method closes the
                // connection again, so a caller's open connection stays open.
                ConnectionState previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // newTransaction is true only when CreateCommand began a transaction for this
                    // call. Only then does this method commit or roll back. Otherwise the caller's
                    // transaction owns the outcome.
                    using (NpgsqlCommand cmd = CreateCommand(out bool newTransaction, beginTransaction: true))
                    {
                        try
                        {
                            // #31: determine the Geodatabase text domain field type 
                            NpgsqlParameter schemaNameParam = CreateParameter("schemaName", NpgsqlDbType.Varchar,
                                 UnquoteIdentifier(FeatureClassTableSchema));
                            // The catalog columns nspname, relname and attname hold bare names, so
                            // quoted identifiers are unquoted before they are bound as parameters.
                            NpgsqlParameter tableNameParam = CreateParameter("tableName", NpgsqlDbType.Varchar,
                                UnquoteIdentifier(_featureClassTableName));
                            NpgsqlParameter columnNameParam = CreateParameter("columnName", NpgsqlDbType.Varchar,
                                UnquoteIdentifier(_featureClassNameColumn));
                            cmd.Parameters.AddRange(new NpgsqlParameter[] { schemaNameParam, tableNameParam, columnNameParam });
                            // Looks up the type name and declared character length of the
                            // feature-class name column. This lets the domains table's key column
                            // be declared with the same type as the column its foreign key
                            // references.
                            cmd.CommandText = "SELECT t.typname,information_schema._pg_char_max_length(a.atttypid, a.atttypmod)" +
                                " FROM pg_attribute a" +
                                " JOIN pg_class c ON a.attrelid = c.oid" +
                                " JOIN pg_namespace n ON c.relnamespace = n.oid" +
                                " JOIN pg_type t ON a.atttypid = t.oid" +
                                " WHERE n.nspname = " + schemaNameParam.ParameterName +
                                " AND c.relname = " + tableNameParam.ParameterName +
                                " AND a.attname = " + columnNameParam.ParameterName;

                            string fieldType = $"{QuoteIdentifier(_rxTextFieldTypeReplaceLength.Replace(TextFieldType, string.Empty))}(128)";

                            string qualifiedDomainsTableName = QualifyTableName(DomainsTableSchema, _domainsTableName);
                            // The prefix uses the schema name as given. For schema "gis" the
                            // primary key becomes "pk_gis_arcsquirreldomains" and the split check
                            // becomes "ck_gis_arcsquirreldomains_splitpolicy".
                            string constraintPrefix = $"{DomainsTableSchema}_arcsquirreldomains";
                            string qualifiedFeatureClassTableName = QualifyTableName(FeatureClassTableSchema, _featureClassTableName);
                            // The regex strips any length suffix from TextFieldType, so explicit
                            // lengths such as (20) or (128) can be appended in the CREATE TABLE
                            // below.
                            string textFieldType = QuoteIdentifier(_rxTextFieldTypeReplaceLength.Replace(TextFieldType, string.Empty));

                            using (DataTable t = new DataTable())
                            {
                                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd))
                                {
                                    adapter.Fill(t);
                                    // Exactly one row is expected. Zero rows, meaning the column
                                    // was not found, or several rows fall back to the configured
                                    // text type without a length.
                                    if (t.Rows.Count == 1)
                                    {
                                        DataRow row = t.Rows[0];
                                        // A NULL declared length is taken as "no length", so the type is
                                        // emitted bare; a non-null length, e.g. 64, yields
                                        // "typname"(64).
                                        int length = row[1].Equals(DBNull.Value) ? -1 : Convert.ToInt32(row[1]);
                                        if (length != -1)
                                        {
                                            fieldType = $"{QuoteIdentifier(row[0].ToString())}({length})";
                                        }
                                        else
                                        {
                                            fieldType = QuoteIdentifier(row[0].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // This fallback has no length, so the name column is
                                        // declared with the bare text type.
                                        fieldType = QuoteIdentifier(_rxTextFieldTypeReplaceLength.Replace(TextFieldType, string.Empty));
                                    }
                                }
                            }

                            // The following statements are DDL with no placeholders, so the three
                            // lookup parameters must be removed before reusing the command.
                            cmd.Parameters.Clear();
                            // The primary key on feature class name plus column name allows at
                            // most one domain entry per column. Range bounds are float8 and
                            // lookup-table columns are nullable because only one domain type uses
                            // each.
                            cmd.CommandText = "CREATE TABLE " + qualifiedDomainsTableName +
                                " (" +
                                QuoteIdentifier(_domainFeatureClassNameColumn) + " " + fieldType + " NOT NULL," +
                                $"{QuoteIdentifier(_domainColumnNameColumn)} {textFieldType}(20) NOT NULL," +
                                $"{QuoteIdentifier(_domainTypeColumn)} {textFieldType}(20) NOT NULL," +
                                QuoteIdentifier(_rangeDomainMinValueColumn) + " " + QuoteIdentifier("float8") + " NULL," +
                                QuoteIdentifier(_rangeDomainMaxValueColumn) + " " + QuoteIdentifier("float8") + " NULL," +
                                $"{QuoteIdentifier(_lutSchemaColumn)} {textFieldType}(128) NULL," +
                                $"{QuoteIdentifier(_lutNameColumn)} {textFieldType}(128) NULL," +
                                $"{QuoteIdentifier(_domainSplitPolicyColumn)} {textFieldType}(20) NOT NULL," +
                                $"{QuoteIdentifier(_domainMergePolicyColumn)} {textFieldType}(20) NOT NULL," +
                                $"CONSTRAINT {QuoteIdentifier("pk_" + constraintPrefix)} PRIMARY KEY ({QuoteIdentifier(_domainFeatureClassNameColumn)}" +
                                "," + QuoteIdentifier(_domainColumnNameColumn) + ")" +
                                ")";
                            cmd.ExecuteNonQuery();

                            // add constraints to the table
                            cmd.CommandText = $"ALTER TABLE {qualifiedDomainsTableName} " +
                                $"ADD CONSTRAINT {QuoteIdentifier("ck_" + constraintPrefix + "_domaintype")} " +
                                $"CHECK " +
                                "(" +
                                $"({QuoteIdentifier(_domainTypeColumn)} = '{EsriEnumValueToName(esriDomainType.esriDTCodedValue)}'::text " +
                                   $"AND {QuoteIdentifier(_lutSchemaColumn)} IS NOT NULL AND {QuoteIdentifier(_lutNameColumn)} IS NOT NULL) " +
                                 $"OR ({QuoteIdentifier(_domainTypeColumn)} = '{EsriEnumValueToName(esriDomainType.esriDTRange)}'::text " +
                                    $"AND {QuoteIdentifier(_lutSchemaColumn)} IS NULL AND {QuoteIdentifier(_lutNameColumn)} IS NULL " +
                                    $"AND {QuoteIdentifier(_rangeDomainMinValueColumn)} <= {QuoteIdentifier(_rangeDomainMaxValueColumn)})" +
                                ")";
                            // Coded-value rows must name both a lookup schema and table. Range
                            // rows must leave both NULL and keep min <= max. Any other domain type
                            // text fails the check. A range row with a NULL bound still passes,
                            // because a CHECK that evaluates to NULL is not a violation.
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = $"ALTER TABLE {qualifiedDomainsTableName} " +
                                $"ADD CONSTRAINT {QuoteIdentifier("ck_" + constraintPrefix + "_splitpolicy")} " +
                                $"CHECK " +
                                "(" +
                                $"{QuoteIdentifier(_domainSplitPolicyColumn)} " +
                                    $"IN ({EsriEnumToList<esriSplitPolicyType>()})" +
                                ")";
                            // Split policy values are limited to the list EsriEnumToList produces
                            // for esriSplitPolicyType, and the same applies to merge policy below.
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = $"ALTER TABLE {qualifiedDomainsTableName} " +
                                $"ADD CONSTRAINT {QuoteIdentifier("ck_" + constraintPrefix + "_mergepolicy")} " +
                                $"CHECK " +
                                $"({QuoteIdentifier(_domainMergePolicyColumn)} IN " +
                                    $"({ EsriEnumToList<esriMergePolicyType>()}))";
                            cmd.ExecuteNonQuery();

                            // add foreign key
                            cmd.CommandText = $"ALTER TABLE {qualifiedDomainsTableName} " +
                                $"ADD CONSTRAINT {QuoteIdentifier("fk_" + constraintPrefix + "_arcsquirrelmetadata")} " +
                                $"FOREIGN KEY({QuoteIdentifier(_domainFeatureClassNameColumn)}) " +
                                $"REFERENCES {qualifiedFeatureClassTableName}({QuoteIdentifier(_featureClassNameColumn)}) " +
                                "ON DELETE CASCADE ON UPDATE CASCADE";
                            // With ON DELETE and ON UPDATE CASCADE, deleting a feature class row
                            // from the feature class table removes its domain rows. Renaming it
                            // carries the new name into them.
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = $"GRANT SELECT,UPDATE,INSERT,DELETE " +
                                $"ON {QualifyTableName(DomainsTableSchema, _domainsTableName)} " +
                                $"TO {QuoteIdentifier("public")}";
                            // Grants read and write access on the new table to every role through
                            // PUBLIC.
                            cmd.ExecuteNonQuery();

                            // The trigger is created with the same command, so it joins the same
                            // transaction and is rolled back with the table if any step fails.
                            CreateDomainsTableTrigger(false, cmd);

                            if (newTransaction)
                            {
                                _dbTransaction.Commit();
                                _dbTransaction = null;
                            }
                        }
                        catch
                        {
                            // Undoes the table and constraints created so far, then rethrows so
                            // the caller sees the original error.
                            if (newTransaction)
                            {
                                _dbTransaction.Rollback();
                                _dbTransaction = null;
                            }

                            throw;
                        }
                    }
                }
                catch
                {
                    // Rethrows unchanged; the finally block still restores the connection state.
                    throw;
                }
                finally
                {
                    // restore connection state
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        // Errors from Close are swallowed so they cannot replace the exception
                        // already propagating from the try block.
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
        /// Returns false without touching the database when an argument or the connection is
        /// missing. Otherwise it returns true after every field of every coded-value or range
        /// domain has been written, or throws after rolling back its own transaction.
        /// </summary>
        public override async Task<bool> CreateDomains(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool showMsg = true)
        {
            if (tableInfo == null || fClass == null || Connection == null)
            {
                return false;
            }

            ConnectionState previousConnectionState = Connection.State;
            OpenConnectionInternal();

            bool newTransaction = false;
            // An existing transaction is reused only if it belongs to the current Connection.
            // Otherwise a new serializable transaction is started and owned by this call.
            if (_dbTransaction == null || !ReferenceEquals(_dbTransaction.Connection, Connection))
            {
                _dbTransaction = Connection.BeginTransaction(IsolationLevel.Serializable);
                newTransaction = true;
            }

            try
            {
                // The domain and field reads on the FeatureClass run inside ArcGIS Pro's
                // QueuedTask. The outer await ends only after the inner async lambda has finished
                // all its writes.
                await QueuedTask.Run(async () => {
                    // Each entry pairs one domain with the list of fields that use it, so a shared
                    // domain is visited once with several fields.
                    var domains = await GetDistinctDomains(fClass);
                    foreach (KeyValuePair<Domain, List<ArcGIS.Core.Data.Field>> kvp in domains)
                    {
                        Domain domain = kvp.Key;
                        // The message flag is reset per domain and cleared after the first field.
                        // A coded domain used by three fields passes showMsg only for the first
                        // field and false for the other two.
                        bool showDomainMsg = showMsg;
                        foreach (var field in kvp.Value)
                        {
                            // Domains that are neither coded-value nor range domains are skipped
                            // without error.
                            if (domain is CodedValueDomain codedValueDomain)
                            {
                                await CreateCodedDomain(tableInfo, fClass, field, codedValueDomain, showDomainMsg);
                            }
                            else if (domain is RangeDomain rangeDomain)
                            {
                                await CreateRangeDomain(tableInfo, field, rangeDomain);
                            }
                            showDomainMsg = false;
                        }
                    }
                });

                // Commits only a transaction begun above and clears the field so a later call does
                // not reuse a finished transaction.
                if (newTransaction)
                {
                    _dbTransaction.Commit();
                    _dbTransaction = null;
                }
                return true;
            }
            catch (Exception)
            {
                // Rolls back only this call's own transaction; a caller's transaction is left for
                // the caller to end.
                if (newTransaction)
                {
                    _dbTransaction.Rollback();
                    _dbTransaction = null;
                }
                throw;
            }
            finally
            {
                // restore connection state
                if (previousConnectionState == ConnectionState.Closed &&
                    Connection != null &&
                    Connection.State != ConnectionState.Closed)
                {
                    // Closes the connection only if it was closed on entry and is not already
                    // closed.
                    Connection.Close();
                }
            }
        }
    }
}
