using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using NetTopologySuite.Geometries;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;
using PostgreSqlParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Threading.Tasks;
using System.Windows;
using static Npgsql.Replication.PgOutput.Messages.RelationMessage;

namespace Seldanix.GISquirrel.Pro.Db
{
    ///<summary>
    /// Postgresql specific db class
    ///</summary>
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        #region Public methods

        /// <summary>
        /// Checks whether an existing pgsql lookup table matches a coded value domain
        /// </summary>
        /// <param name="field">Field the domain is assigned to</param>
        /// <param name="fClass">FeatureClass containing the domain</param>
        /// <param name="newCodedDomain">Domain whose values are compared with the lookup table</param>
        /// <param name="lutSchema">The schema to search for a match</param>
        /// <param name="lutName">The lookup table to search for a match</param>
        /// <param name="showMsg">true to ask the user whether a matching lookup table is to be reused</param>
        /// <returns>
        /// A tuple of bool (true if the existing lookup table is to be reused, otherwise false)
        /// and string (the lookup table name, or a new unique name if a matching lookup table is not reused)
        /// </returns>
        public override async Task<Tuple<bool, string>> IsSameDomain(Field field, FeatureClass fClass, CodedValueDomain newCodedDomain, string lutSchema, string lutName, bool showMsg)
        {
            // if no Db conenction defined return false, should never happen
            if (Connection == null)
                return Tuple.Create(false, lutName);

            bool valuesMatch = false;

            //Store current connection state
            var connectionState = Connection.State;

            try
            {
                OpenConnectionInternal();

                // An empty schema falls back to the user's default schema, so the lookup and the
                // later queries address the same table.
                if (string.IsNullOrEmpty(lutSchema))
                    lutSchema = _userDefaultSchema;

                // Determine table name
                var tableName = lutName;

                // check if table with name already exists, if not there is not name clash
                if (!ObjectExists(ObjectTypes.Both, lutSchema, tableName))
                    return Tuple.Create(false, lutName);

                var msg = string.Empty;
                List<KeyValuePair<string, string>> lutRows = null;

                bool created;
                using (var cmdInformationSchema = CreateCommand(out created))
                {
                    // get domain information for codedLutName from Information_Schema
                    // Parameter
                    var paramSchemaName = CreateParameter(_lutSchemaColumn, NpgsqlDbType.Varchar, columnValue: UnquoteIdentifier(lutSchema), udtTypeName: default);
                    // Identifiers are unquoted because the catalog and domains table store bare
                    // names, while lutSchema and lutName may arrive quoted.
                    var paramDomainName = CreateParameter("lutName", NpgsqlDbType.Varchar, columnValue: UnquoteIdentifier(lutName), udtTypeName: default);
                    var paramColumnName = CreateParameter("columName", NpgsqlDbType.Varchar, columnValue: UnquoteIdentifier(_codedDomainValueColumn), udtTypeName: default);
                    cmdInformationSchema.Parameters.AddRange(new[] { paramSchemaName, paramDomainName, paramColumnName });

                    // Returns basic information on target domain (split, merge policies and field type)
                    cmdInformationSchema.CommandText = string.Concat(
                        $"SELECT DISTINCT ",
                        $"d.{_domainSplitPolicyColumn},d.{_domainMergePolicyColumn},t.typname AS {QuoteIdentifier("DATA_TYPE")}",
                        $"FROM pg_namespace n ",
                        $"JOIN pg_class c ON n.oid = c.relnamespace ",
                        $"JOIN pg_attribute a ON c.oid = a.attrelid ",
                        $"JOIN pg_type t ON a.atttypid = t.oid ",
                        $"JOIN {QualifyTableName(DomainsTableSchema, _domainsTableName, quote: true)} d ",
                        $"ON n.nspname = d.{_lutSchemaColumn} AND c.relname = d.{_lutNameColumn} ",
                        $"WHERE a.attname = {paramColumnName.ParameterName} ",
                        $"AND d.{_lutSchemaColumn} = {paramSchemaName.ParameterName} ",
                        $"AND d.{_lutNameColumn} = {paramDomainName.ParameterName}");

                    SplitPolicy? splitPolicy = null;
                    MergePolicy? mergePolicy = null;
                    string dataType = null;

                    using (var readerInformationSchema = cmdInformationSchema.ExecuteReader(CommandBehavior.Default))
                    {
                        // Only the first row is read; when no row comes back the policies stay
                        // null and the type check below is skipped, so the table is compared by
                        // its values alone.
                        if (readerInformationSchema.Read())
                        {
                            splitPolicy = EsriEnumNameToValue<SplitPolicy>(readerInformationSchema.SafeGetString(_domainSplitPolicyColumn));
                            mergePolicy = EsriEnumNameToValue<MergePolicy>(readerInformationSchema.SafeGetString(_domainMergePolicyColumn));
                            dataType = readerInformationSchema.SafeGetString(InformationSchemaColumns.DATA_TYPE.ToString());
                        }
                    }

                    // We need to check whether table with that name is actually associated with a Lookup table
                    // which is accomplished using LUT's Split and Merge policies and Field Type alongside the table
                    if (splitPolicy != null && mergePolicy != null && !string.IsNullOrEmpty(dataType) && (!newCodedDomain.SplitPolicy.Equals(splitPolicy) || !newCodedDomain.MergePolicy.Equals(mergePolicy) || !EsriToDbFieldType(newCodedDomain.GetFieldType()).ToLower().StartsWith(dataType)))
                    {
                        // When the lookup table's policies or field type differ, a unique name is
                        // computed and returned in the tuple.
                        tableName = GetUniqueTableName(lutSchema, $"{tableName}_1");
                        return Tuple.Create(false, tableName);
                    }
                }

                #region Same Lookup

                lutRows = new List<KeyValuePair<string, string>>();

                // Rows are read in sort order, although the comparison below does not depend on
                // order.
                using (var cmd = CreateCommand(out _, sql: string.Concat(
                $"SELECT {QuoteIdentifier(_codedDomainValueColumn)},{QuoteIdentifier(_codedDomainNameColumn)} ",
                $"FROM {QualifyTableName(lutSchema, tableName, quote: true)} ",
                $"ORDER BY {QuoteIdentifier(_codedDomainSortOrderColumn)}")))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            lutRows.Add(new KeyValuePair<string, string>(reader[_codedDomainValueColumn]?.ToString(), reader.SafeGetString(_codedDomainNameColumn)));
                        }
                    }
                }
                #endregion Same Lookup

                // Assumed true here and cleared inside the queued task, because a return inside
                // the lambda only leaves the lambda, not this method.
                valuesMatch = true;

                // Ensure we start this code block on the CIM thread so we can access Feature Class field domain
                await QueuedTask.Run(() =>
                {
                    // Code value pairs of the field domain as strings
                    var domainValues = newCodedDomain.GetCodedValuePairs().Select(n => new KeyValuePair<string, string>(n.Key?.ToString(), n.Value)).ToList();

                    // Compare the 2 sets of code value pairs
                    // If the field domain has more attributes(rows) than the lut, every pair of the lut must be present in the field domain
                    var extraInFieldDomain = domainValues.Count > lutRows.Count;
                    // With more domain pairs than LUT rows, the LUT must be a subset of the
                    // domain; the LUT is then offered as reusable and the message says so.
                    if (extraInFieldDomain)
                    {
                        // if the lut has a value which isn't present in the field domain then you don't have a match
                        var lutNotIdenticalToDomain = lutRows.GroupJoin(domainValues, lr => new { Column_1 = lr.Key, Column_2 = lr.Value }, nd => new { Column_1 = nd.Key, Column_2 = nd.Value }, (lr, temp) => new { lr, temp })
                        .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => new { a.lr, t }).Where(a => a.t.Equals(default(KeyValuePair<string, string>))).Select(a => a.lr).Any();

                        if (lutNotIdenticalToDomain)
                        {
                            // Lut has values which aren't present in the domain, or it contains fields that have been altered, so you don't have a match
                            valuesMatch = false;
                            return;
                        }

                        msg = string.Format(Resources.MessageSameLookupTable, QualifyTableName(lutSchema, tableName, quote: true), newCodedDomain.GetName(), fClass?.GetDefinition()?.GetName());
                    }
                    else
                    {
                        // Determine whether domain matches lut. Pairs in the domain must also be present in the lut
                        var domainNotIdenticalToLut = domainValues.GroupJoin(lutRows, nd => new { Column_1 = nd.Key, Column_2 = nd.Value }, lr => new { Column_1 = lr.Key, Column_2 = lr.Value }, (nd, temp) => new { nd, temp })
                        .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => new { a.nd, t }).Where(a => a.t.Equals(default(KeyValuePair<string, string>))).Select(a => a.nd).Any();

                        if (domainNotIdenticalToLut)
                        {
                            // Domain has values which aren't present in the lut, or it contains fields that have been altered, so you don't have a match
                            valuesMatch = false;
                            return;
                        }

                        msg = string.Format(Resources.MessageSameDomain, newCodedDomain.GetName(), fClass?.GetDefinition()?.GetName(), QualifyTableName(lutSchema, tableName, quote: true));
                    }
                }, TaskCreationOptions.None);

                if (valuesMatch)
                {
                    // When showMsg is false a matching table is reused without asking. The default
                    // button is No, so a dismissed prompt gets a new name instead of reuse.
                    if (!showMsg || MapHelpers.ShowMessageBox(msg + "\n\n" + string.Format(Resources.PromptReuseLookupTable, QualifyTableName(lutSchema, lutName, quote: true), field.Name),
                        null, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        return Tuple.Create(true, lutName);
                    }

                    // create a new table name that isn't already used
                    lutName = GetUniqueTableName(lutSchema, $"{lutName}_1");
                    return Tuple.Create(false, lutName);
                }
            }
            catch (Exception ex)
            {
                // throw exception if not in transaction otherwise ignore
                if (_dbTransaction == null)
                {
                    return Tuple.Create(false, lutName);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Restore previous connection state
                if (connectionState == ConnectionState.Closed)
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

            // Reached when the values do not match: the original name is returned with false.
            return Tuple.Create(false, lutName);
        }

        /// <summary>
        /// Creates lookup table in the database to be used for coded value domains
        /// </summary>
        /// <param name="schemaName">The schema in which to create the look up table</param>
        /// <param name="lutName">The name of the look up table</param>
        /// <param name="field">The field whose type is used for the code column</param>
        /// <returns>
        /// false if the LUT could not be created, otherwise true
        /// </returns>
        public override bool CreateLookupTable(string schemaName, string lutName, Field field)
        {
            // If you don't have a DB connection return false, should never happen
            if (Connection == null)
                return false;

            //Store current connection state
            var connectionState = Connection.State;

            var createDbTransaction = false;

            // Create the table and its index in a transaction
            try
            {
                OpenConnectionInternal();

                // A new transaction is only begun when none exists on this connection; otherwise
                // the work joins the caller's transaction, which the caller commits or rolls back.
                if (_dbTransaction == null || _dbTransaction.Connection != Connection)
                {
                    // Serializable isolation keeps the create-table and create-index steps from
                    // interleaving with other sessions creating the same objects.
                    _dbTransaction = _dbConnection.BeginTransaction(IsolationLevel.Serializable);
                    createDbTransaction = true;
                }

                bool created;
                using (var cmdLutExists = CreateCommand(out created))
                {
                    // Constraint and index names are prefixed with the schema name
                    var prefix = string.Empty;
                    // Schema-prefixed constraint and index names keep them distinct when
                    // same-named lookup tables exist in different schemas.
                    if (!string.IsNullOrEmpty(schemaName))
                        prefix = schemaName + "_";

                    // Character types of the code column get a fixed length
                    var valueFieldType = EsriToDbFieldType(field.FieldType, field.Length);
                    // Character types get a length of 128, matching the name column, so for
                    // example "VARCHAR" becomes "VARCHAR(128)".
                    if (valueFieldType.EndsWith("CHAR", StringComparison.OrdinalIgnoreCase))
                        valueFieldType += "(128)";

                    cmdLutExists.CommandText = string.Concat(
                        "CREATE TABLE ", QualifyTableName(schemaName, lutName, quote: true),
                        " (",
                        $"{QuoteIdentifier(_codedDomainValueColumn)} {valueFieldType} NOT NULL,",
                        $"{QuoteIdentifier(_codedDomainNameColumn)} {_rxTextFieldTypeReplaceLength.Replace(TextFieldType, "")}(128) NOT NULL,",
                        $"{QuoteIdentifier(_codedDomainSortOrderColumn)} integer NOT NULL,", // make mandatory
                        $"CONSTRAINT {QuoteIdentifier("pk_" + prefix + lutName)} PRIMARY KEY ({QuoteIdentifier(_codedDomainValueColumn)},{QuoteIdentifier(_codedDomainNameColumn)})",
                        ")");
                    cmdLutExists.ExecuteNonQuery();

                    // Create unique index on sort order
                    cmdLutExists.CommandText = string.Concat(
                        $"CREATE UNIQUE INDEX {QuoteIdentifier("ix_" + prefix + lutName)} ",
                        $"ON {QualifyTableName(schemaName, lutName, quote: true)}({QuoteIdentifier(_codedDomainSortOrderColumn)})");
                    cmdLutExists.ExecuteNonQuery();

                    //Success commit transaction
                    if (createDbTransaction)
                    {
                        _dbTransaction.Commit();
                        _dbTransaction = null;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                if (ex is not null)
                {
                    // Rollback is limited to a transaction started here; the exception is rethrown
                    // either way so the caller sees the failure.
                    if (createDbTransaction)
                    {
                        _dbTransaction.Rollback();
                        _dbTransaction = null;
                    }

                    throw;
                }
            }
            finally
            {
                // Restore previous connection state
                if (connectionState == ConnectionState.Closed)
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

            // Only reached if the catch block does not rethrow.
            return false;
        }

        #endregion Public methods

    }
}
