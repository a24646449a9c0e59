/*
 * Handles PostgreSQL views and identifiers: it checks whether a table or view can be edited,
 * extracts and rebuilds view SQL with an ANTLR PostgreSQL grammar, test-creates views, formats
 * names, converts parameter values and builds commands. Every parse goes through
 * TryAnalyzeViewDefinitionInternal, whose visitor supplies the SELECT text, WHERE clause, view
 * name and a rebuilt CREATE statement. Commands come from CreateCommand, which enlists them in the
 * shared _dbTransaction whenever one exists. Methods that touch the server open the connection
 * with OpenConnectionInternal and close it afterwards only when it was not open on entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;
using PostgreSqlParser;
using Seldanix.GISquirrel.Pro.Db.Properties;

namespace Seldanix.GISquirrel.Pro.Db
{
	public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
	{
		#region Methods

		#region Overrides

		/// <summary>
		/// Returns true only when the object can be edited and the current role holds every needed
		/// privilege. Views must first pass the updatability query, then tables and views both go
		/// through the privilege query. Because the result is read from reason, and reason is only
		/// overwritten when a check fails, a non-empty value passed in makes the method return
		/// false.
		/// </summary>
		public override bool IsUpdatable(string schemaName, string objectName, ref string reason)
		{
			// Captured before anything opens the connection so the finally block knows whether to
			// close it again.
			var connectionState = Connection?.State ?? ConnectionState.Closed;

			try
			{
				if (Connection == null)
				{
					reason = Resources.ErrorNoDatabaseConnection;
					return false;
				}

				if (string.IsNullOrEmpty(objectName))
				{
					reason = Resources.ErrorNoObjectName;
					return false;
				}

				if (string.IsNullOrEmpty(schemaName))
				{
					schemaName = _userDefaultSchema;
				}

				OpenConnectionInternal();

				if ((Connection.State & ConnectionState.Open) != ConnectionState.Open)
				{
					reason = Resources.ErrorOpenDatabaseConnection;
					return false;
				}

				// Tables skip the view updatability query and go straight to the privilege check.
				var isTable = ObjectExists(ObjectTypes.Table, schemaName, objectName);

				using (var cmd = CreateCommand(out _))
				{
					var parameterSchemaName = CreateParameter("schemaName", NpgsqlDbType.Varchar, schemaName);
					var parameterObjectName = CreateParameter("objectName", NpgsqlDbType.Varchar, objectName);

					cmd.Parameters.Add(parameterSchemaName);
					cmd.Parameters.Add(parameterObjectName);

					if (!isTable)
					{
						// True when cte yields exactly one distinct pair of this view (or
						// materialized view) and a relation its rewrite rule depends on, or when
						// INSTEAD OF triggers and DO INSTEAD rules together cover INSERT, UPDATE
						// and DELETE. For example, an INSTEAD OF INSERT trigger plus DO INSTEAD
						// rules for UPDATE and DELETE gives n = 1 + 1 + 1 = 3 and true. A view
						// joining two tables with only insert and update handlers gives two cte
						// rows and n = 2, so false.
						cmd.CommandText =
							"WITH " +
							$"cte AS (SELECT DISTINCT nv.nspname,v.relname,nt.nspname,t.relname FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt WHERE nv.oid = v.relnamespace AND v.relkind IN ('v','m') AND v.oid = dv.refobjid AND dv.refclassid = ('pg_class'::regclass)::oid AND dv.classid = ('pg_rewrite'::regclass)::oid AND dv.deptype = 'i' AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = ('pg_rewrite'::regclass)::oid AND dt.refclassid = ('pg_class'::regclass)::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND t.relkind = ANY(ARRAY['r','v','m','f']) AND nv.nspname = {parameterSchemaName.ParameterName} AND v.relname = {parameterObjectName.ParameterName} )," +
							// ⬆️☝️ Are there matching dependencies where the classid and refclassid of both dependencies is the relation itself? If so, we might be a complete or partial view

							$"ctet AS (SELECT pg_get_triggerdef(t.oid, false) as tdef FROM pg_trigger t JOIN pg_class c ON t.tgrelid = c.oid JOIN pg_namespace nsp ON c.relnamespace = nsp.oid WHERE nsp.nspname = {parameterSchemaName.ParameterName} AND c.relname = {parameterObjectName.ParameterName})," +
							// ⬆️☝️ Get the trigger definitions

							$"cter AS (SELECT pg_get_ruledef(r.oid, false) AS rdef FROM pg_rewrite r JOIN pg_class c ON r.ev_class = c.oid JOIN pg_namespace nsp ON c.relnamespace = nsp.oid WHERE nsp.nspname = {parameterSchemaName.ParameterName} AND c.relname = {parameterObjectName.ParameterName})," +
							// ⬆️☝️ Get the rule definitions

							"ctetsum AS (SELECT sum(CASE WHEN tdef ~* 'INSTEAD\\s+OF\\s+(.+)*(OR\\s+)*INSERT\\s' THEN 1 ELSE 0 END) AS ni,sum(CASE WHEN tdef ~* 'INSTEAD\\s+OF\\s+(.+)*(OR\\s+)*UPDATE\\s' THEN 1 ELSE 0 END) AS nu,sum(CASE WHEN tdef ~* 'INSTEAD\\s+OF\\s+(.+)*(OR\\s+)*DELETE\\s' THEN 1 ELSE 0 END) AS nd FROM ctet)," +
							// ⬆️☝️ Sum "instead of" triggers by type of DML

							"ctersum AS (SELECT SUM(CASE WHEN rdef ~* 'ON\\s+INSERT\\s+TO\\s+\\S+\\s+(WHERE.+)*DO\\s+INSTEAD\\s*\\(*' THEN 1 ELSE 0 END) AS ni,sum(CASE WHEN rdef ~* 'ON\\s+UPDATE\\s+TO\\s+\\S+\\s+(WHERE.+)*DO\\s+INSTEAD\\s*\\(*' THEN 1 ELSE 0 END) AS nu,sum(CASE WHEN rdef ~* 'ON\\s+DELETE\\s+TO\\s+\\S+\\s+(WHERE.+)*DO\\s+INSTEAD\\s*\\(*' THEN 1 ELSE 0 END) AS nd FROM cter)," +
							// ⬆️☝️ Sum "instead" rules by type of DML

							"cte2 AS (SELECT CASE WHEN coalesce(ctetsum.ni, 0) + coalesce(ctersum.ni, 0) > 0 THEN 1 ELSE 0 END + CASE WHEN coalesce(ctetsum.nu, 0) + coalesce(ctersum.nu, 0) > 0 THEN 1 ELSE 0 END + CASE WHEN coalesce(ctetsum.nd, 0) + coalesce(ctersum.nd, 0) > 0 THEN 1 ELSE 0 END AS n FROM ctetsum,ctersum) " +
							// ⬆️☝️ Combine counts of "instead" triggers and rules

							"SELECT (SELECT CASE WHEN count(*) = 1 THEN true ELSE false END FROM cte) OR (SELECT n = 3 FROM cte2) AS is_updatable";
						// ⬆️☝️ If we have a complete view, return true, otherwise determine if we have a partial view

						var result = cmd.ExecuteScalar();

						// A null, DBNull or false scalar all count as not updatable.
						if (result == null || result == DBNull.Value || !(bool)result)
						{
							reason = "View " + QualifyTableName(schemaName, objectName, true) + " is not updatable.";
							return false;
						}
					}

					// Returns one row for the relation itself (attnum 0) and one per live column
					// (attnum > 0, not dropped), keeping only rows missing a privilege. Column
					// rows carry can_delete false, so DELETE is judged only on the relation row,
					// which sorts first.
					cmd.CommandText =
						"WITH " +
						"cte AS (SELECT n.nspname || '.' || c.relname AS objname,has_table_privilege(quote_ident(n.nspname) || '.' || quote_ident(c.relname),'update') AS can_update,has_table_privilege(quote_ident(n.nspname) || '.' || quote_ident(c.relname),'insert') AS can_insert,has_table_privilege(quote_ident(n.nspname) || '.' || quote_ident(c.relname),'delete') AS can_delete,0 AS attnum FROM  pg_class c JOIN pg_namespace n ON c.relnamespace = n.oid " +
						$"WHERE n.nspname = {parameterSchemaName.ParameterName} AND c.relname = {parameterObjectName.ParameterName} " +
						$"UNION SELECT a.attname AS objname,has_column_privilege(quote_ident(n.nspname) || '.' || quote_ident(c.relname),a.attname,'update') AS can_update,has_column_privilege(quote_ident(n.nspname) || '.' || quote_ident(c.relname),a.attname,'insert') AS can_insert,false AS can_delete,a.attnum FROM pg_attribute a JOIN pg_class c ON a.attrelid = c.oid JOIN pg_namespace n ON c.relnamespace = n.oid WHERE a.attnum > 0 AND NOT a.attisdropped AND n.nspname = {parameterSchemaName.ParameterName} AND c.relname = {parameterObjectName.ParameterName}) " +
						"SELECT objname,can_update,can_insert,can_delete,attnum FROM cte WHERE NOT can_update OR NOT can_insert OR (attnum = 0 AND NOT can_delete) ORDER BY attnum";

					var reasons = new List<string>();

					using (var dataTable = new DataTable())
					{
						using (var da = new NpgsqlDataAdapter(cmd))
						{
							da.Fill(dataTable);

							foreach (DataRow row in dataTable.Rows)
							{
								if (!row.Field<bool>("can_update"))
								{
									reasons.Add(string.Format("UPDATE\t{0}", row.Field<string>("objname")));
								}

								if (!row.Field<bool>("can_insert"))
								{
									reasons.Add(string.Format("INSERT\t{0}", row.Field<string>("objname")));
								}

								if (row.Field<int>("attnum") == 0 && !row.Field<bool>("can_delete"))
								{
									reasons.Add(string.Format("DELETE\t{0}", row.Field<string>("objname")));
								}
							}
						}

						if (reasons.Count > 0)
						{
							// The header is the singular or plural resource text, and each entry
							// such as "UPDATE<tab>schema.table" is appended after it with a line
							// terminator.
							reason = reasons
								.Aggregate(
									new StringBuilder(
										reasons.Count > 1
										? Resources.ErrorObjectPermissions
										: Resources.ErrorObjectPermission),
									(sb, s) =>
										sb.AppendLine(s))
								.ToString();
						}
					}
				}

				return string.IsNullOrEmpty(reason);

			}
			catch
			{
				// Since we're already in commit/rollback mode in the caller AND
				// we want to recycle this DbTransaction in case of errors, we'll rethrow.
				if (_dbTransaction != null)
				{
					// Otherwise any failure returns false with reason left as it was.
					throw;
				}

				return false;
			}
			finally
			{
				// Only a connection that was closed on entry and is now open is closed, and errors
				// from Close are swallowed.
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
							// ignored
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the stored definition, parses it and rebuilds a permanent CREATE statement under
		/// the quoted, schema-qualified name. Returns an empty string when the definition does not
		/// parse.
		/// </summary>
		public override string GetViewDefinition(string viewSchema, string viewName)
		{
			return
				(TryAnalyzeViewDefinitionInternal(GetViewDefinitionRaw(viewSchema, viewName), out var visitor, out _, out _))
				? visitor.BuildCreateStatement(QualifyTableName(viewSchema, viewName, true), temporary: false)
				: string.Empty;
		}

		public override string GetViewSelectStatement(string viewSchema, string viewName)
		{
			return GetViewSelectStatement(GetViewDefinitionRaw(viewSchema, viewName));
		}

		/// <summary>
		/// Returns an empty string rather than null when the SQL does not parse.
		/// </summary>
		public override string GetViewSelectStatement(string sql)
		{
			return
				(TryAnalyzeViewDefinition(
					sql,
					out _,
					out _,
					out _,
					out var selectStatement,
					out _))
				? selectStatement
				: string.Empty;
		}

		/// <summary>
		/// A bare SELECT leaves isCreateStmt null and the names null. The other branch runs when a
		/// CREATE VIEW or CREATE MATERIALIZED VIEW was found, or when no SELECT was found, and sets
		/// isCreateStmt true with unquoted schema and view names. On parse failure every out value
		/// is null.
		/// </summary>
		public override bool TryAnalyzeViewDefinition(string sql, out bool? isCreateStmt, out string viewSchema, out string viewName, out string selectStatement, out string whereClause)
		{
			if (TryAnalyzeViewDefinitionInternal(sql, out var visitor, out _, out _))
			{
				if ((visitor.CreateViewStatement == null && visitor.CreateMaterializedViewStatement == null) &&
				    visitor.SelectStatement != null)
				{
					isCreateStmt = default(bool?);
					viewSchema = null;
					viewName = null;
					selectStatement = visitor.GetSelectStatement();
					whereClause = visitor.GetWhereClause();
				}
				else
				{
					isCreateStmt = true;
					viewSchema = UnquoteIdentifier(visitor.GetViewSchema());
					viewName = UnquoteIdentifier(visitor.GetViewName());
					selectStatement = visitor.GetSelectStatement();
					whereClause = visitor.GetWhereClause();
				}

				return true;
			}

			isCreateStmt = default(bool?);
			viewSchema = null;
			viewName = null;
			selectStatement = null;
			whereClause = null;
			return false;
		}

		/// <summary>
		/// Whenever sql and viewName are both non-empty, the incoming newView is replaced by an
		/// existence check for the view. Otherwise it is passed back unchanged, with null SQL. A
		/// missing schema falls back to the user's default schema, then to the global default. Null
		/// SQL is also returned when parsing fails.
		/// </summary>
		public override Tuple<string, bool> ComposeViewDefinition(string sql, string viewSchema, string viewName, bool newView)
		{
			if (!string.IsNullOrEmpty(sql) && !string.IsNullOrEmpty(viewName))
			{
				if (string.IsNullOrEmpty(viewSchema))
				{
					viewSchema = _userDefaultSchema ?? GlobalDefaultSchema;
				}

				newView = !ObjectExists(ObjectTypes.View, viewSchema, viewName);

				if (TryAnalyzeViewDefinitionInternal(sql, out var visitor, out _, out _))
				{
					sql = visitor.BuildCreateStatement(QualifyTableName(viewSchema, viewName, true), temporary: false);

					return Tuple.Create(
						sql,
						newView);
				}
			}

			return Tuple.Create<string, bool>(null, newView);
		}

		/// <summary>
		/// Returns null on success and a message otherwise. The SQL must parse, run as a temporary
		/// view on the server, and yield at least one Id column and one Geometry column.
		/// </summary>
		public override string VerifySyntax(string sql)
		{
			if (sql != null)
			{
				if (TryAnalyzeViewDefinitionInternal(sql, out var visitor, out _, out _))
				{
					if (Connection != null)
					{
						var connectionState = Connection.State;
						var commitTransaction = false;

						try
						{
							OpenConnectionInternal();

							// The "N" format gives 32 hex digits without hyphens, so the name is a
							// valid unquoted identifier that will not clash with other calls.
							var tempViewName = $"arcsql_temp_{Guid.NewGuid():N}";

							// commitTransaction comes back true only when this call started the
							// transaction, so only then does it commit or roll back.
							using (var cmd = CreateCommand(out commitTransaction, true, visitor.BuildCreateStatement(tempViewName, temporary: true)))
							{
								cmd.ExecuteNonQuery();	// throws, e.g., ambiguous columns

								var columns = GetColumns(null, tempViewName);

								// The view is dropped before the column checks so a failed check
								// does not leave it behind.
								cmd.CommandText = $"DROP VIEW {tempViewName}";
								cmd.ExecuteNonQuery();

								var objectIdFieldCount = columns.Count(ci => ci.SpecialColumn == SpecialColumn.Id);
								if (objectIdFieldCount == 0)
								{
									throw new Exception(Resources.ErrorViewNoIntegerKeyColumn);
								}

								var geomFieldCount = columns.Count(ci => ci.SpecialColumn == SpecialColumn.Geometry);
								if (geomFieldCount == 0)
								{
									throw new Exception(Resources.ErrorViewNoGeometryColumn);
								}

								if (commitTransaction)
								{
									CommitTransaction();
								}

								return null;
							}
						}
						catch (Exception e)
						{
							if (commitTransaction)
							{
								RollbackTransaction();
							}

							// Server errors, such as ambiguous columns, and the key or geometry
							// checks all end here, with the exception text after the resource
							// message.
							return Resources.MessageSqlSyntxVerified + "\n" + e.Message;
						}
						finally
						{
							if (connectionState != ConnectionState.Open)
							{
								CloseConnection(); // respect external connections
							}
						}
					}
					else
					{
						return Resources.ErrorNoDatabaseConnection;
					}
				}
				else
				{
					return Resources.ErrorViewDefiniton;
				}
			}
			else
			{
				return Resources.ErrorMessageNoSqlSource;
			}
		}

		/// <summary>
		/// The lexer and parser write diagnostics into the error builders through StringWriters.
		/// Any text there fails the parse, and only the stmt rule is parsed. On failure all three
		/// out values are set to null, so callers cannot read the collected errors.
		/// </summary>
		private bool TryAnalyzeViewDefinitionInternal(string sql, out SqlVisitorCreateAlterView visitor, out StringBuilder lexerErrors, out StringBuilder parserErrors)
		{
			if (!string.IsNullOrEmpty(sql))
			{
				// Refer to https://stackoverflow.com/questions/20691494/antlr-get-error-messages-as-string-from-an-input-instead-of-writing-to-stdout

				var sr = new AntlrInputStream(sql);

				var lexerOutput = new StringBuilder();
				lexerErrors = new StringBuilder();

				var parserOutput = new StringBuilder();
				parserErrors = new StringBuilder();

				using (var oTW = new StringWriter(lexerOutput))
				using (var eTW = new StringWriter(lexerErrors))
				using (var ooTW = new StringWriter(parserOutput))
				using (var eeTW = new StringWriter(parserErrors))
				{
					var lexer = new PostgreSqlParser.PostgreSQLLexer(sr, oTW, eTW);
					var tokenStream = new CommonTokenStream(lexer);
					var parser = new PostgreSqlParser.PostgreSQLParser(tokenStream, ooTW, eeTW);

					var tree = parser.stmt();

					if ((lexerErrors.Length == 0) && (parserErrors.Length == 0))
					{
						visitor = new SqlVisitorCreateAlterView(sql);
						// Visiting fills the visitor with the statement parts that the public
						// methods read afterwards.
						visitor.Visit(tree);

						if (tree is PostgreSqlParser.PostgreSQLParser.StmtContext)
						{
							return true;
						}
					}
				}
			}

			visitor = null;
			lexerErrors = null;
			parserErrors = null;

			return false;
		}

		/// <summary>
		/// An identifier that unquoting leaves unchanged is folded to lower case unless
		/// PreserveIdentifierCase is set, while a quoted one keeps its case. Sanitizing then
		/// replaces every match of _invalidObjectNameRegex with the configured sanitizer text. For
		/// example, MyCol becomes mycol before sanitizing.
		/// </summary>
		public override string FormatColumnName(string identifier, bool sanitize = true)
		{
			if (!string.IsNullOrEmpty(identifier))
			{
				var unquotedIdentifier = UnquoteIdentifier(identifier);

				if (identifier.Equals(unquotedIdentifier) && !Settings.Default.PreserveIdentifierCase)
				{
					identifier = identifier.ToLower();
				}

				if (sanitize)
				{
					identifier = _invalidObjectNameRegex.Replace(identifier, Settings.Default.DbObjectNameSanitizer);
				}
			}

			return identifier;
		}

		/// <summary>
		/// Applies the same folding and sanitizing to each non-empty catalog, schema and table part
		/// and joins them with SchemaSeparator. Empty parts are dropped, so schema Public and table
		/// Roads with no catalog give public, the separator, then roads.
		/// </summary>
		public override string FormatTableName(string identifier, bool sanitize = true)
		{
			if (!string.IsNullOrEmpty(identifier))
			{
				ParseTableName(identifier, out var catalogName, out var schemaName, out var tableName);

				var sb = new StringBuilder();

				string unquotedIdentifierPart;

				if (!string.IsNullOrEmpty(catalogName))
				{
					unquotedIdentifierPart = UnquoteIdentifier(catalogName);

					if (catalogName.Equals(unquotedIdentifierPart) && !Settings.Default.PreserveIdentifierCase)
					{
						catalogName = catalogName.ToLower();
					}

					if (sanitize)
					{
						catalogName = _invalidObjectNameRegex.Replace(catalogName, Settings.Default.DbObjectNameSanitizer);
					}

					sb.Append(catalogName);
				}

				if (!string.IsNullOrEmpty(schemaName))
				{
					unquotedIdentifierPart = UnquoteIdentifier(schemaName);

					if (schemaName.Equals(unquotedIdentifierPart) && !Settings.Default.PreserveIdentifierCase)
					{
						schemaName = schemaName.ToLower();
					}

					if (sanitize)
					{
						schemaName = _invalidObjectNameRegex.Replace(schemaName, Settings.Default.DbObjectNameSanitizer);
					}

					sb.Append((sb.Length > 0) ? SchemaSeparator : string.Empty).Append(schemaName);
				}

				if (!string.IsNullOrEmpty(tableName))
				{
					unquotedIdentifierPart = UnquoteIdentifier(tableName);

					if (tableName.Equals(unquotedIdentifierPart) && !Settings.Default.PreserveIdentifierCase)
					{
						tableName = tableName.ToLower();
					}

					if (sanitize)
					{
						tableName = _invalidObjectNameRegex.Replace(tableName, Settings.Default.DbObjectNameSanitizer);
					}

					sb.Append((sb.Length > 0) ? SchemaSeparator : string.Empty).Append(tableName);
				}

				return sb.ToString();
			}

			return identifier;
		}

		#endregion

		#region Protected

		/// <summary>
		/// State is a flags value, so the Open bit is tested and the call is skipped when it is
		/// already set. InvalidOperationException is ignored (see the comment below), while
		/// DbException propagates.
		/// </summary>
		protected override void OpenConnectionInternal()
		{
			if (Connection != null)
			{
				if ((Connection.State & ConnectionState.Open) != ConnectionState.Open)
				{
					try
					{
						Connection.Open();
					}
					catch (InvalidOperationException)
					{
						// E.g., when commencing a batch operation and we're in commit/rollback mode the connection is already open
					}
					catch (DbException)
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Null becomes DBNull. A Guid string becomes a Guid; a DateTime for timestamptz becomes a
		/// UTC DateTimeOffset with zero offset, so 10:00 local at UTC+2 is sent as 08:00+00:00.
		/// Date becomes DateOnly, and Time becomes TimeOnly without sub-millisecond ticks. A short
		/// becomes a one-bit BitArray for bit or a bool for boolean, nonzero meaning true. Any
		/// other type or value is passed through.
		/// </summary>
		protected override object CastParameterValue(NpgsqlDbType dbType, object value)
		{
			if (value == null)
				return DBNull.Value;
			else
			{
				switch(dbType)
				{
					case NpgsqlDbType.Uuid:
						return (value is string valueAsString && Guid.TryParse(valueAsString, out Guid valueAsGuid))
							? valueAsGuid
							: value;

					case NpgsqlDbType.TimestampTz:
						return (value is DateTime dateTimeValue)
							? new DateTimeOffset(dateTimeValue.ToUniversalTime(), TimeSpan.Zero)
							: value;

					case NpgsqlDbType.Timestamp:
						return value;

					case NpgsqlDbType.Date:
						return (value is DateTime)
							? DateOnly.FromDateTime((DateTime)value)
							: value;

					case NpgsqlDbType.Time:
						return (value is DateTime timeValue)
							? new TimeOnly(timeValue.Hour, timeValue.Minute, timeValue.Second, timeValue.Millisecond)
							: value;

					case NpgsqlDbType.Bit:
						return (value is short number)
							? new BitArray([number == 0 ? false : true])
							: value;

					case NpgsqlDbType.Boolean:
						return (value is short)
							? (short)value == 0 ? false : true
							: value;

					default:
						return value;
				}
			}
		}

		/// <summary>
		/// Same conversions keyed by DbType. DateTime and DateTimeOffset both map to timestamptz,
		/// but only DateTime values are converted, and there is no bit case here.
		/// </summary>
		protected override object CastParameterValue(DbType dbType, object value)
		{
			if (value == null)
				return DBNull.Value;
			else
			{
				switch (dbType)
				{
					case DbType.Guid:
						// UUID
						return (value is string valueAsString && Guid.TryParse(valueAsString, out Guid valueAsGuid))
							? valueAsGuid
							: value;

					case DbType.DateTime:
					case DbType.DateTimeOffset:
						// Timestamp with time zone
						return (value is DateTime dateTimeVvalue)
							? new DateTimeOffset(dateTimeVvalue.ToUniversalTime(), TimeSpan.Zero)
							: value;

					case DbType.DateTime2:
						// Timestamp
						return value;

					case DbType.Date:
						return (value is DateTime)
							? DateOnly.FromDateTime((DateTime)value)
							: value;

					case DbType.Time:
						return (value is DateTime timeValue)
							? new TimeOnly(timeValue.Hour, timeValue.Minute, timeValue.Second, timeValue.Millisecond)
							: value;

					case DbType.Boolean:
						return (value is short number)
							? number == 0 ? false : true
							: value;

					default:
						return value;
				}
			}
		}

		protected override Type MapType(NpgsqlDbColumn column)
		{
			// Returns the CLR type that Npgsql reports for the column, or null for a null column.
			return column?.DataType;
		}

		/// <summary>
		/// A new ReadCommitted transaction is started only when one is requested and none exists on
		/// the current connection, and commitTransaction reports whether the caller now owns it.
		/// Whenever a transaction exists the command joins it and its connection, even if none was
		/// requested. Otherwise the command binds to _dbConnection, or null is returned when there
		/// is neither. The timeout comes from settings.
		/// </summary>
		protected override NpgsqlCommand CreateCommand(out bool commitTransaction, bool beginTransaction = false, string sql = null)
		{
			if (beginTransaction)
			{
				if (_dbTransaction == null || _dbTransaction.Connection != Connection)
				{
					// By default a transaction is created with the IsolationLevel.ReadCommitted level.
					_dbTransaction = Connection.BeginTransaction(IsolationLevel.ReadCommitted);
					commitTransaction = true;
				}
				else commitTransaction = false;
			}
			else commitTransaction = false;

			if (_dbTransaction != null)
				return
					new NpgsqlCommand(sql, _dbTransaction.Connection, _dbTransaction)
					{
						CommandTimeout = Settings.Default.CommandTimeout
					};
			else if (_dbConnection != null)
				return
					new NpgsqlCommand(sql, _dbConnection)
					{
						CommandTimeout = Settings.Default.CommandTimeout
					};
			else
				return null;
		}

		#endregion

		#endregion
	}
}
