/*
 * Reads PostgreSQL catalog metadata to list the tables that hold geometry columns, describe each
 * column's role as a key or geometry, and work out a numeric object id field for a table or view.
 * Each public method follows the same pattern. It remembers the connection state, opens the
 * connection, runs one catalog or schema query and fills its result, then closes the connection
 * only if it was closed on entry. Any exception is written to debug output and swallowed, so
 * callers receive whatever was collected before the failure. The connection is the shared state,
 * and every query uses the same geometry-type regex built from the Esri geometry type.
 */
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Seldanix.GISquirrel.Pro.Db
{
	public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlDbType>
	{
		/// <summary>
		/// Возвращает список таблиц, содержащихся в схеме
		/// </summary>
		/// <param name="schemaName">Имя схемы</param>
		/// <returns>Список с именами таблиц</returns>
		public override List<string> GetTables(string schemaName)
		{
			// Stays empty when there is no connection or the query fails before any row is read.
			List<string> result = [];
			if (Connection != null)
			{
				// The state on entry decides in the finally block whether this call must close the
				// connection again.
				ConnectionState originalState = Connection.State;
				try
				{
					OpenConnectionInternal();
					using (NpgsqlCommand cmd = CreateCommand(out _, false, null))
					{
						// The Esri geometry type is mapped to a database type name and turned into
						// a case-insensitive regex that matches with or without an ST_ prefix. For
						// instance, a mapped name "ST_Geometry" becomes "(ST_)*Geometry", and
						// "geometry" becomes "(ST_)*geometry".
						string geomType = EsriToDbFieldType(ArcGIS.Core.Data.FieldType.Geometry);
						// This check is case-insensitive, so "st_geometry" also has its first
						// three characters stripped.
						if (!geomType.StartsWith("ST_", StringComparison.InvariantCultureIgnoreCase))
							geomType = "(ST_)*" + geomType;
						else
							geomType = "(ST_)*" + geomType[3..];

						// The schema name and the regex are bound as parameters, and their
						// placeholder names are spliced into the SQL text below.
						NpgsqlParameter prSchemaName = CreateParameter("schemaName", NpgsqlDbType.Varchar, schemaName);
						NpgsqlParameter prGeomType = CreateParameter("geomType", NpgsqlDbType.Varchar, geomType);
						cmd.Parameters.Add(prSchemaName);
						cmd.Parameters.Add(prGeomType);

						// Lists each relation name once: ordinary tables, views and materialized
						// views in the given schema that have at least one non-dropped column
						// whose type name matches the geometry regex. The regex is unanchored, so
						// a match anywhere in the type name counts.
						cmd.CommandText = "SELECT DISTINCT c.relname AS \"TABLE_NAME\" FROM pg_attribute a JOIN pg_type t ON a.atttypid = t.oid JOIN pg_class c ON a.attrelid = c.oid JOIN pg_namespace n ON c.relnamespace = n.oid WHERE c.relkind IN ('r','v','m') AND NOT a.attisdropped AND t.typname ~* " + prGeomType.ParameterName + " AND n.nspname = " + prSchemaName.ParameterName;
						using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
						{
							while (reader.Read())
							{
								// NULL names are skipped, not added as empty entries.
								if (!reader.IsDBNull(0))
									result.Add(reader.GetString(0));
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Failures are not rethrown, so a partly read list or an empty list is
					// returned.
					Debug.WriteLine(ex);
				}
				finally
				{
					// A connection the caller already had open is left open; only a connection
					// this call opened is closed. Errors while closing are ignored so that the
					// result is still returned.
					if (originalState == ConnectionState.Closed)
					{
						if (Connection?.State == ConnectionState.Open)
						{
							try
							{
								CloseConnection();
							}
							catch
							{ }
						}
					}
				}
			}
			return result;
		}


		public override DataView TableColumns(GISquirrelTableInfo tableInfo)
		{
			// The null command is cast so that the call resolves to the overload that takes an
			// NpgsqlCommand.
			return TableColumns(tableInfo.DataSourceSchema, tableInfo.DataSource, (NpgsqlCommand)null);
		}

		public override List<ColumnInfo> GetColumns(string? schemaName, string tableName)
		{
			// Stays empty when there is no connection or the query fails.
			List<ColumnInfo> result = [];
			if (Connection != null)
			{
				ConnectionState originalState = Connection.State;
				try
				{
					OpenConnectionInternal();
					// Builds the same ST_-optional geometry regex as GetTables, for example
					// "ST_Geometry" becomes "(ST_)*Geometry".
					string esriGeomType = EsriToDbFieldType(ArcGIS.Core.Data.FieldType.Geometry);
					if (esriGeomType.StartsWith("ST_", StringComparison.OrdinalIgnoreCase))
						esriGeomType = "(ST_)*" + esriGeomType[3..];
					else
						esriGeomType = "(ST_)*" + esriGeomType;

					using (NpgsqlCommand cmd = CreateCommand(out _, false, null))
					{
						// Параметры
						NpgsqlParameter prSchemaName = CreateParameter("schemaName", NpgsqlDbType.Varchar, schemaName);
						NpgsqlParameter prTableName = CreateParameter("tableName", NpgsqlDbType.Varchar, tableName);
						NpgsqlParameter prGeomType = CreateParameter("geomType", NpgsqlDbType.Varchar, esriGeomType);
						// Rule definitions are matched by regex against the unquoted table name.
						// pg_get_ruledef prints the name schema-qualified ("TO public.v") and
						// quoted where needed, so the pattern allows both.
						NpgsqlParameter prRuleTableName = CreateParameter("ruleTableName", NpgsqlDbType.Varchar, UnquoteIdentifier(tableName));
						// The schema parameter is added only when a schema is given, because the
						// SQL below references it only in that case. The parameter list and the
						// placeholders in the text must change together.
						if (string.IsNullOrEmpty(schemaName))
							cmd.Parameters.AddRange(new[] { prTableName, prGeomType, prRuleTableName });
						else
							cmd.Parameters.AddRange(new[] { prSchemaName, prTableName, prGeomType, prRuleTableName });

						// Содержимое запроса
						cmd.CommandText = "WITH ctet AS " +
							"(" +
							"SELECT pg_get_triggerdef(t.oid, false) as tdef FROM pg_trigger t " +
							"JOIN pg_class c ON t.tgrelid = c.oid JOIN pg_namespace nsp ON c.relnamespace = nsp.oid " +
							(string.IsNullOrEmpty(schemaName) ? "WHERE c.relname = " + prTableName.ParameterName : "WHERE nsp.nspname = " + prSchemaName.ParameterName + " AND c.relname = " + prTableName.ParameterName) + "),cter AS " +
							"(" +
							"SELECT pg_get_ruledef(r.oid, false) AS rdef FROM pg_rewrite r JOIN pg_class c ON r.ev_class = c.oid JOIN pg_namespace nsp ON c.relnamespace = nsp.oid " +
							(string.IsNullOrEmpty(schemaName) ? "WHERE c.relname = " + prTableName.ParameterName : "WHERE nsp.nspname = " + prSchemaName.ParameterName + " AND c.relname = " + prTableName.ParameterName) + "),ctetsum AS " +
							"(" +
							"SELECT sum(CASE WHEN tdef ~* 'INSTEAD\\s+OF\\s+(.+)*(OR\\s+)*INSERT\\s' THEN 1 ELSE 0 END) AS ni,sum(CASE WHEN tdef ~* 'INSTEAD\\s+OF\\s+(.+)*(OR\\s+)*UPDATE\\s' THEN 1 ELSE 0 END) AS nu,sum(CASE WHEN tdef ~* 'INSTEAD\\s+OF\\s+(.+)*(OR\\s+)*DELETE\\s' THEN 1 ELSE 0 END) AS nd FROM ctet),ctersum " +
							"AS (SELECT SUM(CASE WHEN rdef ~* ('ON\\s+INSERT\\s+TO\\s+(\\S+\\.)?\"?' || " + prRuleTableName.ParameterName + " || '\"?\\s+(WHERE.+)*DO\\s+INSTEAD\\s*\\(*') THEN 1 ELSE 0 END) AS ni" +
							",sum(CASE WHEN rdef ~* ('ON\\s+UPDATE\\s+TO\\s+(\\S+\\.)?\"?' || " + prRuleTableName.ParameterName + " || '\"?\\s+(WHERE.+)*DO\\s+INSTEAD\\s*\\(*') THEN 1 ELSE 0 END) AS nu" +
							",sum(CASE WHEN rdef ~* ('ON\\s+DELETE\\s+TO\\s+(\\S+\\.)?\"?' || " + prRuleTableName.ParameterName + " || '\"?\\s+(WHERE.+)*DO\\s+INSTEAD\\s*\\(*') THEN 1 ELSE 0 END) AS nd FROM cter),cte " +
							"AS (SELECT CASE WHEN coalesce(ctetsum.ni, 0) + coalesce(ctersum.ni, 0) > 0 THEN 1 ELSE 0 END + CASE WHEN coalesce(ctetsum.nu, 0) + coalesce(ctersum.nu, 0) > 0 THEN 1 ELSE 0 END + CASE WHEN coalesce(ctetsum.nd, 0) + coalesce(ctersum.nd, 0) > 0 THEN 1 ELSE 0 END AS n FROM ctetsum,ctersum) " +
							"SELECT td1.attname AS column_name,td1.typname AS data_type,coalesce(td1.index_type,td2.index_type, 3) AS index_type,coalesce(td1.special_column,td2.special_column) AS special_column " +
							",attnum AS ordinal_position " +
							"FROM (SELECT n.nspname,c.relname,a.attname,t.typname,indexes.index_type,CASE WHEN a.attnotnull AND t.typname IN ('int2','int4','integer','serial') THEN 1 WHEN t.typname ~* " + prGeomType.ParameterName + " THEN 2 END AS special_column,a.attnum " +
							"FROM pg_attribute a JOIN pg_class c ON a.attrelid = c.oid JOIN pg_namespace n ON c.relnamespace = n.oid " +
							"JOIN pg_type t ON a.atttypid = t.oid " +
							"LEFT JOIN " +
							"(" +
							"SELECT n.nspname,c.relname,a.attname,CASE WHEN ind.indisprimary THEN 1 WHEN indisunique THEN 2 ELSE 3 END AS index_type " +
							"FROM pg_index ind " +
							"JOIN pg_class c ON ind.indrelid = c.oid " +
							"JOIN pg_attribute a ON ind.indrelid = a.attrelid AND ind.indkey[0] = a.attnum " +
							"JOIN pg_namespace n ON c.relnamespace = n.oid " +
							"WHERE (ind.indisprimary OR ind.indisunique) AND ind.indnatts = 1) indexes ON n.nspname = indexes.nspname AND c.relname = indexes.relname AND a.attname = indexes.attname " +
							"WHERE a.attnum > 0 AND NOT a.attisdropped " + (!string.IsNullOrEmpty(schemaName) ? "AND n.nspname = " + prSchemaName.ParameterName + " " : string.Empty) + "AND c.relname = " + prTableName.ParameterName + ") td1 " +
							"LEFT JOIN " +
							"(SELECT views.table_schema,views.table_name,views.column_name,views.data_type,indexes.index_type,CASE " + (Properties.Settings.Default.AllowComputedViewKeys ? "WHEN data_type IN ('int2','int4','integer','serial') THEN 1 " : string.Empty) + "WHEN data_type ~* " + prGeomType.ParameterName + " THEN 2 ELSE NULL END AS special_column " +
							"FROM (SELECT DISTINCT nv.nspname AS view_schema,v.relname AS view_name,nt.nspname AS table_schema,t.relname AS table_name,a.attname AS column_name,ty.typname AS data_type " +
							"FROM cte,pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt,pg_attribute a,pg_type ty " +
							"WHERE nv.oid = v.relnamespace AND v.relkind IN ('v','m') AND v.oid = dv.refobjid AND dv.refclassid = ('pg_class'::regclass)::oid AND dv.classid = ('pg_rewrite'::regclass)::oid AND dv.deptype = 'i' AND dv.objid = dt.objid " +
							"AND dv.refobjid <> dt.refobjid AND dt.classid = ('pg_rewrite'::regclass)::oid AND dt.refclassid = ('pg_class'::regclass)::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND t.relkind = ANY(ARRAY['r','v','m','f']) " +
							"AND t.oid = a.attrelid AND dt.refobjsubid = a.attnum AND a.atttypid = ty.oid AND NOT a.attisdropped AND ty.typname IN ('int2','int4','integer','serial') " +
							(string.IsNullOrEmpty(schemaName) ? string.Empty : "AND nv.nspname = " + prSchemaName.ParameterName + " ") + "AND v.relname = " + prTableName.ParameterName + " " +
							"AND (cte.n = 3 OR (SELECT count(*) FROM (SELECT DISTINCT nv.nspname,v.relname,nt.nspname,t.relname FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt WHERE nv.oid = v.relnamespace AND v.relkind IN ('v','m') AND v.oid = dv.refobjid AND dv.refclassid = ('pg_class'::regclass)::oid AND dv.classid = ('pg_rewrite'::regclass)::oid AND dv.deptype = 'i' AND dv.objid = dt.objid " +
							"AND dv.refobjid <> dt.refobjid AND dt.classid = ('pg_rewrite'::regclass)::oid AND dt.refclassid = ('pg_class'::regclass)::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND t.relkind = ANY(ARRAY['r','v','m','f']) " +
							(string.IsNullOrEmpty(schemaName) ? string.Empty : "AND nv.nspname = " + prSchemaName.ParameterName + " ") + "AND v.relname = " + prTableName.ParameterName + ") td) = 1) " +
							(Properties.Settings.Default.AllowComputedViewKeys
								? "UNION " +
								"(WITH col AS (" +
								"SELECT current_database()::information_schema.sql_identifier AS table_catalog,nc.nspname::information_schema.sql_identifier AS table_schema,c.relname::information_schema.sql_identifier AS table_name,a.attname::information_schema.sql_identifier AS column_name,a.attnum::information_schema.cardinal_number AS ordinal_position,pg_get_expr(ad.adbin, ad.adrelid)::information_schema.character_data AS column_default,CASE WHEN a.attnotnull OR t.typtype = 'd'::\"char\" AND t.typnotnull THEN 'NO'::text ELSE 'YES'::text END::information_schema.yes_or_no AS is_nullable,CASE WHEN t.typtype = 'd'::\"char\" THEN CASE WHEN bt.typelem <> 0::oid AND bt.typlen = '-1'::integer THEN 'ARRAY'::text WHEN nbt.nspname = 'pg_catalog'::name THEN format_type(t.typbasetype, NULL::integer) ELSE 'USER-DEFINED'::text END ELSE CASE WHEN t.typelem <> 0::oid AND t.typlen = '-1'::integer THEN 'ARRAY'::text WHEN nt.nspname = 'pg_catalog'::name THEN format_type(a.atttypid, NULL::integer) ELSE 'USER-DEFINED'::text END END::information_schema.character_data AS data_type,information_schema._pg_char_max_length(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS character_maximum_length,information_schema._pg_char_octet_length(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS character_octet_length,information_schema._pg_numeric_precision(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_precision,information_schema._pg_numeric_precision_radix(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_precision_radix,information_schema._pg_numeric_scale(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_scale,information_schema._pg_datetime_precision(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS datetime_precision,information_schema._pg_interval_type(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.character_data AS interval_type,NULL::integer::information_schema.cardinal_number AS interval_precision,NULL::character varying::information_schema.sql_identifier AS character_set_catalog,NULL::character varying::information_schema.sql_identifier AS character_set_schema,NULL::character varying::information_schema.sql_identifier AS character_set_name,CASE WHEN nco.nspname IS NOT NULL THEN current_database()ELSE NULL::name END::information_schema.sql_identifier AS collation_catalog,nco.nspname::information_schema.sql_identifier AS collation_schema,co.collname::information_schema.sql_identifier AS collation_name,CASE WHEN t.typtype = 'd'::\"char\" THEN current_database() ELSE NULL::name END::information_schema.sql_identifier AS domain_catalog,CASE WHEN t.typtype = 'd'::\"char\" THEN nt.nspname ELSE NULL::name END::information_schema.sql_identifier AS domain_schema,CASE WHEN t.typtype = 'd'::\"char\" THEN t.typname ELSE NULL::name END::information_schema.sql_identifier AS domain_name,current_database()::information_schema.sql_identifier AS udt_catalog,COALESCE(nbt.nspname, nt.nspname)::information_schema.sql_identifier AS udt_schema,COALESCE(bt.typname, t.typname)::information_schema.sql_identifier AS udt_name,NULL::character varying::information_schema.sql_identifier AS scope_catalog,NULL::character varying::information_schema.sql_identifier AS scope_schema,NULL::character varying::information_schema.sql_identifier AS scope_name,NULL::integer::information_schema.cardinal_number AS maximum_cardinality,a.attnum::information_schema.sql_identifier AS dtd_identifier,'NO'::character varying::information_schema.yes_or_no AS is_self_referencing,'NO'::character varying::information_schema.yes_or_no AS is_identity,NULL::character varying::information_schema.character_data AS identity_generation,NULL::character varying::information_schema.character_data AS identity_start,NULL::character varying::information_schema.character_data AS identity_increment,NULL::character varying::information_schema.character_data AS identity_maximum,NULL::character varying::information_schema.character_data AS identity_minimum,NULL::character varying::information_schema.yes_or_no AS identity_cycle,'NEVER'::character varying::information_schema.character_data AS is_generated,NULL::character varying::information_schema.character_data AS generation_expression,CASE WHEN c.relkind = 'r'::\"char\" OR (c.relkind = ANY (ARRAY['v'::\"char\",'m'::\"char\",'f'::\"char\"])) AND pg_column_is_updatable(c.oid::regclass,a.attnum,false) THEN 'YES'::text ELSE 'NO'::text END::information_schema.yes_or_no AS is_updatable FROM pg_attribute a LEFT JOIN pg_attrdef ad ON a.attrelid = ad.adrelid AND a.attnum = ad.adnum JOIN (pg_class c JOIN pg_namespace nc ON c.relnamespace = nc.oid) ON a.attrelid = c.oid JOIN (pg_type t JOIN pg_namespace nt ON t.typnamespace = nt.oid) ON a.atttypid = t.oid LEFT JOIN (pg_type bt JOIN pg_namespace nbt ON bt.typnamespace = nbt.oid) ON t.typtype = 'd'::\"char\" AND t.typbasetype = bt.oid LEFT JOIN (pg_collation co JOIN pg_namespace nco ON co.collnamespace = nco.oid) ON a.attcollation = co.oid AND (nco.nspname <> 'pg_catalog'::name OR co.collname <> 'default'::name) WHERE NOT pg_is_other_temp_schema(nc.oid) AND a.attnum > 0 AND NOT a.attisdropped AND (c.relkind = ANY (ARRAY['r'::\"char\",'v'::\"char\",'m'::\"char\",'f'::\"char\"])) AND (pg_has_role(c.relowner, 'USAGE'::text) OR has_column_privilege(c.oid,a.attnum,'SELECT, INSERT, UPDATE, REFERENCES'::text))" +
								"), " +
								"vcu AS (" +
								"SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog,nv.nspname::information_schema.sql_identifier AS view_schema,v.relname::information_schema.sql_identifier AS view_name,current_database()::information_schema.sql_identifier AS table_catalog,nt.nspname::information_schema.sql_identifier AS table_schema,t.relname::information_schema.sql_identifier AS table_name,a.attname::information_schema.sql_identifier AS column_name " +
								"FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt,pg_attribute a WHERE nv.oid = v.relnamespace AND v.relkind IN('v'::\"char\",'m'::\"char\") AND v.oid = dv.refobjid AND dv.refclassid = 'pg_class'::regclass::oid AND dv.classid = 'pg_rewrite'::regclass::oid AND dv.deptype = 'i'::\"char\" AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = 'pg_rewrite'::regclass::oid AND dt.refclassid = 'pg_class'::regclass::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND(t.relkind = ANY(ARRAY['r'::\"char\",'v'::\"char\",'m'::\"char\",'f'::\"char\"])) AND t.oid = a.attrelid AND dt.refobjsubid = a.attnum AND pg_has_role(t.relowner, 'USAGE'::text)) " +
								"SELECT col.table_schema AS view_schema,col.table_name AS view_name,NULL AS table_schema,NULL AS table_name,col.column_name,col.data_type FROM col LEFT OUTER JOIN vcu ON col.table_catalog = vcu.view_catalog AND col.table_schema = vcu.view_schema AND col.table_name = vcu.view_name AND col.column_name = vcu.column_name " +
								$"{(string.IsNullOrEmpty(schemaName) ? "WHERE col.table_name = " + prTableName.ParameterName + " " : $"WHERE col.table_schema = {prSchemaName.ParameterName} AND col.table_name = {prTableName.ParameterName} ")}" +
								"AND vcu.column_name IS NULL)"
								: string.Empty
							) +
							") views " + (Properties.Settings.Default.AllowComputedViewKeys ? "LEFT JOIN " : "JOIN ") +
							"(SELECT n.nspname,c.relname,a.attname,CASE WHEN ind.indisprimary THEN 1 WHEN indisunique THEN 2 ELSE 3 END AS index_type " +
							"FROM pg_index ind " +
							"JOIN pg_class c ON ind.indrelid = c.oid " +
							"JOIN pg_attribute a ON ind.indrelid = a.attrelid AND ind.indkey[0] = a.attnum " +
							"JOIN pg_namespace n ON c.relnamespace = n.oid " +
							"WHERE (ind.indisprimary OR ind.indisunique) AND ind.indnatts = 1 AND NOT a.attisdropped) indexes ON views.table_schema = indexes.nspname AND views.table_name = indexes.relname AND views.column_name = indexes.attname" +
							(Properties.Settings.Default.AllowComputedViewKeys ? string.Empty : " WHERE views.table_name IS NULL OR indexes.index_type < 3") +
							") td2 ON td1.attname = td2.column_name ORDER BY attnum";

						// Rows come back in attnum order, which is also the OrdinalPosition given
						// to each ColumnInfo.
						using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
						{
							while (reader.Read())
							{
								// A row is skipped if its name, type, index type or ordinal is
								// NULL. index_type cannot be NULL because of the coalesce to 3,
								// and special_column may be NULL.
								if (!reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2) && !reader.IsDBNull(4))
								{
									// Nullability, default value, length and precision are not
									// queried, so they are fixed to true or null for every column.
									// TableSchema echoes the argument, which may be null.
									result.Add(new ColumnInfo()
									{
										TableSchema = schemaName,
										TableName = tableName,
										ColumnName = reader.GetString(0),
										DataType = reader.GetString(1),
										IsNullable = true,
										ColumnDefault = null,
										CharacterMaximumLength = null,
										CharacterOctetLength = null,
										NumericPrecision = null,
										IndexType = reader.GetInt32(2) is int colIndexType && Enum.IsDefined(typeof(IndexType), colIndexType) ? (IndexType)colIndexType : IndexType.Other,
										SpecialColumn = reader.IsDBNull(3) || !Enum.IsDefined(typeof(SpecialColumn), reader.GetInt32(3)) ? SpecialColumn.None : (SpecialColumn)reader.GetInt32(3),
										OrdinalPosition = reader.GetInt32(4),
									});
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Failures are not rethrown, so a partial or empty column list is returned.
					Debug.WriteLine(ex);
				}
				finally
				{
					// Only a connection this call opened is closed; close errors are ignored.
					if (originalState == ConnectionState.Closed)
					{
						if (Connection?.State == ConnectionState.Open)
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
			return result;
		}

		public override GISquirrelFieldInfo GetFieldInfo(GISquirrelTableInfo tableInfo)
		{
			// Columns is never null, so callers get an empty list when the table information is
			// missing or the lookup fails.
			GISquirrelFieldInfo result = new() { Columns = [] };
			// A null tableInfo, an empty DataSource or a missing connection returns the empty
			// result without touching the database.
			if (!string.IsNullOrEmpty(tableInfo?.DataSource) && Connection != null)
			{
				ConnectionState originalState = Connection.State;
				try
				{
					OpenConnectionInternal();
					// LIMIT 0 returns no rows but still yields the full column schema. KeyInfo
					// asks the reader to report key columns, which fill IsKey.
					using (NpgsqlCommand cmd = CreateCommand(out _, false, "SELECT * FROM " + QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true) + " LIMIT 0"))
					{
						using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.KeyInfo))
						{
							foreach (var column in reader.GetColumnSchema())
							{
								result.Columns.Add(new CIMDBField(column)
								{
									ColumnName = column.ColumnName,
									Alias = column.BaseColumnName ?? column.ColumnName,
									ColumnDataType = column.DataType,
									DataTypeName = column.DataTypeName,
									Length = column.ColumnSize ?? 0
								});
								// The first key column of type int or long becomes ObjectIdField.
								// Later key columns and keys of other types are ignored.
								if (column.IsKey == true && string.IsNullOrEmpty(result.ObjectIdField))
								{
									if (typeof(int).Equals(column.DataType) || typeof(long).Equals(column.DataType))
										result.ObjectIdField = column.ColumnName;
								}
							}
							// The reader is closed here so that cmd can be reused on the same
							// connection by GetViewKeyColumns, because an Npgsql connection allows
							// only one open reader at a time.
							reader.Close();
						}

						// The fallback applies when no integer key was reported, as for views
						// whose keys must come from the tables behind them.
						if (string.IsNullOrEmpty(result.ObjectIdField))
						{
							List<GISquirrelColumnInfo> columns = result.Columns;
							if (columns?.Any() == true)
							{
								Dictionary<GISquirrelTableInfo, Dictionary<string, int>>? keys = GetViewKeyColumns(tableInfo, cmd);
								if (keys?.Any() == true)
								{
									// Pairs every column with every key dictionary that has
									// exactly one entry. A pair is kept when the entry's name
									// equals the column name under IdentifierComparer and the
									// column is int or long. Example: columns id (int) and name
									// (text) with key sets {id} and {a, b} give only id. The first
									// match in column order wins.
									var candidateKeys = result.Columns
										.SelectMany(c => keys.Values, (c, k) => new { c, k })
										.Where(a => a.k?.Count == 1)
										.Where(a => IdentifierComparer.Compare(a.c.ColumnName, a.k.First().Key) == 0)
										.Where(a => typeof(int).Equals(a.c.ColumnDataType) || typeof(long).Equals(a.c.ColumnDataType))
										.Select(a => a.c);
									if (candidateKeys.Any())
										result.ObjectIdField = candidateKeys.First().ColumnName;
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Errors are swallowed, so ObjectIdField may remain empty while the columns
					// read so far are returned.
					Debug.WriteLine(ex);
				}
				finally
				{
					// A connection the caller already had open is left open.
					if (originalState == ConnectionState.Closed)
					{
						if (Connection?.State == ConnectionState.Open)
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
			return result;
		}
	}
}
