/*
 * Adapts the generic database layer to PostgreSQL with PostGIS. It supplies the quoting, naming
 * and column-type rules, and queries pg_catalog directly for datasets, schemas and object
 * existence. Setting ConnectionString builds an Npgsql data source that maps geometry through
 * NetTopologySuite, checks that PostGIS is present, and leaves the connection closed.
 * _dbConnection, _dbTransaction and _userDefaultSchema are shared by every member.
 * ConnectionString must be set before the other members can reach the database. The query methods
 * note whether the connection was closed on entry and close it again afterwards, so callers that
 * opened it keep it open.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Valid;
using Npgsql;
using Npgsql.NetTopologySuite;
using Npgsql.Schema;
using NpgsqlTypes;

namespace Seldanix.GISquirrel.Pro.Db
{
    [DatabaseType(DatabaseType.PostGis)]
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// CTE "vtu": one row for each pair of a view or materialized view and a relation it reads.
        /// dv ties the view to its rewrite rule through an internal ('i') dependency. dt ties that
        /// same rule to each relation it references, and dv.refobjid &lt;&gt; dt.refobjid drops the
        /// view's own entry. Referenced relations can be tables, views, materialized views or
        /// foreign tables, and only those whose owner role the current user has USAGE on are kept.
        /// DISTINCT collapses rules that reference a table several times.
        /// </summary>
        private const string InformationSchemaViewTableUsageCte =
            "vtu AS (" +
            "SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog," +
            "nv.nspname::information_schema.sql_identifier AS view_schema," +
            "v.relname::information_schema.sql_identifier AS view_name," +
            "current_database()::information_schema.sql_identifier AS table_catalog," +
            "nt.nspname::information_schema.sql_identifier AS table_schema," +
            "t.relname::information_schema.sql_identifier AS table_name " +
            "FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt " +
            "WHERE nv.oid = v.relnamespace " +
            "AND v.relkind IN ('v'::\"char\",'m'::\"char\") " +
            "AND v.oid = dv.refobjid " +
            "AND dv.refclassid = 'pg_class'::regclass::oid " +
            "AND dv.classid = 'pg_rewrite'::regclass::oid " +
            "AND dv.deptype = 'i'::\"char\" " +
            "AND dv.objid = dt.objid " +
            "AND dv.refobjid <> dt.refobjid " +
            "AND dt.classid = 'pg_rewrite'::regclass::oid " +
            "AND dt.refclassid = 'pg_class'::regclass::oid " +
            "AND dt.refobjid = t.oid " +
            "AND t.relnamespace = nt.oid " +
            "AND (t.relkind = ANY (ARRAY['r'::\"char\",'v'::\"char\",'m'::\"char\",'f'::\"char\"])) " +
            "AND pg_has_role(t.relowner, 'USAGE'::text))";

        /// <summary>
        /// CTE "vcu": the same rewrite-rule dependency walk as vtu, taken down to column level.
        /// dt.refobjsubid is matched against pg_attribute.attnum, so each row names one column of a
        /// referenced relation that the view depends on.
        /// </summary>
        private const string InformationSchemaViewColumnUsageCte =
            "vcu AS (" +
            "SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog," +
            "nv.nspname::information_schema.sql_identifier AS view_schema," +
            "v.relname::information_schema.sql_identifier AS view_name," +
            "current_database()::information_schema.sql_identifier AS table_catalog," +
            "nt.nspname::information_schema.sql_identifier AS table_schema," +
            "t.relname::information_schema.sql_identifier AS table_name," +
            "a.attname::information_schema.sql_identifier AS column_name " +
            "FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt,pg_attribute a " +
            "WHERE nv.oid = v.relnamespace " +
            "AND v.relkind IN('v'::\"char\",'m'::\"char\") " +
            "AND v.oid = dv.refobjid " +
            "AND dv.refclassid = 'pg_class'::regclass::oid " +
            "AND dv.classid = 'pg_rewrite'::regclass::oid " +
            "AND dv.deptype = 'i'::\"char\" " +
            "AND dv.objid = dt.objid " +
            "AND dv.refobjid <> dt.refobjid " +
            "AND dt.classid = 'pg_rewrite'::regclass::oid " +
            "AND dt.refclassid = 'pg_class'::regclass::oid " +
            "AND dt.refobjid = t.oid " +
            "AND t.relnamespace = nt.oid " +
            "AND(t.relkind = ANY(ARRAY['r'::\"char\",'v'::\"char\",'m'::\"char\",'f'::\"char\"])) " +
            "AND t.oid = a.attrelid " +
            "AND dt.refobjsubid = a.attnum " +
            "AND pg_has_role(t.relowner, 'USAGE'::text))";

        /// <summary>
        /// CTE "col" is built straight from pg_catalog. It yields one row for each live user column
        /// (attnum &gt; 0, not dropped) of tables, views, materialized views and foreign tables,
        /// and leaves out other sessions' temp schemas. data_type looks through a domain to its
        /// base type, reports arrays as 'ARRAY', formats pg_catalog types with format_type, and
        /// reports anything else as 'USER-DEFINED'. Identity and generation columns are fixed
        /// constants ('NO', 'NEVER'). A column is visible when its owner role grants USAGE or any
        /// of SELECT/INSERT/UPDATE/REFERENCES is held on it.
        /// </summary>
        private const string InformationSchemaColumnsCte =
            "col AS (SELECT current_database()::information_schema.sql_identifier AS table_catalog," +
                     "nc.nspname::information_schema.sql_identifier AS table_schema," +
                     "c.relname::information_schema.sql_identifier AS table_name," +
                     "a.attname::information_schema.sql_identifier AS column_name," +
                     "a.attnum::information_schema.cardinal_number AS ordinal_position," +
                     "pg_get_expr(ad.adbin, ad.adrelid)::information_schema.character_data AS column_default," +
                     "CASE WHEN a.attnotnull OR t.typtype = 'd'::\"char\" AND t.typnotnull THEN 'NO'::text ELSE 'YES'::text END::information_schema.yes_or_no AS is_nullable," +
                     "CASE WHEN t.typtype = 'd'::\"char\" THEN " +
                     "CASE WHEN bt.typelem <> 0::oid AND bt.typlen = '-1'::integer THEN 'ARRAY'::text " +
                     "WHEN nbt.nspname = 'pg_catalog'::name THEN format_type(t.typbasetype, NULL::integer) " +
                     "ELSE 'USER-DEFINED'::text END " +
                     "ELSE CASE " +
                     "WHEN t.typelem <> 0::oid AND t.typlen = '-1'::integer THEN 'ARRAY'::text " +
                     "WHEN nt.nspname = 'pg_catalog'::name THEN format_type(a.atttypid, NULL::integer) " +
                     "ELSE 'USER-DEFINED'::text END END::information_schema.character_data AS data_type," +
                     "information_schema._pg_char_max_length(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS character_maximum_length," +
                     "information_schema._pg_char_octet_length(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS character_octet_length," +
                     "information_schema._pg_numeric_precision(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_precision," +
                     "information_schema._pg_numeric_precision_radix(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_precision_radix," +
                     "information_schema._pg_numeric_scale(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS numeric_scale," +
                     "information_schema._pg_datetime_precision(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.cardinal_number AS datetime_precision," +
                     "information_schema._pg_interval_type(information_schema._pg_truetypid(a.*, t.*),information_schema._pg_truetypmod(a.*, t.*))::information_schema.character_data AS interval_type," +
                     "NULL::integer::information_schema.cardinal_number AS interval_precision," +
                     "NULL::character varying::information_schema.sql_identifier AS character_set_catalog," +
                     "NULL::character varying::information_schema.sql_identifier AS character_set_schema," +
                     "NULL::character varying::information_schema.sql_identifier AS character_set_name," +
                     "CASE WHEN nco.nspname IS NOT NULL THEN current_database()ELSE NULL::name END::information_schema.sql_identifier AS collation_catalog," +
                     "nco.nspname::information_schema.sql_identifier AS collation_schema," +
                     "co.collname::information_schema.sql_identifier AS collation_name," +
                     "CASE WHEN t.typtype = 'd'::\"char\" THEN current_database() ELSE NULL::name END::information_schema.sql_identifier AS domain_catalog," +
                     "CASE WHEN t.typtype = 'd'::\"char\" THEN nt.nspname ELSE NULL::name END::information_schema.sql_identifier AS domain_schema," +
                     "CASE WHEN t.typtype = 'd'::\"char\" THEN t.typname ELSE NULL::name END::information_schema.sql_identifier AS domain_name," +
                     "current_database()::information_schema.sql_identifier AS udt_catalog," +
                     "COALESCE(nbt.nspname, nt.nspname)::information_schema.sql_identifier AS udt_schema," +
                     "COALESCE(bt.typname, t.typname)::information_schema.sql_identifier AS udt_name," +
                     "NULL::character varying::information_schema.sql_identifier AS scope_catalog," +
                     "NULL::character varying::information_schema.sql_identifier AS scope_schema," +
                     "NULL::character varying::information_schema.sql_identifier AS scope_name," +
                     "NULL::integer::information_schema.cardinal_number AS maximum_cardinality," +
                     "a.attnum::information_schema.sql_identifier AS dtd_identifier," +
                     "'NO'::character varying::information_schema.yes_or_no AS is_self_referencing," +
                     "'NO'::character varying::information_schema.yes_or_no AS is_identity," +
                     "NULL::character varying::information_schema.character_data AS identity_generation," +
                     "NULL::character varying::information_schema.character_data AS identity_start," +
                     "NULL::character varying::information_schema.character_data AS identity_increment," +
                     "NULL::character varying::information_schema.character_data AS identity_maximum," +
                     "NULL::character varying::information_schema.character_data AS identity_minimum," +
                     "NULL::character varying::information_schema.yes_or_no AS identity_cycle," +
                     "'NEVER'::character varying::information_schema.character_data AS is_generated," +
                     "NULL::character varying::information_schema.character_data AS generation_expression," +
                     "CASE WHEN c.relkind = 'r'::\"char\" OR (c.relkind = ANY (ARRAY['v'::\"char\",'m'::\"char\",'f'::\"char\"])) AND " +
                     "pg_column_is_updatable(c.oid::regclass,a.attnum,false) THEN 'YES'::text ELSE 'NO'::text END::information_schema.yes_or_no AS is_updatable " +
                     "FROM pg_attribute a LEFT JOIN pg_attrdef ad ON a.attrelid = ad.adrelid AND a.attnum = ad.adnum " +
                     "JOIN (pg_class c JOIN pg_namespace nc ON c.relnamespace = nc.oid) ON a.attrelid = c.oid " +
                     "JOIN (pg_type t JOIN pg_namespace nt ON t.typnamespace = nt.oid) ON a.atttypid = t.oid " +
                     "LEFT JOIN (pg_type bt JOIN pg_namespace nbt ON bt.typnamespace = nbt.oid) ON t.typtype = 'd'::\"char\" AND t.typbasetype = bt.oid " +
                     "LEFT JOIN (pg_collation co JOIN pg_namespace nco ON co.collnamespace = nco.oid) ON a.attcollation = co.oid AND (nco.nspname <> 'pg_catalog'::name OR co.collname <> 'default'::name) " +
                     "WHERE NOT pg_is_other_temp_schema(nc.oid) AND a.attnum > 0 AND NOT a.attisdropped AND (c.relkind = ANY (ARRAY['r'::\"char\",'v'::\"char\",'m'::\"char\",'f'::\"char\"])) AND (pg_has_role(c.relowner, 'USAGE'::text) OR has_column_privilege(c.oid,a.attnum,'SELECT, INSERT, UPDATE, REFERENCES'::text)))";

        /// <summary>
        /// Matches a parenthesised length, such as "(50)" in "varchar(50)".
        /// </summary>
        private static Regex _rxTextFieldTypeReplaceLength;
        /// <summary>
        /// Anchored "major.minor" pattern. "3.4" gives maj=3 and min=4, while "3.4.1" fails to
        /// match because of the $ anchor.
        /// </summary>
        private static Regex _rxVersion;

        #region Private Fields

        private const string _parameterPrefixPosition = "$";
        private bool _statisticsForced;
        private bool _removeDefaultValueFunctions;
        private string _createSpatialIndexErrorMessage;
        private KeyValuePair<string, string> _updateFClass;
        private NpgsqlDataSource _dataSource;
        private NpgsqlDataSourceBuilder _dataSourceBuilder;
        /// <summary>
        /// The four version fields start at -1, a value no real version number takes.
        /// </summary>
        private int _pgsqlVersionMajor = -1;
        private int _pgsqlVersionMinor = -1;
        private int _postGisVersionMajor = -1;
        private int _postGisVersionMinor = -1;

        #endregion

        /// <summary>
        /// Runs once per AppDomain, before any instance exists. The _assemblyResolveWired flag
        /// keeps OnAssemblyResolve from being subscribed twice. CreateNtsObjects runs here, so it
        /// happens before any instance can reach the UseNetTopologySuite call in the
        /// ConnectionString setter.
        /// </summary>
        static DbPgsql()
        {
            _rxTextFieldTypeReplaceLength = new Regex(@"\([0-9]+\)", RegexOptions.Compiled);
            _rxVersion = new Regex(@"^(?<maj>\d+)\.(?<min>\d+)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (!_assemblyResolveWired)
            {
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
                _assemblyResolveWired = true;
            }

            CreateNtsObjects();
        }

        /// <summary>
        /// Wraps the path in a ConnectionFile and hands it to the internal constructor.
        /// </summary>
        protected DbPgsql(string connFilePath) : this(new ConnectionFile(connFilePath, false))
        {
        }

        internal DbPgsql(ConnectionFile connFile) : base(connFile)
        {
            // The invalid-name pattern is built after the base constructor has stored
            // _connectionFile, which it reads.
            _invalidObjectNameRegex = InvalidObjectNameCharacters(_connectionFile);
        }

        /// <summary>
        /// Both quote characters are the double quote, PostgreSQL's delimiter for identifiers, as
        /// in "my table".
        /// </summary>
        protected override string QuotePrefix
        {
            get { return "\""; }
        }

        protected override string QuoteSuffix
        {
            get { return "\""; }
        }

        protected override string SchemaSeparator
        {
            get { return "."; }
        }

        protected override string FeatureClassTableSchema
        {
            get { return "public"; }
        }

        protected override string OgcMetadataTableSchema
        {
            get { return "public"; }
        }

        protected override string DomainsTableSchema
        {
            get { return FeatureClassTableSchema; }
        }

        protected override string ParameterPrefix
        {
            get { return "@"; }
        }

        /// <summary>
        /// Characters rejected in object names. InvalidStartingCharacters reuses the same set for
        /// the first character.
        /// </summary>
        protected override string InvalidCharacters
        {
            get { return "~-!{%}^'&.(\\)`"; }
        }

        protected override string InvalidStartingCharacters
        {
            get { return InvalidCharacters; }
        }

        /// <summary>
        /// serial gives the gid id column an auto-incrementing integer.
        /// </summary>
        protected override string IdFieldType
        {
            get { return "serial"; }
        }

        protected override string TextFieldType
        {
            get { return "varchar"; }
        }

        /// <summary>
        /// The "(50)" length suffix is the form _rxTextFieldTypeReplaceLength matches.
        /// </summary>
        protected override string DefaultTextFieldType
        {
            get { return "varchar(50)"; }
        }

        protected override string DefaultDateFieldType
        {
            get { return "timestamp"; }
        }

        protected override string XMLDataType
        {
            get { return "xml"; }
        }

        protected override string GeometryFieldType
        {
            get { return "geometry"; }
        }

        protected override StringComparison IdentifierComparison
        {
            get { return StringComparison.OrdinalIgnoreCase; }
        }

        /// <summary>
        /// Each read returns a new comparer bound to this instance.
        /// </summary>
        public override StringComparer IdentifierComparer
        {
            get { return new IdentifierComparerClass(this); }
        }

        public override DatabaseType DatabaseType
        {
            get { return DatabaseType.PostGis; }
        }

        public override string IdColumnName
        {
            get { return "gid"; }
        }

        public override string GeometryColumnName
        {
            get { return "geom"; }
        }

        public override string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            // Flow for a new, non-empty value: parse it, raise the pool size, rebuild the data
            // source with NTS geometry mapping, open, verify PostGIS, load the default schema and
            // domains table schema, then close. Any failure on that path clears both the
            // connection and the stored string.
            set
            {
                // If they are the same, do nothing
                if (value != _connectionString)
                    // If the new string is null or empty, close and dispose the connection and set to null
                    if (string.IsNullOrEmpty(_connectionString = value))
                    {
                        if (_dbConnection != null)
                        {
                            if ((_dbConnection.State | ConnectionState.Open) == ConnectionState.Open)
                            {
                                _dbConnection.Close();
                            }
                            
                            _dbConnection = null;
                        }
                    }
                    else
                    {
                        try
                        {
                            // The builder allows MaxPoolSize to be adjusted without editing the
                            // raw string. For example, a string with Maximum Pool Size=100 leaves
                            // here as 200, while 300 is kept.
                            var connectionString = new NpgsqlConnectionStringBuilder(_connectionString);

                            // Store max pool size at no less than 200 to prevent connection pool exhaustion
                            if (connectionString.MaxPoolSize < 200)
                                connectionString.MaxPoolSize = 200;

                            var dataSourceBuilder = new NpgsqlDataSourceBuilder(connectionString.ConnectionString);
                            // Geometry columns are read and written as NTS geometries, using the
                            // shared factory and precision model with X, Y, Z and M ordinates.
                            dataSourceBuilder.UseNetTopologySuite(_coordSeqFactory, _precisionModel, NetTopologySuite.Geometries.Ordinates.XYZM, false);
                            // The old connection and data source are disposed before being
                            // replaced, so the previous data source's pool is not left open
                            // alongside the new one.
                            _dbConnection?.Dispose();
                            _dataSource?.Dispose();
                            _dataSourceBuilder = dataSourceBuilder;
                            _dataSource = dataSourceBuilder.Build();
                            // The connection must come from the data source, not be built
                            // separately, so that it carries the NTS type mapping.
                            _dbConnection = _dataSource.CreateConnection();

                            // Open connection and check if PostGIS is installed
                            OpenConnectionInternal();
                            // Without PostGIS this throws. The catch below takes that exception
                            // too, so the setter ends with a null connection string instead of
                            // propagating the error.
                            if (!GetPostGisVersion())
                                throw new Exception(string.Format(Properties.Resources.ErrorPostGIS,
                                    _dbConnection != null
                                        ? _dbConnection.DataSource + ":" + _dbConnection.Database
                                        : "database"));
                            _userDefaultSchema = GetUserDefaultSchema(_userDefaultSchema);
                            UpdateDomainsTableSchema(true, null);

                            // Validation leaves the connection closed. Callers open it again
                            // through OpenConnection or the query methods.
                            _dbConnection.Close();
                        }
                        catch (Exception)
                        {
                            // Silently fail as connection errors are handled where the driver is called and don't need to be handled here
                            try
                            {
                                _dbConnection?.Close();
                            }
                            catch
                            {
                            }
                            // Clearing both fields makes ConnectionState report Closed and makes
                            // the null-connection guards in other members skip their work.
                            _dbConnection = null;
                            _connectionString = null;
                        }
                    }
            }
        }

        public override NpgsqlConnection Connection
        {
            get { return _dbConnection; }
        }

        public override string DatabaseName
        {
            get
            {
                return _dbConnection?.Database;
            }
        }

        public override string UserDefaultSchema
        {
            get
            {
                // Filled on first read if the setter or OpenConnection has not yet done so.
                if (string.IsNullOrEmpty(_userDefaultSchema))
                    _userDefaultSchema = GetUserDefaultSchema(_userDefaultSchema);

                return _userDefaultSchema;
            }
        }

        public override string GlobalDefaultSchema
        {
            get { return "public"; }
        }

        public override bool CanBulkUpdate
        {
            get { return true; }
        }

        public override ConnectionState ConnectionState
        {
            // Reports Closed when no connection exists instead of throwing.
            get { return _dbConnection?.State ?? ConnectionState.Closed; }
        }

        public override void OpenConnection()
        {
            try
            {
                // Clears every Npgsql pool in the process, not only this instance's, before
                // opening.
                NpgsqlConnection.ClearAllPools();
                // After opening, the default schema and domains table schema are refreshed, as in
                // the setter. An InvalidOperationException, raised when no connection string has
                // been set, is swallowed. A DbException is rethrown, and other exceptions
                // propagate.
                OpenConnectionInternal();
                _userDefaultSchema = GetUserDefaultSchema(_userDefaultSchema);
                UpdateDomainsTableSchema(true, null);
            }
            catch (InvalidOperationException)
            {
                // OpenConnection called before ConnectionString has been set
            }
            catch (DbException)
            {
                throw;
            }
        }

        /// <summary>
        /// Does nothing when there is no connection.
        /// </summary>
        public override void CloseConnection()
        {
            if (Connection != null)
                try
                {
                    if (_dbConnection.State.HasFlag(ConnectionState.Open))
                        _dbConnection.Close();

                    // The transaction reference is dropped without an explicit commit or rollback.
                    _dbTransaction = null;
                }
                catch (Exception)
                {
                    throw;
                }
        }

        /// <summary>
        /// Does nothing without a connection. Any open transaction is committed only when
        /// commitPrevious is true and is rolled back otherwise. A new one is then started at the
        /// requested isolation level, so at most one transaction is held at a time.
        /// </summary>
        public override void BeginTransaction(IsolationLevel isolationLevel, bool commitPrevious)
        {
            if (Connection != null)
            {
                OpenConnectionInternal();
                if (_dbTransaction != null && commitPrevious)
                    _dbTransaction.Commit();
                else
                    _dbTransaction?.Rollback();
                _dbTransaction = Connection.BeginTransaction(isolationLevel);
            }
        }

        public override void CommitTransaction()
        {
            if (_dbTransaction != null)
            {
                // Commit runs only while the connection is open. The reference is still cleared
                // and TransactionCommitted still fires when the connection had already closed.
                if (_dbTransaction.Connection.State.HasFlag(ConnectionState.Open))
                    _dbTransaction.Commit();
                _dbTransaction = null;
                TransactionCommitted?.Invoke();
            }
        }

        /// <summary>
        /// Mirrors CommitTransaction but raises no event.
        /// </summary>
        public override void RollbackTransaction()
        {
            if (_dbTransaction != null)
            {
                if (_dbTransaction.Connection.State.HasFlag(ConnectionState.Open))
                    _dbTransaction.Rollback();
                _dbTransaction = null;
            }
        }

        /// <summary>
        /// Private, so only handlers attached inside this class receive it.
        /// </summary>
        private event TransactionCommittedEventHandler TransactionCommitted;

        /// <summary>
        /// Returns an empty list when there is no connection.
        /// </summary>
        public override List<string> DatasetNames()
        {
            var datasets = new List<string>();
            if (_dbConnection != null)
            {
                // The entry state decides whether the finally block closes the connection again.
                var state = _dbConnection.State;

                try
                {
                    OpenConnectionInternal();

                    // The inner joins with pg_class and pg_namespace keep only registrations whose
                    // data-source schema and table still exist. A registered name whose table was
                    // dropped is left out.
                    using (var dbCtoFc = CreateCommand(out _, false,
                               $"SELECT t1.{QuoteIdentifier(_featureClassNameColumn)} " +
                               $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} t1 " +
                               $"JOIN pg_class c ON t1.{QuoteIdentifier(_featureClassDataSourceColumn)} = c.relname " +
                               $"JOIN pg_namespace n ON c.relnamespace = n.oid AND t1.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = n.nspname"))
                    {
                        using (var dbReader = dbCtoFc.ExecuteReader(CommandBehavior.Default))
                        {
                            while (dbReader.Read())
                                datasets.Add(dbReader[_featureClassNameColumn].ToString());
                            dbReader.Close();
                        }
                    }
                }
                catch
                {
                    // Ignore error and return what we have but ensure the connection is closed
                }
                finally
                {
                    if (state == ConnectionState.Closed && _dbConnection != null && _dbConnection.State != ConnectionState.Closed)
                        _dbConnection.Close();
                }
            }

            return datasets;
        }

        /// <summary>
        /// Returns an empty info for a null or empty name, and null when no registration row
        /// matches.
        /// </summary>
        public override GISquirrelTableInfo DatasetDetails(string dbFeatureClassName)
        {
            var info = new GISquirrelTableInfo();
            if (!string.IsNullOrEmpty(dbFeatureClassName))
            {
                var state = _dbConnection.State;

                try
                {
                    // Only the last part of a qualified name is kept. For example,
                    // "myschema.roads" is looked up as "roads".
                    ParseTableName(dbFeatureClassName, out _, out _, out dbFeatureClassName);
                    OpenConnectionInternal();
                    using (var dbCommand = CreateCommand(out _, false, null))
                    {
                        const string spatialIndexAlias = "spatialindex";
                        var paramName = ParameterName(_featureClassNameColumn);

                        var dsNameParam = CreateParameter(_featureClassNameColumn, NpgsqlDbType.Varchar, dbFeatureClassName, null);
                        // The extra columns DataSourceCatalog and spatialindex are added alongside
                        // the register row so that PropertyDictionary and GetOrdinal can find
                        // them.
                        dbCommand.CommandText =
                            $"SELECT *,current_database() AS {QuoteIdentifier("DataSourceCatalog")},NULL AS {spatialIndexAlias} " +
                            $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                            $"WHERE {QuoteIdentifier(_featureClassNameColumn)} = {dsNameParam.ParameterName}";
                        info.Name = dbFeatureClassName;

                        dbCommand.Parameters.Add(dsNameParam);
                        using (var dbReader = dbCommand.ExecuteReader(CommandBehavior.Default))
                        {
                            if (dbReader.Read())
                            {
                                var properties = PropertyDictionary(dbReader);
                                var spatialIndexOrdinal = dbReader.GetOrdinal(spatialIndexAlias);

                                var fClass = new FeatureClassTable();
                                // Each reader column that PropertyDictionary maps to a
                                // FeatureClassTable property is copied onto fClass by invoking its
                                // value getter.
                                foreach (var property in properties) property.Key.SetValue(fClass, property.Value());

                                info = new GISquirrelTableInfo(fClass)
                                {
                                    TableName = QualifyTableName(fClass.DataSourceSchema, fClass.DataSource, false),
                                    SpatialIndexName = spatialIndexOrdinal > -1 && !dbReader.IsDBNull(spatialIndexOrdinal) 
                                        ? dbReader.GetString(spatialIndexOrdinal) 
                                        : null
                                };
                                dbReader.Close();
                            }
                            else
                            {
                                dbReader.Close();

                                info=null;
                            }
                        }

                        if (info != null)
                        {
                            // Reuses the command. The feature class name parameter added earlier
                            // is still attached and is referenced through paramName. Only the
                            // first domains row is read, and NULL schema or name values are left
                            // unset.
                            dbCommand.CommandText =
                                $"SELECT {_lutSchemaColumn}, {_lutNameColumn} " +
                                $"FROM {QualifyTableName(DomainsTableSchema, _domainsTableName, true)} " +
                                $"WHERE {_domainFeatureClassNameColumn} = {paramName}";
                            using (var lutReader = dbCommand.ExecuteReader())
                            {
                                if (lutReader.Read())
                                {
                                    if (!lutReader.IsDBNull(0))
                                        info.LutSchema = lutReader.GetString(0);
                                    if (!lutReader.IsDBNull(1))
                                        info.LutName = lutReader.GetString(1);
                                }
                            }

                            // Field details are loaded last, once the table name and lookup are
                            // known.
                            info.FieldInfo = GetFieldInfo(info);
                        }
                    }
                }
                catch (Exception)
                {
                    // Exceptions propagate. The finally block still restores a closed connection.
                    throw;
                }
                finally
                {
                    // If our connection wasn't open, now close it.
                    if (state == ConnectionState.Closed)
                        CloseConnection();
                }
            }

            return info;
        }

        /// <summary>
        /// Returns false when objectName is empty or there is no connection. Otherwise it counts
        /// pg_class rows of the requested kind that have an exact schema and name match.
        /// </summary>
        public override bool ObjectExists(ObjectTypes objType, string objectSchema, string objectName)
        {
            if (!string.IsNullOrEmpty(objectName) && Connection != null)
            {
                var state = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    using (var dbCommand = CreateCommand(out _, false, null))
                    {
                        if (string.IsNullOrEmpty(objectSchema))
                            objectSchema = _userDefaultSchema;
                        var schemaParam =
                            CreateParameter("objectSchema", NpgsqlDbType.Varchar, objectSchema, null);
                        var nameParam = CreateParameter("objectName", NpgsqlDbType.Varchar, objectName, null);
                        dbCommand.Parameters.Add(schemaParam);
                        dbCommand.Parameters.Add(nameParam);
                        switch (objType)
                        {
                            case ObjectTypes.Table:
                                // relkind 'r' means ordinary tables only. The View case accepts
                                // 'v' and 'm', so materialized views count as views. Both accepts
                                // all three.
                                dbCommand.CommandText =
                                    "SELECT count(*) AS N FROM pg_class c JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                    $"WHERE c.relkind = 'r' AND n.nspname = {schemaParam.ParameterName} AND c.relname = {nameParam.ParameterName}";
                                break;
                            case ObjectTypes.View:
                                dbCommand.CommandText =
                                    "SELECT count(*) AS N FROM pg_class c JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                    $"WHERE c.relkind IN ('v','m') AND n.nspname = {schemaParam.ParameterName} AND c.relname = {nameParam.ParameterName}";

                                break;
                            case ObjectTypes.Both:
                                dbCommand.CommandText =
                                    "SELECT count(*) AS N FROM pg_class c JOIN pg_namespace n ON c.relnamespace = n.oid " +
                                    $"WHERE c.relkind IN ('r','v','m') AND n.nspname = {schemaParam.ParameterName} AND c.relname = {nameParam.ParameterName}";

                                break;
                        }

                        // ExecuteScalar returns a bigint count, which is converted and tested for
                        // at least one match.
                        return Convert.ToInt32(dbCommand.ExecuteScalar()) > 0;
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // If our connection wasn't open, now close it.
                    if (state == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                CloseConnection();
                            }
                            catch
                            {
                            }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns an empty list without a connection, and null when the query fails.
        /// </summary>
        public override List<string> GetSchemas()
        {
            var schemas = new List<string>();
            if (Connection != null)
            {
                var state = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // !~ is a regex match, so any name containing pg_toast or pg_temp is excluded.
                    // For example, pg_toast_temp_1 and pg_temp_3 are dropped, while public is
                    // kept.
                    using (var dbCommand = CreateCommand(out _, false,
                               "SELECT nspname AS \"SCHEMA_NAME\" FROM pg_namespace " +
                               "WHERE nspname NOT IN ('information_schema', 'pg_catalog') AND nspname !~ 'pg_toast' AND nspname !~ 'pg_temp'"))
                    using (var dbReader = dbCommand.ExecuteReader())
                    {
                        while (dbReader.Read())
                            if (!dbReader.IsDBNull(0))
                                schemas.Add(dbReader.GetString(0));
                    }
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    // If our connection wasn't open, now close it.
                    if (state == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                CloseConnection();
                            }
                            catch
                            {
                            }
                }
            }

            return schemas;
        }
    }
}
