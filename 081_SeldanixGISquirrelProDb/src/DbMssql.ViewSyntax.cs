/*
 * Parses SQL Server view definitions with the ScriptDom parser, rewrites them as CREATE VIEW or
 * ALTER VIEW scripts, test-runs them and executes them against the connection.
 * TryAnalyzeViewDefinition splits one CREATE VIEW, ALTER VIEW or SELECT statement into view
 * schema, view name, regenerated SELECT text and WHERE clause. ComposeViewDefinition turns such
 * input into a CREATE or ALTER script for a chosen view name, choosing between the two by whether
 * the view already exists. CreateView executes the script that ComposeViewDefinition returns.
 * VerifySyntax creates the query as a throwaway view, checks its columns, drops it and reports any
 * problems as text.
 */
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.TransactSql.ScriptDom;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Database class for database type <see cref="DatabaseType.MssqlSpatial"/> and <see cref="DatabaseType.MssqlNonSpatial"/>.
    /// </summary>
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <inheritdoc/>
        public override bool TryAnalyzeViewDefinition(string sql, out bool? isCreateStmt, out string? viewSchema, out string? viewName, out string? selectStatement, out string? whereClause)
        {
            // An empty or null string skips every step and falls through to the final block, which
            // clears all outputs and returns false.
            if (!string.IsNullOrEmpty(sql))
            {
                (TSqlParser? sqlParser, SqlScriptGenerator? sqlScriptGenerator) = CreateSqlParserAndGenerator();
                if (sqlParser is not null && sqlScriptGenerator is not null)
                {
                    using var reader = new StringReader(sql);
                    // Parsing only builds a syntax tree; nothing is sent to the server. Any
                    // reported parse error makes the whole analysis fail.
                    var fragment = sqlParser.Parse(reader, out var errors);
                    if (errors?.Any() != true && fragment is TSqlScript s)
                    {
                        // Only a script with exactly one batch that holds exactly one statement is
                        // analyzed. A second statement, or a GO separator that starts another
                        // batch, leads to a false result.
                        if (s.Batches?.Count == 1)
                        {
                            if (s.Batches[0].Statements?.Count == 1)
                            {
                                var stmt = s.Batches[0].Statements[0];
                                if (stmt is not null)
                                {
                                    // For CREATE VIEW the schema and name come straight from the
                                    // identifiers. An unqualified name such as "CREATE VIEW v AS
                                    // ..." yields viewSchema null and viewName "v".
                                    if (stmt is CreateViewStatement csv)
                                    {
                                        isCreateStmt = true;
                                        if (csv.SchemaObjectName is not null)
                                        {
                                            viewSchema = csv.SchemaObjectName.SchemaIdentifier?.Value;
                                            viewName = csv.SchemaObjectName.BaseIdentifier?.Value;
                                        }
                                        else
                                            viewSchema = viewName = null;
                                        // The SELECT text is regenerated from the syntax tree, not
                                        // cut out of the input, so its formatting follows the
                                        // generator rather than the caller.
                                        sqlScriptGenerator.GenerateScript(csv.SelectStatement, out selectStatement);
                                        // A WHERE clause is reported only when the query
                                        // expression is a plain query specification. A UNION or a
                                        // parenthesized query yields a different expression type,
                                        // and whereClause stays null even if its parts filter
                                        // rows.
                                        if (csv.SelectStatement.QueryExpression is QuerySpecification qs && qs.WhereClause is not null)
                                            sqlScriptGenerator.GenerateScript(qs.WhereClause, out whereClause);
                                        else
                                            whereClause = null;
                                        return true;
                                    }
                                    else if (stmt is AlterViewStatement avs)
                                    {
                                        // ALTER VIEW is handled like CREATE VIEW, but isCreateStmt
                                        // is false so callers can tell the two apart.
                                        isCreateStmt = false;
                                        if (avs.SchemaObjectName is not null)
                                        {
                                            viewSchema = avs.SchemaObjectName.SchemaIdentifier?.Value;
                                            viewName = avs.SchemaObjectName.BaseIdentifier?.Value;
                                        }
                                        else
                                            viewSchema = viewName = null;
                                        sqlScriptGenerator.GenerateScript(avs.SelectStatement, out selectStatement);
                                        if (avs.SelectStatement.QueryExpression is QuerySpecification qs && qs.WhereClause is not null)
                                            sqlScriptGenerator.GenerateScript(qs.WhereClause, out whereClause);
                                        else
                                            whereClause = null;
                                        return true;
                                    }
                                    else if(stmt is SelectStatement sst)
                                    {
                                        // A bare SELECT carries no view name, so isCreateStmt is
                                        // null, which marks neither CREATE nor ALTER.
                                        isCreateStmt = null;
                                        viewSchema = viewName = null;
                                        sqlScriptGenerator.GenerateScript(sst, out selectStatement);
                                        if (sst.QueryExpression is QuerySpecification qs && qs.WhereClause is not null) 
                                            sqlScriptGenerator.GenerateScript(qs.WhereClause, out whereClause);
                                        else
                                            whereClause = null;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached for empty input, parse errors, more than one batch or statement, or any
            // other statement kind such as INSERT.
            isCreateStmt = null;
            viewSchema = viewName = selectStatement = whereClause = null;
            return false;
        }

        /// <inheritdoc/>
        public override Tuple<string?, bool> ComposeViewDefinition(string sql, string? viewSchema, string viewName, bool newView)
        {
            // Without SQL text or a target view name nothing is composed, and the result is (null,
            // newView) with the caller's flag unchanged.
            if (!string.IsNullOrEmpty(sql) && !string.IsNullOrEmpty(viewName))
            {
                // An empty schema falls back to the user's default schema, or to the global
                // default when no user default is known.
                if (string.IsNullOrEmpty(viewSchema))
                    viewSchema = _userDefaultSchema ?? GlobalDefaultSchema;
                // The caller's newView value is replaced here by a live existence check. A missing
                // view leads to a CREATE script, an existing one to an ALTER script.
                newView = !ObjectExists(ObjectTypes.View, viewSchema, viewName);
                (TSqlParser? sqlParser, SqlScriptGenerator? sqlScriptGenerator) = CreateSqlParserAndGenerator();
                if (sqlParser is not null && sqlScriptGenerator is not null)
                {
                    try
                    {
                        using var reader = new StringReader(sql);
                        var stmt = sqlParser.Parse(reader, out var errors);
                        // As in TryAnalyzeViewDefinition, only a single batch with a single
                        // statement is accepted.
                        if (errors?.Any() != true && stmt is TSqlScript s)
                        {
                            if (s.Batches?.Count == 1)
                            {
                                if (s.Batches[0].Statements?.Count == 1)
                                {
                                    var stmt0 = s.Batches[0].Statements[0];
                                    if (stmt0 is not null)
                                    {
                                        // A bare SELECT is kept in qs and wrapped later. For
                                        // CREATE or ALTER input qs stays null, and csv or avs is
                                        // set only when the statement fits the existence check.
                                        var qs = stmt0 as SelectStatement;
                                        CreateViewStatement? csv = null;
                                        AlterViewStatement? avs = null;

                                        if (qs is null)
                                        {
                                            if (stmt0 is CreateViewStatement csv0)
                                            {
                                                // A CREATE VIEW is used only when the target view
                                                // does not exist yet. For an existing view csv stays
                                                // null and the ALTER branch below is taken instead.
                                                if (newView && csv0.SchemaObjectName is not null)
                                                {
                                                    csv = csv0;
                                                    // The statement is renamed to the target when its
                                                    // name or schema differs, compared
                                                    // case-insensitively. For example, "CREATE VIEW x AS
                                                    // ..." composed for dbo.v becomes a CREATE VIEW of
                                                    // dbo.v.
                                                    if (!string.Equals(csv.SchemaObjectName.BaseIdentifier?.Value, viewName, StringComparison.OrdinalIgnoreCase)
                                                      || !string.Equals(csv.SchemaObjectName.SchemaIdentifier?.Value, viewSchema, StringComparison.OrdinalIgnoreCase))
                                                        csv.SchemaObjectName = sqlParser.ParseSchemaObjectName(new StringReader(QualifyTableName(viewSchema, viewName)), out errors);
                                                }
                                            }
                                            else
                                            {
                                                // An ALTER VIEW is used only when the view exists
                                                // and its name matches the target. An ALTER aimed at
                                                // some other view is not redirected.
                                                if (stmt0 is AlterViewStatement avs0 && !newView && avs0.SchemaObjectName is not null)
                                                {
                                                    if (string.Equals(avs0.SchemaObjectName.BaseIdentifier?.Value, viewName, StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        // The schema must either be omitted or match. An
                                                        // unqualified "ALTER VIEW v" passes this test and is
                                                        // then given the resolved schema by the rename
                                                        // below, because a null schema never equals
                                                        // viewSchema.
                                                        if (avs0.SchemaObjectName.SchemaIdentifier is null || string.Equals(avs0.SchemaObjectName.SchemaIdentifier.Value, viewSchema, StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            avs = avs0;
                                                            if (!string.Equals(avs.SchemaObjectName.BaseIdentifier?.Value, viewName, StringComparison.OrdinalIgnoreCase)
                                                              || !string.Equals(avs.SchemaObjectName.SchemaIdentifier?.Value, viewSchema, StringComparison.OrdinalIgnoreCase))
                                                                avs.SchemaObjectName = sqlParser.ParseSchemaObjectName(new StringReader(QualifyTableName(viewSchema, viewName)), out errors);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        if (newView)
                                        {
                                            if (csv is null && qs is not null)
                                            {
                                                csv = new CreateViewStatement();
                                                csv.SelectStatement = qs;
                                                // ParseSchemaObjectName sets errors, so the check
                                                // below also catches a qualified name that fails to
                                                // parse.
                                                csv.SchemaObjectName = sqlParser.ParseSchemaObjectName(new StringReader(QualifyTableName(viewSchema, viewName)), out errors);
                                            }

                                            // This errors value comes from the main parse, or from
                                            // the last name parse when one ran.
                                            if (errors?.Any() != true)
                                            {
                                                // On success the tuple holds the generated CREATE
                                                // VIEW text and true.
                                                sqlScriptGenerator.GenerateScript(csv, out var sqlNew, out errors);
                                                if (errors?.Any() != true)
                                                    return Tuple.Create<string?, bool>(sqlNew, newView);
                                            }
                                        }
                                        else
                                        {
                                            // The view exists, so a bare SELECT is wrapped in a
                                            // new ALTER VIEW of the resolved schema and name.
                                            if (avs is null && qs is not null)
                                            {
                                                avs = new AlterViewStatement();
                                                avs.SelectStatement = qs;
                                                avs.SchemaObjectName = sqlParser.ParseSchemaObjectName(new StringReader(QualifyTableName(viewSchema, viewName)), out errors);
                                            }

                                            if (errors?.Any() != true)
                                            {
                                                // On success the tuple holds the generated ALTER
                                                // VIEW text and false.
                                                sqlScriptGenerator.GenerateScript(avs, out var sqlAlt, out errors);
                                                if (errors?.Any() != true)
                                                    return Tuple.Create<string?, bool>(sqlAlt, newView);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while parsing or generating is swallowed, so that a
                        // failure reaches the caller only as a null script.
                        ;
                    }
                }
            }
            // A null first item means no script could be built. The second item is the
            // existence-based flag once the name check has run.
            return Tuple.Create<string?, bool>(null, newView);
        }

        /// <inheritdoc/>
        public override string VerifySyntax(string? sql)
        {
            // A non-empty result is always an error text. An empty string means the query made a
            // valid view with an id column and a geometry column.
            if (!string.IsNullOrEmpty(sql))
            {
                // These flags choose which checks run on the named view. A bare SELECT leaves both
                // false, so no name checks are made.
                bool isCreateStmt = false, isAlterStmt = false;
                string? viewSchema = null, viewName = null, tempSchema = null, tempName = null, sqlTest = null;

                (TSqlParser? sqlParser, SqlScriptGenerator? sqlScriptGenerator) = CreateSqlParserAndGenerator();

                if (sqlParser is not null && sqlScriptGenerator is not null)
                {
                    using (var reader = new StringReader(sql))
                    {
                        var stmt = sqlParser.Parse(reader, out var errors);
                        // Parse errors are returned at once, one message per line, without any
                        // database access.
                        if (errors?.Any() == true)
                            return string.Join("\n", errors.Select(e => e.Message).ToArray());

                        if (stmt is TSqlScript s)
                        {
                            if (s.Batches?.Count == 1)
                            {
                                if (s.Batches[0].Statements?.Count == 1)
                                {
                                    var stmt0 = s.Batches[0].Statements[0];
                                    if (stmt0 is not null)
                                    {
                                        // A fresh CREATE VIEW is built for the test. The
                                        // ViewOptions, Columns and WithCheckOption of CREATE or
                                        // ALTER input are copied over, so the test view behaves
                                        // like the real one.
                                        var csv = new CreateViewStatement();
                                        var qs = stmt0 as SelectStatement;
                                        if (qs is null)
                                        {
                                            var csvx = stmt0 as CreateViewStatement;
                                            if (csvx is not null)
                                            {
                                                isCreateStmt = true;
                                                if (csvx.SchemaObjectName is not null)
                                                {
                                                    viewSchema = csvx.SchemaObjectName.SchemaIdentifier?.Value;
                                                    viewName = csvx.SchemaObjectName.BaseIdentifier?.Value;
                                                }
                                                // Only the SELECT and the view settings are reused.
                                                // The user's view name is kept in viewSchema and
                                                // viewName for the existence checks, and the test
                                                // view gets its own name.
                                                qs = csvx.SelectStatement;
                                                foreach (var option in csvx.ViewOptions)
                                                    csv.ViewOptions.Add(option);
                                                foreach (var col in csvx.Columns)
                                                    csv.Columns.Add(col);
                                                csv.WithCheckOption = csvx.WithCheckOption;
                                            }
                                            else
                                            {
                                                var avsx = stmt0 as AlterViewStatement;
                                                if (avsx is not null)
                                                {
                                                    isAlterStmt = true;
                                                    if (avsx.SchemaObjectName is not null)
                                                    {
                                                        viewSchema = avsx.SchemaObjectName.SchemaIdentifier?.Value;
                                                        viewName = avsx.SchemaObjectName.BaseIdentifier?.Value;
                                                    }
                                                    qs = avsx.SelectStatement;
                                                    foreach (var option in avsx.ViewOptions)
                                                        csv.ViewOptions.Add(option);
                                                    foreach (var col in avsx.Columns)
                                                        csv.Columns.Add(col);
                                                    csv.WithCheckOption = avsx.WithCheckOption;
                                                }
                                            }
                                        }
                                        // Reached when the single statement is neither SELECT,
                                        // CREATE VIEW nor ALTER VIEW.
                                        if (qs is null)
                                            return Properties.Resources.ErrorViewDefiniton;

                                        tempSchema = _userDefaultSchema ?? GlobalDefaultSchema;
                                        // A new GUID gives every test run its own view name, so
                                        // that it cannot clash with an existing object or with
                                        // another check running at the same time.
                                        tempName = "arcsql_temp_" + Guid.NewGuid().ToString("D");
                                        csv.SelectStatement = qs;
                                        csv.SchemaObjectName = sqlParser.ParseSchemaObjectName(new StringReader(QualifyTableName(tempSchema, tempName)), out _);
                                        // The test view is forced to be non-materialized, so that
                                        // only an ordinary view is created.
                                        csv.IsMaterialized = false;
                                        // The generator can still fail here, for example on a
                                        // copied option it cannot script, and its messages are
                                        // returned as the result.
                                        sqlScriptGenerator.GenerateScript(csv, out sqlTest, out errors);
                                        if (errors?.Any() == true)
                                            return string.Join("\n", errors.Select(e => e.Message).ToArray());
                                    }
                                }
                            }
                        }
                    }
                }

                // The earlier connection state is saved so that the connection is closed
                // afterwards only if it was closed before.
                var connState = Connection?.State ?? System.Data.ConnectionState.Closed;
                try
                {
                    OpenConnectionInternal();
                    // newTransaction tells whether this call started the transaction. Only then
                    // does it commit or roll back here; otherwise the surrounding transaction is
                    // left to its owner.
                    var cmd = CreateCommand(out bool newTransaction, true);
                    try
                    {
                        var errors = new StringBuilder();
                        try
                        {
                            // An ALTER needs a named view that exists. Both failures roll back the
                            // transaction this method started before returning a message.
                            if (isAlterStmt)
                            {
                                if (string.IsNullOrEmpty(viewName))
                                {
                                    if (newTransaction)
                                        RollbackTransaction();
                                    return Properties.Resources.ErrorMessageNoViewName;
                                }
                                if (!ObjectExists(ObjectTypes.View, viewSchema, viewName!))
                                {
                                    if (newTransaction)
                                        RollbackTransaction();
                                    return string.Format(Properties.Resources.ErrorMessageViewDoesNoExist, QualifyTableName(viewSchema, viewName!));
                                }
                            }
                            else if (isCreateStmt)
                            {
                                if (string.IsNullOrEmpty(viewName))
                                {
                                    if (newTransaction)
                                        RollbackTransaction();
                                    return "No view name supplied.";
                                }
                                // A CREATE must not reuse the name of any existing object checked
                                // under ObjectTypes.Both, not just an existing view.
                                if (ObjectExists(ObjectTypes.Both, viewSchema, viewName!))
                                {
                                    if (newTransaction)
                                        RollbackTransaction();
                                    return string.Format(Properties.Resources.ErrorMessageViewExists, QualifyTableName(viewSchema, viewName!));
                                }
                            }

                            // Creating the temporary view is what makes the server fully check the
                            // query: unknown tables, columns and type errors surface here as
                            // exceptions.
                            cmd.CommandText = sqlTest;
                            cmd.ExecuteNonQuery();

                            // The column list is read back from the created view, which is how the
                            // id and geometry columns are found without running the query itself.
                            var columns = GetColumns(tempSchema!, tempName!);

                            // Missing columns are collected as messages instead of stopping, so
                            // one result can report both an absent id column and an absent
                            // geometry column.
                            if (columns.Count(ci => ci.SpecialColumn == SpecialColumn.Id) == 0)
                                errors.AppendLine(Properties.Resources.ErrorMessageViewNoIntKeyColumn);
                            if (columns.Count(ci => ci.SpecialColumn == SpecialColumn.Geometry) == 0)
                                errors.AppendLine(Properties.Resources.ErrorMessageViewNoGeometryColumn);

                            // The temporary view is dropped inside the same transaction, so that
                            // after a commit nothing of it remains.
                            cmd.CommandText = $"DROP VIEW {QualifyTableName(tempSchema, tempName!)}";
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch
                            {
                                // "@@@" marks a failed DROP. If nothing else has been collected,
                                // the catch below leaves the exception message out of the result.
                                errors.Append("@@@");
                                throw;
                            }

                            if (newTransaction)
                                CommitTransaction();
                        }
                        catch (Exception ex)
                        {
                            // The exception text is added unless the collected text is exactly the
                            // marker. For example, a failed CREATE adds its message, while a lone
                            // DROP failure leaves "@@@" in the result.
                            if (!string.Equals(errors.ToString(), "@@@", StringComparison.Ordinal))
                                errors.AppendLine(ex.Message);
                            // Rolling back this call's own transaction also removes the temporary
                            // view if it was created but not dropped. Inside a caller's
                            // transaction the exception is passed on instead.
                            if (newTransaction)
                                RollbackTransaction();
                            else
                                throw;
                        }
                        finally
                        {
                            // This runs on every exit from the inner block, including the early
                            // returns after a failed name check.
                            if (connState == System.Data.ConnectionState.Closed)
                                CloseConnection();
                        }
                        // Column warnings collected on a successful run are returned together; an
                        // empty builder means success.
                        return errors.ToString();
                    }
                    finally
                    {
                        cmd?.Dispose();
                    }
                }
                catch (Microsoft.Data.SqlClient.SqlException)
                {
                    // A SqlException reaching this handler, such as one from opening the
                    // connection, is reported as a missing database connection.
                    return Properties.Resources.ErrorNoDatabaseConnection;
                }
                catch(Exception ex)
                {
                    return ex.Message;
                }

            }
            // Returned for null or empty input.
            return Properties.Resources.ErrorMessageNoSqlSource;
        }

        /// <inheritdoc/>
        public override string CreateView(string sql, string viewSchema, string viewName)
        {
            // Both checks run before any connection is opened and return an error text instead of
            // throwing.
            if (string.IsNullOrEmpty(sql))
                return Properties.Resources.ErrorMessageNoSqlSource;
            if (string.IsNullOrEmpty(viewName))
                return Properties.Resources.ErrorMessageNoViewName;

            // The earlier state decides in the finally block whether the connection is closed
            // again.
            var connState = Connection?.State ?? System.Data.ConnectionState.Closed;
            try
            {
                OpenConnectionInternal();
                // The command is created with false here, unlike the true used in VerifySyntax.
                var cmd = CreateCommand(out bool newTransaction, false);
                try
                {
                    // Whitespace-only schemas are also replaced by the default, unlike the
                    // empty-only check in ComposeViewDefinition.
                    if (string.IsNullOrWhiteSpace(viewSchema))
                        viewSchema = _userDefaultSchema ?? GlobalDefaultSchema;

                    (sql, newTransaction) = ComposeViewDefinition(sql, viewSchema, viewName, true);
                    // ComposeViewDefinition has replaced sql with a generated CREATE or ALTER
                    // script, chosen by whether the view exists. Null means the input could not be
                    // turned into a single view definition.
                    if (!string.IsNullOrEmpty(sql))
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                        // An empty string signals success to the caller, as in VerifySyntax.
                        return string.Empty;
                    }
                    else
                    {
                        return Properties.Resources.ErrorMessageSqlInvalid;
                    }
                }
                catch (Exception ex)
                {
                    // Inside a transaction the exception is rethrown to the handlers below, where
                    // a SqlException turns into the connection error message and any other
                    // exception into its own message. Without a transaction the message is
                    // returned directly.
                    if (cmd.Transaction is not null)
                        throw;
                    return ex.Message;
                }
                finally
                {
                    cmd?.Dispose();
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException)
            {
                return Properties.Resources.ErrorNoDatabaseConnection;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // A connection opened only for this call is closed again, on success and on
                // failure alike.
                if (connState == System.Data.ConnectionState.Closed)
                    CloseConnection();
            }
        }
    }
}
