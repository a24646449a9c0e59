/*
 * Stages edits to a PostgreSQL table through three session temporary tables shaped like it, then
 * applies them as deletes, updates and inserts and drops the staging tables.
 * CreateBulkUpdateTables runs first and hands back the quoted names of the insert, update and
 * delete tables; the caller fills them and passes the same names to BulkUpdate. PostgreSQL
 * temporary tables exist only for the session that created them, so both calls and the filling
 * must happen on one live session. BulkUpdate first asks the catalog which columns must not be
 * written, then builds its column lists from the feature's parameters. Both methods open the
 * connection themselves and close it again only if it was closed when they were called.
 */
using ArcGIS.Core.Data;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Returns true once all three tables exist with nullable primary-key columns; when
        /// Connection is null the out names are set to null and false is returned.
        /// </summary>
        public override bool CreateBulkUpdateTables(GISquirrelTableInfo tableInfo, out string insertTmpTable, out string updateTmpTable, out string deleteTmpTable)
        {
            if (Connection != null)
            {
                // The state before opening decides in the finally block whether this method owns
                // the connection and must close it, so a connection the caller opened stays open.
                var connectionLock = Connection.State;
                try
                {
                    OpenConnectionInternal();

                    // An empty or null schema gives no schema parameter, which later selects the
                    // catalog query that matches the table by name alone.
                    NpgsqlParameter dataSourceSchemaParameter = String.IsNullOrEmpty(tableInfo.DataSourceSchema) ? null : CreateParameter("DataSourceSchema", NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
                    NpgsqlParameter dataSourceParameter = CreateParameter("DataSource", NpgsqlDbType.Varchar, tableInfo.DataSource);

                    bool addParameters;
                    using (NpgsqlCommand cmd = CreateCommand(out addParameters))
                    {
                        // {0} stays in the template and is filled in once per staging table. LIKE
                        // copies the column names, types and NOT NULL flags; because EXCLUDING
                        // IDENTITY is given, identity columns in the copies do not generate
                        // values, so staged rows carry their ids explicitly.
                        string createStmt = "CREATE TEMPORARY TABLE {0}(LIKE " + QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true) + " EXCLUDING IDENTITY EXCLUDING CONSTRAINTS)"; // cannot use EXCLUDING ALL here, since this excludes the "NOT NULL" constraints as well
                        // The "N" format gives 32 hex digits without hyphens, so one shared id
                        // yields names such as temp_<32 hex>_ins, _upd and _del, which tie the
                        // three tables together and do not collide with a parallel run.
                        string tmpTableId = Guid.NewGuid().ToString("N");
                        insertTmpTable = this.QuoteIdentifier("temp_" + tmpTableId + "_ins");
                        updateTmpTable = this.QuoteIdentifier("temp_" + tmpTableId + "_upd");
                        deleteTmpTable = this.QuoteIdentifier("temp_" + tmpTableId + "_del");
                        // The same command object is reused for every statement; only CommandText
                        // changes between executions.
                        cmd.CommandText = String.Format(createStmt, insertTmpTable);
                        cmd.ExecuteNonQuery(); // temporary table 1: new and unchanged rows
                        cmd.CommandText = String.Format(createStmt, updateTmpTable); // temporary table 2: changed rows
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = String.Format(createStmt, deleteTmpTable); // temporary table 3: delete rows
                        cmd.ExecuteNonQuery();

                        // ALTER TEMPORARY TABLE to ALLOW NULL VALUES IN PRIMARY KEY COLUMNS
                        if (dataSourceSchemaParameter != null)
                        {
                            // The schema-qualified variant restricts the match to one namespace,
                            // so only that table's primary-key columns are returned.
                            cmd.Parameters.AddRange(new NpgsqlParameter[] { dataSourceSchemaParameter, dataSourceParameter });
                            // The query produces one ALTER statement per primary-key column, with
                            // quote_ident quoting the column name. The literal {0} is passed
                            // through to the result text on purpose so String.Format can insert
                            // each staging table name later.
                            cmd.CommandText = "SELECT 'ALTER TABLE {0} ALTER COLUMN ' || quote_ident(a.attname) || ' DROP NOT NULL' " +
                                "FROM pg_attribute a, pg_class c, pg_namespace n, pg_index i " +
                                "WHERE a.attrelid = c.oid AND c.relnamespace = n.oid AND i.indrelid = c.oid AND a.attnum = ANY(i.indkey) AND i.indisprimary AND " +
                                "n.nspname = " + dataSourceSchemaParameter.ParameterName + " AND c.relname = " + dataSourceParameter.ParameterName;
                        }
                        else
                        {
                            // Without a schema the match is by table name in every schema visible
                            // in pg_class.
                            cmd.Parameters.Add(dataSourceParameter);
                            // Rows pair pg_attribute with the primary index of the table
                            // (indisprimary) through indkey, which yields the key columns' names.
                            cmd.CommandText = "SELECT 'ALTER TABLE {0} ALTER COLUMN ' || quote_ident(a.attname) || ' DROP NOT NULL' " +
                                "FROM pg_attribute a, pg_class c, pg_namespace n, pg_index i " +
                                "WHERE a.attrelid = c.oid AND c.relnamespace = n.oid AND i.indrelid = c.oid AND a.attnum = ANY(i.indkey) AND i.indisprimary AND " +
                                "c.relname = " + dataSourceParameter.ParameterName;
                        }
                        // Collects every generated statement before running any, because the
                        // reader must be closed before the command can execute again.
                        List<string> alterStatements = new List<string>();
                        using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
                        {
                            while (reader.Read())
                            {
                                string stmt = reader.SafeGetString(0);
                                // Null or empty results are skipped so no blank statement is
                                // executed.
                                if (!String.IsNullOrEmpty(stmt))
                                {
                                    alterStatements.Add(stmt);
                                }
                            }
                        }
                        // A table without a primary key returns no rows, and the staging tables
                        // keep all their NOT NULL flags.
                        if (alterStatements?.Count > 0)
                        {
                            // The ALTER statements contain no placeholders, so the schema and name
                            // parameters added for the catalog query are removed first.
                            cmd.Parameters.Clear();
                            // Each key column is relaxed on all three tables, since any of them
                            // may receive rows without a key value.
                            foreach (string tmpTable in new string[] { insertTmpTable, updateTmpTable, deleteTmpTable })
                            {
                                foreach (string stmt in alterStatements)
                                {
                                    // For example "ALTER TABLE {0} ALTER COLUMN id DROP NOT NULL"
                                    // applied to the insert table becomes ALTER TABLE "temp_…_ins"
                                    // ALTER COLUMN id DROP NOT NULL.
                                    cmd.CommandText = String.Format(stmt, tmpTable);
                                    cmd.ExecuteNonQuery();
                                }
                            }

                        }

                        return true;
                    }
                }
                catch (Exception)
                {
                    // Rethrowing keeps the original stack trace, and the finally block still runs
                    // before the exception leaves.
                    throw;
                }
                finally
                {
                    if (connectionLock == ConnectionState.Closed)
                    {
                        // The null check covers a Connection that was cleared while the method
                        // ran.
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                // Failures while closing are swallowed so they cannot replace the
                                // method's result or the exception already in flight.
                                this.Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // Reached only when there is no connection; the out parameters must still be assigned
            // before returning.
            insertTmpTable = updateTmpTable = deleteTmpTable = null;
            return false;
        }

        /// <summary>
        /// Applies the staging tables to tableInfo's table, while baseTableInfo supplies the table
        /// whose catalog data decides which columns are skipped. Returns true after every statement
        /// has run, or false when Connection is null. The staging tables are dropped only on
        /// success; on an exception they stay in the session.
        /// </summary>
        public override async Task<bool> BulkUpdate(GISquirrelTableInfo tableInfo, GISquirrelTableInfo baseTableInfo, string insertTmpTable, string updateTmpTable, string deleteTmpTable, Feature feature, string esriLengthField, string esriAreaField, bool unlockFeatures, bool insertLastEditedBy, bool insertLastEditedDate)
        {
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();

                    // Without a separate base table, column and key data are read from the target
                    // table itself.
                    if (baseTableInfo == null)
                    {
                        baseTableInfo = tableInfo;
                    }

                    // This quoted name is cast to regclass and passed to pg_get_serial_sequence
                    // inside the catalog query, so it must name an existing relation.
                    string qualifiedTableName = QualifyTableName(baseTableInfo.DataSourceSchema, baseTableInfo.DataSource, true);

                    NpgsqlParameter qualifiedTableNameParameter = CreateParameter("qualifiedTableName", NpgsqlDbType.Varchar, qualifiedTableName);
                    NpgsqlParameter dataSourceSchemaParameter = CreateParameter("DataSourceSchema", NpgsqlDbType.Varchar, baseTableInfo.DataSourceSchema);
                    NpgsqlParameter dataSourceParameter = CreateParameter("DataSource", NpgsqlDbType.Varchar, baseTableInfo.DataSource);
                    // With no schema given, the schema of the table the qualified name resolves to is used.
                    string dataSourceSchemaExpr = $"COALESCE(NULLIF({dataSourceSchemaParameter.ParameterName}, ''), (SELECT n.nspname::varchar FROM pg_class c JOIN pg_namespace n ON c.relnamespace = n.oid WHERE c.oid = {qualifiedTableNameParameter.ParameterName}::regclass))";

                    // The variable now holds the target table for the DML below; the parameter
                    // created above keeps the base table's name.
                    qualifiedTableName = QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true);
                    bool addParameters;
                    // The col CTE rebuilds information_schema.columns inline. The first branch
                    // returns base-table columns that own a serial sequence, that lack the
                    // UPDATE,INSERT column privilege, or that are not updatable. The UNION adds
                    // serial-backed primary-key columns of the table itself or of the tables the
                    // named view reads from. UNION removes duplicate names, and every returned
                    // name is left out of the written column lists.
                    using (NpgsqlCommand cmd = CreateCommand(out addParameters, false, 
                        $"WITH col AS (" +
                        $"SELECT current_database()::information_schema.sql_identifier AS table_catalog, nc.nspname::information_schema.sql_identifier AS table_schema, c.relname::information_schema.sql_identifier AS table_name, a.attname::information_schema.sql_identifier AS column_name, a.attnum::information_schema.cardinal_number AS ordinal_position, pg_get_expr(ad.adbin, ad.adrelid)::information_schema.character_data AS column_default, CASE WHEN a.attnotnull OR t.typtype = 'd'::\"char\" AND t.typnotnull THEN 'NO'::text ELSE 'YES'::text END::information_schema.yes_or_no AS is_nullable, CASE WHEN t.typtype = 'd'::\"char\" THEN CASE WHEN bt.typelem <> 0::oid AND bt.typlen = '-1'::integer THEN 'ARRAY'::text WHEN nbt.nspname = 'pg_catalog'::name THEN format_type(t.typbasetype, NULL::integer) ELSE 'USER-DEFINED'::text END ELSE CASE WHEN t.typelem <> 0::oid AND t.typlen = '-1'::integer THEN 'ARRAY'::text WHEN nt.nspname = 'pg_catalog'::name THEN format_type(a.atttypid, NULL::integer) ELSE 'USER-DEFINED'::text END END::information_schema.character_data AS data_type, information_schema._pg_char_max_length(information_schema._pg_truetypid(a.*, t.*), information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS character_maximum_length, information_schema._pg_char_octet_length(information_schema._pg_truetypid(a.*, t.*), information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS character_octet_length, information_schema._pg_numeric_precision(information_schema._pg_truetypid(a.*, t.*), information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_precision, information_schema._pg_numeric_precision_radix(information_schema._pg_truetypid(a.*, t.*), information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_precision_radix, information_schema._pg_numeric_scale(information_schema._pg_truetypid(a.*, t.*), information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_scale, information_schema._pg_datetime_precision(information_schema._pg_truetypid(a.*, t.*), information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS datetime_precision, information_schema._pg_interval_type(information_schema._pg_truetypid(a.*, t.*), information_schema._pg_truetypmod(a.*, t.*))::information_schema.character_data AS interval_type, NULL::integer::information_schema.cardinal_number AS interval_precision, NULL::character varying::information_schema.sql_identifier AS character_set_catalog, NULL::character varying::information_schema.sql_identifier AS character_set_schema, NULL::character varying::information_schema.sql_identifier AS character_set_name, CASE WHEN nco.nspname IS NOT NULL THEN current_database()ELSE NULL::name END::information_schema.sql_identifier AS collation_catalog, nco.nspname::information_schema.sql_identifier AS collation_schema, co.collname::information_schema.sql_identifier AS collation_name, CASE WHEN t.typtype = 'd'::\"char\" THEN current_database() ELSE NULL::name END::information_schema.sql_identifier AS domain_catalog, CASE WHEN t.typtype = 'd'::\"char\" THEN nt.nspname ELSE NULL::name END::information_schema.sql_identifier AS domain_schema, CASE WHEN t.typtype = 'd'::\"char\" THEN t.typname ELSE NULL::name END::information_schema.sql_identifier AS domain_name, current_database()::information_schema.sql_identifier AS udt_catalog, COALESCE(nbt.nspname, nt.nspname)::information_schema.sql_identifier AS udt_schema, COALESCE(bt.typname, t.typname)::information_schema.sql_identifier AS udt_name, NULL::character varying::information_schema.sql_identifier AS scope_catalog, NULL::character varying::information_schema.sql_identifier AS scope_schema, NULL::character varying::information_schema.sql_identifier AS scope_name, NULL::integer::information_schema.cardinal_number AS maximum_cardinality, a.attnum::information_schema.sql_identifier AS dtd_identifier, 'NO'::character varying::information_schema.yes_or_no AS is_self_referencing, 'NO'::character varying::information_schema.yes_or_no AS is_identity, NULL::character varying::information_schema.character_data AS identity_generation, NULL::character varying::information_schema.character_data AS identity_start, NULL::character varying::information_schema.character_data AS identity_increment, NULL::character varying::information_schema.character_data AS identity_maximum, NULL::character varying::information_schema.character_data AS identity_minimum, NULL::character varying::information_schema.yes_or_no AS identity_cycle, 'NEVER'::character varying::information_schema.character_data AS is_generated, NULL::character varying::information_schema.character_data AS generation_expression, CASE WHEN c.relkind = 'r'::\"char\" OR (c.relkind = ANY (ARRAY['v'::\"char\", 'm'::\"char\", 'f'::\"char\"])) AND pg_column_is_updatable(c.oid::regclass, a.attnum, false) THEN 'YES'::text ELSE 'NO'::text END::information_schema.yes_or_no AS is_updatable FROM pg_attribute a LEFT JOIN pg_attrdef ad ON a.attrelid = ad.adrelid AND a.attnum = ad.adnum JOIN (pg_class c JOIN pg_namespace nc ON c.relnamespace = nc.oid) ON a.attrelid = c.oid JOIN (pg_type t JOIN pg_namespace nt ON t.typnamespace = nt.oid) ON a.atttypid = t.oid LEFT JOIN (pg_type bt JOIN pg_namespace nbt ON bt.typnamespace = nbt.oid) ON t.typtype = 'd'::\"char\" AND t.typbasetype = bt.oid LEFT JOIN (pg_collation co JOIN pg_namespace nco ON co.collnamespace = nco.oid) ON a.attcollation = co.oid AND (nco.nspname <> 'pg_catalog'::name OR co.collname <> 'default'::name) WHERE NOT pg_is_other_temp_schema(nc.oid) AND a.attnum > 0 AND NOT a.attisdropped AND (c.relkind = ANY (ARRAY['r'::\"char\", 'v'::\"char\", 'm'::\"char\", 'f'::\"char\"])) AND (pg_has_role(c.relowner, 'USAGE'::text) OR has_column_privilege(c.oid, a.attnum, 'SELECT, INSERT, UPDATE, REFERENCES'::text))), " +
                        $"vtu AS (SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog, nv.nspname::information_schema.sql_identifier AS view_schema, v.relname::information_schema.sql_identifier AS view_name, current_database()::information_schema.sql_identifier AS table_catalog, nt.nspname::information_schema.sql_identifier AS table_schema, t.relname::information_schema.sql_identifier AS table_name FROM pg_namespace nv, pg_class v, pg_depend dv, pg_depend dt, pg_class t, pg_namespace nt WHERE nv.oid = v.relnamespace AND v.relkind IN('v'::\"char\", 'm'::\"char\") AND v.oid = dv.refobjid AND dv.refclassid = 'pg_class'::regclass::oid AND dv.classid = 'pg_rewrite'::regclass::oid AND dv.deptype = 'i'::\"char\" AND dv.objid = dt.objid AND dv.refobjid<> dt.refobjid AND dt.classid = 'pg_rewrite'::regclass::oid AND dt.refclassid = 'pg_class'::regclass::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND(t.relkind = ANY(ARRAY['r'::\"char\", 'v'::\"char\", 'm'::\"char\", 'f'::\"char\"])) AND pg_has_role(t.relowner, 'USAGE'::text))SELECT col.column_name " +
                        $"FROM col " +
                        $"WHERE(pg_get_serial_sequence({qualifiedTableNameParameter.ParameterName},col.column_name) IS NOT NULL OR NOT has_column_privilege(current_user,{qualifiedTableNameParameter.ParameterName}, col.column_name,'UPDATE,INSERT') OR col.is_updatable != 'YES') " +
                        $"AND col.table_schema = {dataSourceSchemaExpr} AND col.table_name = {dataSourceParameter.ParameterName} " +
                        $"UNION SELECT kcu.column_name FROM information_schema.key_column_usage kcu JOIN information_schema.table_constraints t ON kcu.table_schema = t.table_schema AND kcu.table_name = t.table_name AND t.constraint_name = kcu.constraint_name WHERE t.constraint_type = 'PRIMARY KEY' " +
                        $"AND(kcu.table_schema = {dataSourceSchemaExpr} AND kcu.table_name = {dataSourceParameter.ParameterName} " +
                        $"OR kcu.table_schema || '.' || kcu.table_name IN(WITH vtu AS(SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog, nv.nspname::information_schema.sql_identifier AS view_schema, v.relname::information_schema.sql_identifier AS view_name, current_database()::information_schema.sql_identifier AS table_catalog, nt.nspname::information_schema.sql_identifier AS table_schema, t.relname::information_schema.sql_identifier AS table_name FROM pg_namespace nv, pg_class v, pg_depend dv, pg_depend dt, pg_class t, pg_namespace nt WHERE nv.oid = v.relnamespace AND v.relkind IN('v'::\"char\", 'm'::\"char\") AND v.oid = dv.refobjid AND dv.refclassid = 'pg_class'::regclass::oid AND dv.classid = 'pg_rewrite'::regclass::oid AND dv.deptype = 'i'::\"char\" AND dv.objid = dt.objid AND dv.refobjid<> dt.refobjid AND dt.classid = 'pg_rewrite'::regclass::oid AND dt.refclassid = 'pg_class'::regclass::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND(t.relkind = ANY(ARRAY['r'::\"char\", 'v'::\"char\", 'm'::\"char\", 'f'::\"char\"])) AND pg_has_role(t.relowner, 'USAGE'::text))SELECT table_schema || '.' || table_name " +
                        $"FROM vtu " +
                        $"WHERE vtu.view_schema = {dataSourceSchemaExpr} AND vtu.view_name = {dataSourceParameter.ParameterName} "+
                        $")) AND pg_get_serial_sequence({qualifiedTableNameParameter.ParameterName},kcu.column_name) IS NOT NULL"
                    ))
                    {
                        
                        // All three parameters must be present because the query text names each
                        // of them, some more than once.
                        cmd.Parameters.Add(qualifiedTableNameParameter);
                        cmd.Parameters.Add(dataSourceSchemaParameter);
                        cmd.Parameters.Add(dataSourceParameter);

                        string[] excludeCols;
                        using (NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default))
                        {
                            List<string> excludeColumns = new List<string>();
                            while (reader.Read())
                            {
                                // Names are read with GetString because column_name is never null
                                // for catalog rows.
                                excludeColumns.Add(reader.GetString(0));
                            }
                            excludeCols = excludeColumns.ToArray();
                        }

                        // The id column is included in the feature parameters only when the
                        // catalog did not exclude it, for example when it is fed by a sequence.
                        // Only the field lists of the returned object are used below.
                        DbParametersPgsql parameters = (DbParametersPgsql)(await AddParametersToFeatureCommand(cmd, tableInfo, feature, !excludeCols.Contains(tableInfo.IdColumn), DBNull.Value, esriLengthField, esriAreaField, insertLastEditedBy, insertLastEditedDate));

                        // The statements below read values from the staging tables, not from
                        // parameters, so the feature parameters are removed again.
                        cmd.Parameters.Clear();
                        // The comma-separated column list shared by both INSERT statements, with
                        // the excluded columns removed.
                        string columns = parameters.Fields(excludeCols);
                        string unlockStatement = string.Empty;
                        if (unlockFeatures == true)
                        {
                            // When unlocking, updated rows get the lock column set to NULL instead
                            // of the value staged in the update table.
                            unlockStatement = "," + QuoteIdentifier(Resources.LockedByColumn) + "=NULL";
                        }
                        // Deletes run first, matching on the id column alone, so later steps never
                        // see rows that are meant to be removed.
                        cmd.CommandText = $"DELETE FROM {qualifiedTableName} " +
                            $"WHERE {QuoteIdentifier(tableInfo.IdColumn)} IN " +
                            $"(SELECT {QuoteIdentifier(tableInfo.IdColumn)} FROM {deleteTmpTable})";
                        cmd.ExecuteNonQuery();
                        // The regex strips one assignment of the lock column from the alias u,
                        // such as ,"lock"=u."lock", from the update list so the staged lock value
                        // is never copied. For example, "a"=u."a", "lock"=u."lock" becomes
                        // "a"=u."a", and with unlocking ",lock=NULL" is then appended. The pattern
                        // matches only an assignment preceded by a comma and a one-letter alias.
                        cmd.CommandText = String.Format("UPDATE {0} SET {1} " +
                            "FROM {2} AS u " +
                            "WHERE u.{3} = {0}.{3}", qualifiedTableName,
                            new Regex(",\\s*" + Regex.Escape(QuoteIdentifier(Resources.LockedByColumn)) + "\\s*=\\s*\\w\\." + Regex.Escape(QuoteIdentifier(Resources.LockedByColumn))).Replace(parameters.BulkUpdateFields(excludeCols), string.Empty) + unlockStatement,
                            updateTmpTable, QuoteIdentifier(tableInfo.IdColumn));
                        cmd.ExecuteNonQuery();
                        // Staged new rows are copied using only the writable columns, which lets
                        // sequence-backed columns take their defaults.
                        cmd.CommandText = $"INSERT INTO {qualifiedTableName} ({columns}) SELECT {columns} FROM {insertTmpTable}";
                        cmd.ExecuteNonQuery();
                        // Staged updates whose id is missing from the target, including rows
                        // removed by the delete step, are inserted instead of being lost. Because
                        // NOT IN is used, a NULL id anywhere in the target makes this insert add
                        // no rows.
                        cmd.CommandText = $"INSERT INTO {qualifiedTableName} ({columns}) " +
                            $"SELECT {columns} FROM {updateTmpTable} AS u " +
                            $"WHERE u.{QuoteIdentifier(tableInfo.IdColumn)} NOT IN " +
                            $"(SELECT {QuoteIdentifier(tableInfo.IdColumn)} FROM {qualifiedTableName})";
                        cmd.ExecuteNonQuery();
                        // Dropping the tables here keeps repeated bulk updates on the same session
                        // from piling up staging tables until the session ends.
                        cmd.CommandText = $"DROP TABLE {insertTmpTable}";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = $"DROP TABLE {updateTmpTable}";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = $"DROP TABLE {deleteTmpTable}";
                        cmd.ExecuteNonQuery();

                        return true;
                    }
                }
                catch (Exception)
                {
                    // Rethrowing keeps the original stack trace; the finally block still decides
                    // whether to close the connection.
                    throw;
                }
                finally
                {
                    // The connection is closed only if this method opened it, so a caller-owned
                    // connection and its temporary tables stay available.
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                // Close errors are swallowed so they cannot mask the result or the
                                // original exception.
                                this.Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // Reached only when there is no connection, and nothing has been written.
            return false;
        }
    }
}
