using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using PostgreSqlParser;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using System.Collections.Concurrent;
using Seldanix.GISquirrel.Pro.Db.Properties;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Implements a database wrapper class for accessing the PostGIS DBMS using ADO.NET.
    /// </summary>
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction,
        NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Create a range domain in the domains table
        /// </summary>
        /// <param name="tableInfo">The <see cref="GISquirrelTableInfo" /> instance containing table information</param>
        /// <param name="field">The <see cref="Field" /> instance representing a feature class attribute field</param>
        /// <param name="rangeDomain">The <see cref="RangeDomain" /> instance representing a range domain</param>
        private async Task CreateRangeDomain(GISquirrelTableInfo tableInfo, Field field,
            RangeDomain rangeDomain)
        {
            using (var cmd = CreateCommand(out _))
            {
                var pDomainFeatureClassName = CreatePositionalParameter(NpgsqlDbType.Varchar, 1,
                    _domainFeatureClassNameColumn,
                    tableInfo.Name);
                var pDomainColumnName = CreatePositionalParameter(NpgsqlDbType.Varchar, 2, _domainColumnNameColumn,
                    field.Name);
                var pDomainType = CreatePositionalParameter(NpgsqlDbType.Varchar, 3, _domainTypeColumn,
                    EsriEnumValueToName(esriDomainType.esriDTRange));
                NpgsqlParameter pRangeDomainMinValue = null;
                NpgsqlParameter pRangeDomainMaxValue = null;
                // The rule's field type and bounds are read on the map thread that QueuedTask
                // provides, so the parameters are built there and used after the await.
                await QueuedTask.Run(() =>
                {
                    if (rangeDomain.GetFieldType() == FieldType.Date)
                    {
                        // Date bounds are stored as UTC tick counts in a bigint column; a local
                        // time is first converted to UTC, so the stored number does not depend on
                        // the machine's time zone.
                        pRangeDomainMinValue = CreatePositionalParameter(NpgsqlDbType.Bigint, 4,
                            _rangeDomainMinValueColumn,
                            TimeZoneInfo.ConvertTimeToUtc((DateTime)rangeDomain.GetMinValue()).Ticks);
                        pRangeDomainMaxValue = CreatePositionalParameter(NpgsqlDbType.Bigint, 5,
                            _rangeDomainMaxValueColumn,
                            TimeZoneInfo.ConvertTimeToUtc((DateTime)rangeDomain.GetMaxValue()).Ticks);
                    }
                    else
                    {
                        // Non-date bounds pass their value unchanged and Npgsql infers the column
                        // type from the value's CLR type.
                        pRangeDomainMinValue = new NpgsqlParameter(PositionalParameterName(4), rangeDomain.GetMinValue())
                        { SourceColumn = _rangeDomainMinValueColumn };
                        pRangeDomainMaxValue = new NpgsqlParameter(PositionalParameterName(5), rangeDomain.GetMaxValue())
                        { SourceColumn = _rangeDomainMaxValueColumn };
                    }
                });
                var pDomainSplitPolicy = CreatePositionalParameter(NpgsqlDbType.Varchar, 6,
                    _domainSplitPolicyColumn,
                    EsriEnumValueToName(rangeDomain.SplitPolicy));
                var pDomainMergePolicy = CreatePositionalParameter(NpgsqlDbType.Varchar, 7,
                    _domainMergePolicyColumn,
                    EsriEnumValueToName(rangeDomain.MergePolicy));
                // The parameter order must match the positional numbers 1 to 7, which in turn
                // match the column order in the INSERT text.
                cmd.Parameters.AddRange(new[]
                {
                    pDomainFeatureClassName, pDomainColumnName, pDomainType, pRangeDomainMinValue,
                    pRangeDomainMaxValue, pDomainSplitPolicy, pDomainMergePolicy
                });
                cmd.CommandText = $"INSERT INTO {QualifyTableName(DomainsTableSchema, _domainsTableName, true)}" +
                                  $"({QuoteIdentifier(_domainFeatureClassNameColumn)}," +
                                  $"{QuoteIdentifier(_domainColumnNameColumn)}," +
                                  $"{QuoteIdentifier(_domainTypeColumn)}," +
                                  $"{QuoteIdentifier(_rangeDomainMinValueColumn)}," +
                                  $"{QuoteIdentifier(_rangeDomainMaxValueColumn)}," +
                                  $"{QuoteIdentifier(_domainSplitPolicyColumn)}," +
                                  $"{QuoteIdentifier(_domainMergePolicyColumn)}) " +
                                  $"VALUES ({pDomainFeatureClassName.ParameterName}," +
                                  $"{pDomainColumnName.ParameterName}," +
                                  $"{pDomainType.ParameterName}," +
                                  $"{pRangeDomainMinValue.ParameterName}," +
                                  $"{pRangeDomainMaxValue.ParameterName}," +
                                  $"{pDomainSplitPolicy.ParameterName}," +
                                  $"{pDomainMergePolicy.ParameterName})";
                InsertDomain(tableInfo, field, cmd);
            }
        }

        /// <summary>
        /// Execute a PostGIS SQL command if no row with the given feature class name and field/column name exists in the domains table
        /// </summary>
        /// <param name="tableInfo">The <see cref="GISquirrelTableInfo" /> instance containing information about a feature class</param>
        /// <param name="field">The <see cref="Field" /> instance representing a feature class attribute field for which to
        /// possibly create a domain</param>
        /// <param name="command">The <see cref="NpgsqlCommand" /> instance containing the PostGIS SQL command to execute</param>
        private void InsertDomain(GISquirrelTableInfo tableInfo, Field field, NpgsqlCommand command)
        {
            // When the command has no open connection, nothing is checked or inserted and no error
            // is raised.
            if (command != null && command.Connection != null && command.Connection.State == ConnectionState.Open)
            {
                using (var cmd = command.Connection.CreateCommand())
                {
                    // The check query joins the open transaction when it shares the connection, so
                    // it sees rows inserted earlier in that same transaction.
                    if (_dbTransaction != null && _dbTransaction.Connection == command.Connection)
                    {
                        cmd.Transaction = _dbTransaction;
                    }

                    cmd.CommandTimeout = Settings.Default.CommandTimeout;
                    var pTableName = CreateParameter(_domainFeatureClassNameColumn, NpgsqlDbType.Varchar,
                        tableInfo.Name);
                    var pFieldName = CreateParameter(_domainColumnNameColumn, NpgsqlDbType.Varchar, field.Name);
                    cmd.Parameters.Add(pTableName);
                    cmd.Parameters.Add(pFieldName);
                    cmd.CommandText = "SELECT COUNT(*) AS N FROM " +
                                      $"{QualifyTableName(DomainsTableSchema, _domainsTableName, true)} " +
                                      $"WHERE {QuoteIdentifier(_domainFeatureClassNameColumn)} = {pTableName.ParameterName} " +
                                      "AND " + $"{QuoteIdentifier(_domainColumnNameColumn)} = " +
                                      $"{pFieldName.ParameterName}";
                    // The insert runs only when no row for this layer and field exists yet, so a
                    // value rule is stored once per layer field and later calls leave the first
                    // row in place.
                    if (Convert.ToInt64(cmd.ExecuteScalar()) == 0)
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Read a look-up table (LUT) having specified schema and table names
        /// </summary>
        /// <param name="lutSchema">The PostGIS schema of the look-up table</param>
        /// <param name="lutName">The name of the look-up table</param>
        /// <returns>A <see cref="Dictionary{TKey,TValue}" /> object where each coded value domain entry into the look-up table
        /// is a key-value pair</returns>
        private Dictionary<string, string> ReadLut(string lutSchema, string lutName)
        {
            // The result stays null when there is no connection, when the domains table is
            // missing, or when the read fails; an empty list means the table was read but had no
            // usable rows.
            Dictionary<string, string> retVal = null;
            if (Connection != null)
            {
                ConnectionState prevState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // The code list is read only when the domains table exists, even though the
                    // query reads the named code list table.
                    if (ObjectExists(ObjectTypes.Table, DomainsTableSchema, _domainsTableName))
                    {
                        using (var cmd = CreateCommand(out _, sql:
                            $"SELECT {QuoteIdentifier(_codedDomainValueColumn)},{QuoteIdentifier(_codedDomainNameColumn)} " +
                            $"FROM {QualifyTableName(lutSchema, lutName, true)} " +
                            $"ORDER BY {QuoteIdentifier(_codedDomainSortOrderColumn)}"))
                        {
                            using (var reader = cmd.ExecuteReader(CommandBehavior.Default))
                            {
                                retVal = new Dictionary<string, string>();
                                // Rows come in sort-order sequence; rows with a null code or a
                                // null name are skipped.
                                while (reader.Read())
                                {
                                    var key = reader.SafeGetString(0);
                                    var val = reader.SafeGetString(1);
                                    if (key != null && val != null)
                                    {
                                        // A duplicate code throws, and the catch below turns the
                                        // whole result into null rather than a partial list.
                                        retVal.Add(key, val);
                                    }
                                }
                                return retVal;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    retVal = null;
                }
                finally
                {
                    // The connection is closed again only if this method opened it, so a caller's
                    // open connection stays open.
                    if (prevState == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // Ignored
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Compares PostgreSQL identifiers with regard to quoting, without needing a database call.
        /// </summary>
        private class IdentifierComparerClass : StringComparer, IEqualityComparer<string>
        {
            private DbPgsql _db;

            internal IdentifierComparerClass(DbPgsql db)
            {
                _db = db;
            }

            /// <remarks>
            /// Unquotes identifiers; compares them ordinally if
            /// either was quoted, otherwise case-insensitively.
            /// </remarks>
            public override int Compare(string x, string y)
            {
                // Blank names sort before any non-blank name and are equal to each other.
                if (string.IsNullOrWhiteSpace(x))
                {
                    if (string.IsNullOrWhiteSpace(y))
                        return 0;
                    return -1;
                }

                if (string.IsNullOrWhiteSpace(y))
                    return 1;
                var x2 = _db.UnquoteIdentifier(x);
                var y2 = _db.UnquoteIdentifier(y);
                // Unquoting changes the text only if it was quoted, so a difference marks a quoted
                // name, which the database matches by exact case; unquoted names fold case and are
                // compared ignoring it.
                if (x2 != x || y2 != y)
                {
                    // One or both were quoted
                    return string.Compare(x2, y2, StringComparison.Ordinal);
                }

                return string.Compare(x2, y2, StringComparison.OrdinalIgnoreCase);
            }

            /// <remarks>
            /// Unquotes identifiers; compares them ordinally if
            /// either was quoted, otherwise case-insensitively.
            /// </remarks>
            public override bool Equals(string x, string y)
            {
                if (string.IsNullOrWhiteSpace(x))
                {
                    return string.IsNullOrWhiteSpace(y);
                }

                if (string.IsNullOrWhiteSpace(y))
                    return false;
                var x2 = _db.UnquoteIdentifier(x);
                var y2 = _db.UnquoteIdentifier(y);
                if (x2 != x || y2 != y)
                {
                    // One or both were quoted
                    return string.Equals(x2, y2, StringComparison.Ordinal);
                }

                return string.Equals(x2, y2, StringComparison.OrdinalIgnoreCase);
            }

            /// <remarks>
            /// Unquotes identifiers, converts them to lower case and returns the hash
            /// code of that, so every pair that Equals matches hashes alike.
            /// </remarks>
            public override int GetHashCode(string obj)
            {
                // All blank names hash alike, because Equals treats any two blank names as equal.
                if (string.IsNullOrWhiteSpace(obj))
                    return -1;
                var x2 = _db.UnquoteIdentifier(obj);
                if (obj != x2)
                {
                    // It was quoted
                    return x2.ToLower().GetHashCode();
                }

                // Unquoted names hash on their lower-case form so names differing only in case
                // land in the same bucket, matching Equals.
                return x2.ToLower().GetHashCode();
            }
        }

        /// <summary>
        /// Visitor implementation to traverse the anltr4 parse tree and extract the pertinenet parts
        /// of the SQL for re-writing.
        /// </summary>
        private class SqlVisitorCreateAlterView : PostgreSQLParserBaseVisitor<PostgreSQLParser.StmtContext>
        {
            private string _sql;
            private PostgreSQLParser.Create_view_stmtContext _createViewStatement = null;

            private PostgreSQLParser.Create_materialized_view_stmtContext _createMaterializedViewStatement =
                null;

            private PostgreSQLParser.Select_stmtContext _selectStatement = null;
            private PostgreSQLParser.IdentifierContext _viewSchema;
            private PostgreSQLParser.IdentifierContext _viewName;
            private PostgreSQLParser.IdentifierContext _tableSchema;
            private PostgreSQLParser.IdentifierContext _tableName;

            /// <summary>
            /// Initializes a new instance of the <see cref="SqlVisitorCreateAlterView"/> class.
            /// </summary>
            /// <param name="sql">The original SQL statement before parsing into PostgreSQL recognized tokens.</param>
            public SqlVisitorCreateAlterView(string sql)
            {
                _sql = sql;
            }

            /// <summary>
            /// The SQL statement.
            /// </summary>
            public string Sql => _sql;

            /// <summary>
            /// Gets the select statement.
            /// </summary>
            public PostgreSQLParser.Select_stmtContext SelectStatement
            {
                get => _selectStatement;
                private set
                {
                    // The where clause is re-read only when a different select is set, so
                    // assigning the same select again costs nothing.
                    if (value != _selectStatement)
                    {
                        _selectStatement = value;
                        if (_selectStatement != null)
                        {
                            WhereClause = _selectStatement.where_clause();
                        }
                        else
                        {
                            WhereClause = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Gets the where clause.
            /// </summary>
            public PostgreSQLParser.Where_clauseContext WhereClause { get; private set; }

            /// <summary>
            /// Gets the create statement.
            /// </summary>
            public PostgreSQLParser.Create_view_stmtContext CreateViewStatement
            {
                get => _createViewStatement;
                private set
                {
                    if (value != _createViewStatement)
                    {
                        _createViewStatement = value;
                        if (_createViewStatement != null)
                        {
                            // TEMP and TEMPORARY are both accepted as the same keyword, whichever
                            // appears.
                            Temporary = _createViewStatement.TEMPORARY() ?? _createViewStatement.TEMP();
                            Recursive = _createViewStatement.RECURSIVE();
                            NameList = _createViewStatement.name_list();
                            CheckOption = _createViewStatement.CASCADED() ?? _createViewStatement.LOCAL();
                            GetViewName(_createViewStatement.name_().identifier().identifier(), ref _viewSchema,
                                ref _viewName);
                        }
                    }
                }
            }

            /// <summary>
            /// Gets the temp token
            /// </summary>
            public ITerminalNode Temporary { get; private set; }

            /// <summary>
            /// Gets the recursive token
            /// </summary>
            public ITerminalNode Recursive { get; private set; }

            /// <summary>
            /// Gets the schema name of the view.
            /// </summary>
            public PostgreSQLParser.IdentifierContext ViewSchema
            {
                get => _viewSchema;
                private set => _viewSchema = value;
            }

            /// <summary>
            /// Gets the name of the view.
            /// </summary>
            public PostgreSQLParser.IdentifierContext ViewName
            {
                get => _viewName;
                private set => _viewName = value;
            }

            public PostgreSQLParser.Name_listContext NameList { get; private set; }

            public PostgreSQLParser.Option_listContext OptionList { get; private set; }

            public ITerminalNode CheckOption { get; private set; }

            /// <summary>
            /// The define statement for a materialized view
            /// </summary>
            public PostgreSQLParser.Create_materialized_view_stmtContext CreateMaterializedViewStatement
            {
                get { return _createMaterializedViewStatement; }
                set
                {
                    if (value != _createMaterializedViewStatement)
                    {
                        _createMaterializedViewStatement = value;
                        if (_createMaterializedViewStatement != null)
                        {
                            // A materialized view keeps its name in the table-name fields, not the
                            // view-name fields, so the two kinds of statement never share those
                            // references.
                            TableSpaceName = _createMaterializedViewStatement.tablespace_name;
                            Columns = _createMaterializedViewStatement.columns;
                            WithNoData = _createMaterializedViewStatement.NO();
                            WithData = _createMaterializedViewStatement.DATA();
                            GetViewName(_createMaterializedViewStatement.tableName.identifier(), ref _tableSchema,
                                ref _tableName);
                        }
                    }
                }
            }

            /// <summary>
            /// Gets the schema name of the table.
            /// </summary>
            public PostgreSQLParser.IdentifierContext TableSchema
            {
                get => _tableSchema;
                private set => _tableSchema = value;
            }

            /// <summary>
            /// Gets the name of the table.
            /// </summary>
            public PostgreSQLParser.IdentifierContext TableName
            {
                get => _tableName;
                private set => _tableName = value;
            }

            /// <summary>
            /// The column list.
            /// </summary>
            public PostgreSQLParser.Identifier_listContext Columns { get; private set; }

            /// <summary>
            /// The tablespace name.
            /// </summary>
            public PostgreSQLParser.IdentifierContext TableSpaceName { get; private set; }

            /// <summary>
            /// The materialized view definition indicates data should not be populated.
            /// </summary>
            public ITerminalNode WithNoData { get; private set; }

            /// <summary>
            /// The materialized view definition indicates data should be populated.
            /// </summary>
            public ITerminalNode WithData { get; private set; }

            /// <summary>
            /// Gets the select statement.
            /// </summary>
            public string GetSelectStatement()
            {
                // Each getter returns an empty string rather than null when the part is absent, so
                // callers can append the result directly.
                if (SelectStatement != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, SelectStatement.Start, SelectStatement.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Gets the where clause.
            /// </summary>
            public string GetWhereClause()
            {
                if (WhereClause != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, WhereClause.Start, WhereClause.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Gets the schema name of the view.
            /// </summary>
            /// <returns></returns>
            public string GetViewSchema()
            {
                if (ViewSchema != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, ViewSchema.Start, ViewSchema.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Gets the name of the view.
            /// </summary>
            /// <returns></returns>
            public string GetViewName()
            {
                if (ViewName != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, ViewName.Start, ViewName.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            public string GetOptionList()
            {
                if (OptionList != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, OptionList.Start, OptionList.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            public string GetNameList()
            {
                if (NameList != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, NameList.Start, NameList.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Get the schema name of the table for the materialized view.
            /// </summary>
            public string GetTableSchema()
            {
                if (TableSchema != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, TableSchema.Start, TableSchema.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Get the name of the table for the materialized view.
            /// </summary>
            public string GetTableName()
            {
                if (TableName != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, TableName.Start, TableName.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Get the column names to replace the original select list for a materialized view.
            /// </summary>
            /// <returns></returns>
            public string GetColumns()
            {
                if (Columns != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, Columns.Start, Columns.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Get the tablespace name to replace the original definition for the materialized 
            /// view.
            /// </summary>
            public string GetTableSpaceName()
            {
                if (TableSpaceName != null && !string.IsNullOrEmpty(_sql))
                {
                    return GetText(_sql, TableSpaceName.Start, TableSpaceName.Stop);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Builds the create command statement with a new name for the view. A materialized view
            /// statement is rebuilt as a materialized view, anything else as a regular view.
            /// </summary>
            /// <param name="qualifiedViewName">The new name of the view created by this command.</param>
            public string BuildCreateStatement(string qualifiedViewName = null, bool temporary = false)
            {
                // A parsed materialized view always wins over a plain view when both could apply.
                if (CreateMaterializedViewStatement != null)
                {
                    return BuildCreateMaterializedViewStatement(qualifiedViewName);
                }
                else
                {
                    return BuildCreateViewStatement(qualifiedViewName, temporary);
                }
            }

            public string BuildCreateViewStatement(string qualifiedViewName = null, bool temporary = false)
            {
                if (CreateViewStatement != null)
                {
                    var sb = new StringBuilder("CREATE OR REPLACE");
                    if (string.IsNullOrEmpty(qualifiedViewName))
                    {
                        if (Temporary != null)
                        {
                            sb.Append(" TEMPORARY");
                        }
                        if (Recursive != null)
                        {
                            sb.Append(" RECURSIVE");
                        }
                        if (ViewSchema != null)
                        {
                            sb.Append($" VIEW {GetViewSchema()}.{GetViewName()}");
                        }
                        else
                        {
                            sb.Append($" VIEW {GetViewName()}");
                        }
                    }
                    else
                    {
                        // With a new name, the temporary argument decides and the parsed TEMP or
                        // TEMPORARY token is ignored; without a new name TEMPORARY follows the
                        // parsed statement and the argument is ignored.
                        if (temporary)
                        {
                            sb.Append(" TEMPORARY");
                        }
                        if (Recursive != null)
                        {
                            sb.Append(" RECURSIVE");
                        }

                        // The trailing space here and the leading space of the next append give a
                        // double space, which the database accepts.
                        sb.Append($" VIEW { qualifiedViewName } ");
                    }
                    if (NameList != null)
                    {
                        sb.Append($" ({GetNameList()})");
                    }
                    if (OptionList != null)
                    {
                        sb.Append($" WITH ({GetOptionList()})");
                    }
                    sb.Append($" AS {GetSelectStatement()}");
                    if (CheckOption != null)
                    {
                        // CheckOption holds the CASCADED or LOCAL token, so its text fills the gap
                        // in WITH ... CHECK OPTION.
                        sb.Append($" WITH {CheckOption.GetText()} CHECK OPTION");
                    }
                    return sb.ToString();
                }
                else if (SelectStatement != null && !string.IsNullOrEmpty(qualifiedViewName))
                {
                    // Assume this a standalone select and return a regular view statement
                    var sb = new StringBuilder("CREATE OR REPLACE ");
                    if (temporary)
                    {
                        sb.Append("TEMPORARY ");
                    }
                    sb.Append("VIEW ");
                    sb.Append(qualifiedViewName);
                    sb.Append(" AS ");
                    sb.Append(GetSelectStatement());
                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            public string BuildCreateMaterializedViewStatement(string qualifiedViewName = null)
            {
                if (CreateMaterializedViewStatement != null)
                {
                    var sb = new StringBuilder();

                    // A new name replaces the parsed one entirely; otherwise the original schema
                    // and name text is reused as written.
                    if (!string.IsNullOrEmpty(qualifiedViewName))
                    {
                        sb.Append($"CREATE MATERIALIZED VIEW {qualifiedViewName}");
                    }
                    else
                    {
                        if (TableSchema != null)
                        {
                            sb.Append($"CREATE MATERIALIZED VIEW {GetTableSchema()}.{GetTableName()}");
                        }
                        else
                        {
                            sb.Append($"CREATE MATERIALIZED VIEW {GetTableName()}");
                        }
                    }
                    if (Columns != null)
                    {
                        sb.Append($" ({GetColumns()})");
                    }
                    if (TableSpaceName != null)
                    {
                        _ = sb.Append($" TABLESPACE {GetTableSpaceName()}");
                    }
                    _ = sb.Append($" AS {GetSelectStatement()}");
                    if (WithData != null)
                    {
                        // WITH NO DATA is written only when both the NO and DATA tokens were
                        // found; DATA alone gives WITH DATA, and with no DATA token neither clause
                        // is written.
                        if (WithNoData != null)
                        {
                            _ = sb.Append(" WITH NO DATA");
                        }
                        else
                        {
                            _ = sb.Append(" WITH DATA");
                        }
                    }

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Visit the create view statement.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override PostgreSQLParser.StmtContext VisitCreate_view_stmt([NotNull] PostgreSQLParser.Create_view_stmtContext context)
            {
                // The statement is stored before its select, since only the select setter derives
                // the where clause.
                CreateViewStatement = context;
                SelectStatement = context.select_stmt();
                return VisitChildren(context);
            }

            /// <summary>
            /// Visit the option list.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override PostgreSQLParser.StmtContext VisitOption_list([NotNull] PostgreSQLParser.Option_listContext context)
            {
                OptionList = context;
                return VisitChildren(context);
            }

            /// <summary>
            /// Visit the definition for materialized views.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override PostgreSQLParser.StmtContext VisitCreate_materialized_view_stmt([NotNull] PostgreSQLParser.Create_materialized_view_stmtContext context)
            {
                CreateMaterializedViewStatement = context;
                SelectStatement = context.select_stmt();
                return VisitChildren(context);
            }

            /// <summary>
            /// Visits the select statement. This one is the top level select statement as opposed to any embedded in that statement.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override PostgreSQLParser.StmtContext VisitSelect_stmt([NotNull] PostgreSQLParser.Select_stmtContext context)
            {
                // Only a select whose parent has rule index 1 becomes the top-level select; nested
                // selects inside it are visited but never replace the one already taken from the
                // view statement.
                if (context.Parent.RuleIndex == 1)
                {
                    SelectStatement = context;
                }
                return VisitChildren(context);
            }

            /// <summary>
            /// Get the original text of a specific portion of the SQL statement from a whole parse tree element.
            /// </summary>
            /// <param name="start">Start token</param>
            /// <param name="end">End token</param>
            private string GetText(string sql, IToken start, IToken end)
            {
                if (string.IsNullOrEmpty(sql) || start == null || end == null)
                {
                    return string.Empty;
                }
                // Token indexes are inclusive character offsets into the original text, so the
                // length adds one: a span starting at 10 and stopping at 24 yields 15 characters,
                // keeping the original spacing, quoting and comments.
                return sql.Substring(start.StartIndex, end.StopIndex - start.StartIndex + 1);
            }

            /// <summary>
            /// Extract the schema name and object name from an array of identifier terminals.
            /// </summary>
            /// <param name="identifiers"></param>
            /// <param name="schemaName"></param>
            /// <param name="objectName"></param>
            private void GetViewName(PostgreSQLParser.IdentifierContext[] identifiers, ref PostgreSQLParser.IdentifierContext schemaName, ref PostgreSQLParser.IdentifierContext objectName)
            {
                // A null array and an empty array both clear schema and name.
                switch (identifiers?.Length)
                {
                    case null:
                    case 0:
                        schemaName = null;
                        objectName = null;
                        break;
                    case 1:
                        schemaName = null;
                        objectName = identifiers[0];
                        break;
                    case 2:
                        schemaName = identifiers[0];
                        objectName = identifiers[1];
                        break;
                    // With three parts the first one is dropped and only the last two are kept as
                    // schema and object name. Any longer name matches no case and leaves both
                    // references unchanged.
                    case 3:
                        schemaName = identifiers[1];
                        objectName = identifiers[2];
                        break;
                }
            }
        }
    }
}
