/*
 * Connects the shared database layer to Microsoft SQL Server. It manages one SqlConnection and one
 * SqlTransaction, and it reads a feature class catalog table joined against INFORMATION_SCHEMA or
 * sys catalog views. The ConnectionString setter and OpenConnection both open the connection,
 * refresh the cached default schema and call UpdateDomainsTableSchema before any other work. Most
 * query methods record the connection state first, open the connection through
 * OpenConnectionInternal, and close it again in finally only if it was closed on entry. Geometry
 * values go through one static SqlServerBytesReader and SqlServerBytesWriter pair that every
 * instance shares.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using Microsoft.Data.SqlClient;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Seldanix.GISquirrel.Pro.Db
{
    [DatabaseTypeAttribute(DatabaseType.MssqlSpatial)]
    [DatabaseTypeAttribute(DatabaseType.MssqlNonSpatial)]
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <summary>
        /// Runs once per type. It hooks AssemblyResolve only if the static flag is still unset, so
        /// the handler is not added twice. It then builds the NTS objects and creates the shared
        /// geometry reader and writer. Both handle XYZM ordinates with IsGeography false, so bytes
        /// are read and written as the planar geometry type rather than geography.
        /// </summary>
        static DbMssql()
        {
            if (!_assemblyResolveWired)
            {
                System.AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

                _assemblyResolveWired = true;
            }

            CreateNtsObjects();

            if (_sqlBytesReader == null)
                _sqlBytesReader = new SqlServerBytesReader(NetTopologySuite.NtsGeometryServices.Instance) { HandleOrdinates = Ordinates.XYZM, IsGeography = false };

            if (_sqlBytesWriter == null)
                _sqlBytesWriter = new SqlServerBytesWriter() { HandleOrdinates = Ordinates.XYZM, IsGeography = false };
        }

        /// <summary>
        /// Wraps the path in a ConnectionFile and hands it to the internal constructor, which does
        /// the real setup.
        /// </summary>
        protected DbMssql(string connFilePath)
            : this(new ConnectionFile(connFilePath, false))
        { }
        /// <summary>
        /// Captures the length at the end of a column type string. For example, "nvarchar(50)"
        /// gives length "50" and "nvarchar( MAX )" gives "MAX". The \z anchor means only a
        /// parenthesised length at the very end of the string matches.
        /// </summary>
        private readonly Regex _textFieldTypeSplitRegex = new Regex(@"\(\s*(?<length>(MAX|[0-9]+))\s*\)\s*\z", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Matches WHERE as a whole word in any case, so a column such as "somewhere" does not
        /// match.
        /// </summary>
        private readonly Regex _rxWhere = new Regex(@"\bWHERE\b", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// A fixed en-US culture, so formatting does not depend on the machine's regional settings.
        /// </summary>
        private readonly CultureInfo _ciUS = new CultureInfo("en-us");

        #region internal structures

        /// <summary>
        /// Server releases the code can tell apart; UnknownVersion is the default until a version
        /// has been found.
        /// </summary>
        protected enum MssqlVersion
        {
            SqlServer2000,
            SqlServer2005,
            SqlServer2008,
            SqlServer2012,
            SqlServer2014,
            SqlServer2016,
            SqlServer2017,
            SqlServer2019,
            UnknownVersion
        }

        #endregion

        /// <summary>
        /// Until set, this stays UnknownVersion. DatasetNames then uses the sysusers/sysobjects
        /// query, and DatasetDetails skips the spatial index lookup.
        /// </summary>
        private MssqlVersion _databaseVersion = MssqlVersion.UnknownVersion;
        private string _userName;
        private string _fullUserName;
        /// <summary>
        /// Null means the Azure check has not run yet; IsAzure fills it on first use.
        /// </summary>
        private bool? _isAzure;
        private string _errorMsg;

        /// <summary>
        /// Static, so every DbMssql instance shares this one reader and this one writer built in
        /// the static constructor.
        /// </summary>
        private static SqlServerBytesReader _sqlBytesReader;
        private static SqlServerBytesWriter _sqlBytesWriter;

        /// <summary>
        /// INTERNAL ONLY!  FOR INTERNAL USE ONLY!
        /// </summary>
        internal DbMssql(ConnectionFile connFile)
            : base(connFile)
        {
            // Builds the regex of disallowed object name characters from the connection file
            // settings once, at construction.
            _invalidObjectNameRegex = InvalidObjectNameCharacters(_connectionFile);
        }

        public override DatabaseType DatabaseType => DatabaseType.MssqlSpatial;

        public override string IdColumnName => "id";

        public override string GeometryColumnName => "geom";

        /// <summary>
        /// Setting a new value replaces the whole connection. The setter never throws, because the
        /// outer catch swallows every error.
        /// </summary>
        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                // Assigning the same string again does nothing, so the connection is not rebuilt.
                if (value != _connectionString)
                {
                    try
                    {
                        // The string is stored before any connection attempt, so it stays set even
                        // if opening fails below.
                        _connectionString = value;

                        if (string.IsNullOrEmpty(_connectionString))
                        {
                            if (_dbConnection != null)
                            {
                                if ((_dbConnection.State | ConnectionState.Open) == ConnectionState.Open)
                                    _dbConnection.Close();

                                // An empty or null string leaves the instance with no connection,
                                // and Connection then returns null.
                                _dbConnection = null;
                            }
                        }
                        else
                        {
                            try
                            {
                                // The old connection is disposed before the new one is made, so it
                                // does not remain open under the replaced string.
                                _dbConnection?.Dispose();
                                _dbConnection = new SqlConnection(_connectionString);
                                _dbConnection.Open();

                                if ((_dbConnection.State | ConnectionState.Open) == ConnectionState.Open)
                                {
                                    // Loads the default schema and prepares the domains table
                                    // while the new connection is open, then closes it so the
                                    // instance starts out closed.
                                    _userDefaultSchema = GetUserDefaultSchema(_userDefaultSchema);

                                    // This temporary version of the domains table name can cause problems when updating a table that previously had a
                                    // "temp" domain table, because it will try to link the current domain to the old one. Thus, the tempNow=true parameter
                                    UpdateDomainsTableSchema(true, null);

                                    _dbConnection.Close();
                                }
                            }
                            catch (Exception)
                            {
                                // If opening or the setup calls fail, the connection is dropped.
                                // Connection becomes null while ConnectionString keeps the new
                                // value.
                                _dbConnection?.Dispose();
                                _dbConnection = null;
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        public override SqlConnection Connection => _dbConnection;

        public override string DatabaseName => _dbConnection?.Database;

        /// <summary>
        /// Looked up lazily. An empty cached value triggers a lookup on every read until one
        /// succeeds.
        /// </summary>
        public override string UserDefaultSchema
        {
            get
            {
                if (string.IsNullOrEmpty(_userDefaultSchema))
                    _userDefaultSchema = GetUserDefaultSchema(_userDefaultSchema);

                return _userDefaultSchema;
            }
        }

        public override string GlobalDefaultSchema => "dbo";

        /// <summary>
        /// Reading this can run the version query through IsAzure; bulk updates are reported
        /// unavailable on Azure.
        /// </summary>
        public override bool CanBulkUpdate => !IsAzure;

        /// <summary>
        /// Reports Closed when there is no connection object at all, so callers need not check for
        /// null.
        /// </summary>
        public override ConnectionState ConnectionState => _dbConnection?.State ?? ConnectionState.Closed;

        /// <summary>
        /// Object names compare case-insensitively by ordinal, as in the OrdinalIgnoreCase
        /// comparison below.
        /// </summary>
        public override StringComparer IdentifierComparer => StringComparer.OrdinalIgnoreCase;

        protected override StringComparison IdentifierComparison => StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Bracket delimiters, the same form used by the literal SQL in this file such as
        /// [INFORMATION_SCHEMA].[TABLES].
        /// </summary>
        protected override string QuotePrefix => "[";

        protected override string QuoteSuffix => "]";

        protected override string SchemaSeparator => ".";

        protected override string FeatureClassTableSchema => "dbo";

        protected override string OgcMetadataTableSchema => "dbo";

        protected override string DomainsTableSchema => FeatureClassTableSchema;

        protected override string ParameterPrefix => "@";

        /// <summary>
        /// Characters that are not allowed in object names; the same set is also disallowed as a
        /// first character.
        /// </summary>
        protected override string InvalidCharacters => "~-!{%}^'&.(\\)`";

        protected override string InvalidStartingCharacters => InvalidCharacters;

        /// <summary>
        /// New id columns are identity columns that start at 1 and step by 1.
        /// </summary>
        protected override string IdFieldType => "int IDENTITY(1,1)";

        /// <summary>
        /// Unbounded text type, next to the 50-character default used below.
        /// </summary>
        protected override string TextFieldType => "nvarchar(max)";

        protected override string DefaultTextFieldType => "nvarchar(50)";

        protected override string DefaultDateFieldType => "datetime";

        protected override string XMLDataType => "XML";

        protected override string GeometryFieldType => "geometry";

        /// <summary>
        /// Calls DatabaseVersion() only while no value is cached, and then reads Value.
        /// Nullable.Value throws InvalidOperationException if the field is still unset after that
        /// call.
        /// </summary>
        private bool IsAzure
        {
            get
            {
                if (!_isAzure.HasValue)
                    DatabaseVersion();

                return _isAzure.Value;
            }
        }

        /// <summary>
        /// Does nothing when there is no connection or it is already open. Errors from opening and
        /// from the setup calls propagate to the caller.
        /// </summary>
        public override void OpenConnection()
        {
            if (Connection != null && (Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                try
                {
                    // Empties every SqlClient connection pool before opening, so Open gets a fresh
                    // physical connection instead of a pooled one.
                    SqlConnection.ClearAllPools();
                    Connection.Open();

                    // Same setup as the ConnectionString setter: refresh the default schema, then
                    // update the domains table with the temporary flag.
                    _userDefaultSchema = GetUserDefaultSchema(_userDefaultSchema);

                    // This temporary version of the domains table name can cause problems when updating a table that previously had a
                    // "temp" domain table, because it will try to link the current domain to the old one. Thus, the tempNow=true parameter
                    UpdateDomainsTableSchema(true, null);
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
                catch (DbException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Closes only when the Open flag is set. A null connection is ignored.
        /// </summary>
        public override void CloseConnection()
        {
            if (Connection != null)
                try
                {
                    if ((_dbConnection.State & ConnectionState.Open) == ConnectionState.Open)
                        _dbConnection.Close();
                }
                catch
                {
                    throw;
                }
        }

        /// <summary>
        /// Keeps at most one transaction in _dbTransaction. If Connection is null, nothing happens
        /// and no transaction is started.
        /// </summary>
        public override void BeginTransaction(IsolationLevel isolationLevel, bool commitPrevious)
        {
            if (Connection != null)
            {
                OpenConnectionInternal();

                // A transaction still pending is committed or rolled back, as commitPrevious says,
                // before the new one replaces it.
                if (_dbTransaction != null)
                {
                    if (commitPrevious)
                        _dbTransaction.Commit();
                    else
                        _dbTransaction.Rollback();
                }

                _dbTransaction = Connection.BeginTransaction(isolationLevel);
            }
        }

        /// <summary>
        /// Commits only while the transaction's connection is still open. The field is cleared
        /// either way, so the next BeginTransaction starts fresh.
        /// </summary>
        public override void CommitTransaction()
        {
            if (_dbTransaction != null)
            {
                if ((_dbTransaction.Connection.State & ConnectionState.Open) == ConnectionState.Open)
                    _dbTransaction.Commit();

                _dbTransaction = null;
            }
        }

        /// <summary>
        /// Mirrors CommitTransaction: rolls back only on an open connection and always clears the
        /// field.
        /// </summary>
        public override void RollbackTransaction()
        {
            if (_dbTransaction != null)
            {
                if ((_dbTransaction.Connection.State & ConnectionState.Open) == ConnectionState.Open)
                    _dbTransaction.Rollback();

                _dbTransaction = null;
            }
        }

        /// <summary>
        /// Returns catalog names only for feature classes whose schema and name match an existing
        /// table, because the inner join drops the rest. Any failure is swallowed and returns the
        /// names read so far, possibly none.
        /// </summary>
        public override List<string> DatasetNames()
        {
            var nameList = new List<string>();

            if (_dbConnection != null)
            {
                // Saved so that finally closes the connection only if this method opened it.
                var priorState = _dbConnection.State;

                try
                {
                    OpenConnectionInternal();

                    using (var cmd = CreateCommand(out _, false, null))
                    {
                        // Without a known version, the query joins sysusers and sysobjects instead
                        // of INFORMATION_SCHEMA.
                        if (_databaseVersion == MssqlVersion.UnknownVersion)
                        {
                            // SQL Server <= 2000 - No "CREATE VIEW...WITH SHEMABINDING" functions, so need to query sysobjects and sysusers tables
                            cmd.CommandText =
                                $"SELECT m.{QuoteIdentifier(_featureClassNameColumn)} " +
                                $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                                $"INNER JOIN [dbo].[sysusers] u ON m.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = u.[name] " +
                                $"INNER JOIN [dbo].[sysobjects] o ON o.uid = u.[uid] AND m.{QuoteIdentifier(_featureClassDataSourceColumn)} = o.[name]";
                        }
                        else
                        {
                            // Matches each catalog row's data source schema and name against
                            // INFORMATION_SCHEMA.TABLES.
                            cmd.CommandText =
                                $"SELECT t1.{QuoteIdentifier(_featureClassNameColumn)} " +
                                $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} t1 " +
                                $"INNER JOIN [INFORMATION_SCHEMA].[TABLES] t2 " +
                                $"ON t1.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = t2.[TABLE_SCHEMA] " +
                                $"AND t1.{QuoteIdentifier(_featureClassDataSourceColumn)} = t2.[TABLE_NAME]";
                        }

                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // Reads the name column by name, not by position.
                                nameList.Add(rdr[_featureClassNameColumn].ToString());
                            }

                            rdr.Close();
                        }
                    }
                }
                catch
                { }
                finally
                {
                    if (priorState == ConnectionState.Closed && _dbConnection != null && _dbConnection.State != ConnectionState.Closed)
                        _dbConnection.Close();
                }
            }

            return nameList;
        }

        /// <summary>
        /// Returns null for an empty name or when no catalog row matches. Query errors propagate,
        /// and the connection is closed again if it was closed on entry.
        /// </summary>
        public override GISquirrelTableInfo DatasetDetails(string dbFeatureClassName)
        {
            GISquirrelTableInfo table = null;

            if (!string.IsNullOrEmpty(dbFeatureClassName))
            {
                var priorState = _dbConnection.State;

                try
                {
                    // The parsed table part replaces the argument, so only the bare feature class
                    // name is matched against the catalog.
                    ParseTableName(dbFeatureClassName, out var schemaName, out var _, out dbFeatureClassName);

                    OpenConnectionInternal();

                    using (var cmd = CreateCommand(out _, false, null))
                    {
                        // Alias of the extra result column that carries the spatial index name.
                        var spatialIndexField = "spatialindex";

                        var nameParamName = ParameterName(_featureClassNameColumn);
                        var nameParam = new SqlParameter(ParameterName(_featureClassNameColumn), dbFeatureClassName);

                        // UnknownVersion and SqlServer2005 return NULL for the spatial index.
                        // Other versions left-join sys.indexes rows of type 4 (spatial) on the
                        // data source schema, view name and geometry column.
                        switch (_databaseVersion)
                        {
                            case MssqlVersion.UnknownVersion: // No "CREATE VIEW...WITH SHEMABINDING"
                            case MssqlVersion.SqlServer2005:
                                cmd.CommandText =
                                    $"SELECT *,DB_NAME() AS {QuoteIdentifier("DataSourceCatalog")},NULL AS {QuoteIdentifier(spatialIndexField)} " +
                                    $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} " +
                                    $"WHERE {QuoteIdentifier(_featureClassNameColumn)} = {nameParamName}";
                                break;

                            default:
                                cmd.CommandText =
                                    $"SELECT m.*,DB_NAME() AS {QuoteIdentifier("DataSourceCatalog")},td.{QuoteIdentifier(spatialIndexField)} " +
                                    $"FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} m " +
                                    "LEFT JOIN (SELECT OBJECT_SCHEMA_NAME(ix.[object_id]) AS view_schema,OBJECT_NAME(ix.[object_id]) AS [view_name],c.[name] AS column_name,ix.[name] AS [spatialindex] " +
                                    "FROM [sys].[indexes] ix " +
                                    "INNER JOIN [sys].[index_columns] ic ON ix.[object_id] = ic.[object_id] AND ix.[index_id] = ic.[index_id] " +
                                    "INNER JOIN [sys].[all_columns] c ON ic.[object_id] = c.[object_id] AND ic.[column_id] = c.[column_id] " +
                                    "WHERE ix.[type] = 4) td" +
                                        $" ON m.{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = td.[view_schema] " +
                                        $"AND m.{QuoteIdentifier(_featureClassDataSourceColumn)} = td.[view_name] " +
                                        $"AND m.{QuoteIdentifier(_featureClassGeometryColumnColumn)} = td.[column_name] " +
                                    $"WHERE m.{QuoteIdentifier(_featureClassNameColumn)} = {nameParam.ParameterName}";
                                break;
                        }

                        // Added after the text is set; both query forms, and the LUT query below,
                        // refer to this one parameter.
                        cmd.Parameters.Add(nameParam);

                        using (var rdr = cmd.ExecuteReader())
                        {
                            if (rdr.Read())
                            {
                                // Copies each column value into the matching property of a new
                                // FeatureClassTable through the property dictionary built from the
                                // reader.
                                var propertyDict = PropertyDictionary(rdr);
                                var spatialIndexIndx = rdr.GetOrdinal(spatialIndexField);

                                var featureClass = new FeatureClassTable();

                                foreach (var entry in propertyDict)
                                {
                                    entry.Key.SetValue(featureClass, entry.Value());
                                }

                                table = new GISquirrelTableInfo(featureClass)
                                {
                                    DataSourceCatalog = DatabaseName,
                                    TableName = QualifyTableName(featureClass.DataSourceSchema, featureClass.DataSource,false),
                                    SpatialIndexName = spatialIndexIndx > -1 && !rdr.IsDBNull(spatialIndexIndx) ? rdr.GetString(spatialIndexIndx) : null
                                };

                                rdr.Close();
                            }
                            else
                            {
                                rdr.Close();
                                table = null;
                            }
                        }

                        // Reuses the same command and name parameter to read the LUT schema and
                        // name from the domains table. Only the first matching row is used, and
                        // NULL columns leave the defaults.
                        if (table != null)
                        {
                            // Add LUT info
                            cmd.CommandText =
                                $"SELECT {_lutSchemaColumn}, {_lutNameColumn} " +
                                $"FROM {QualifyTableName(DomainsTableSchema, _domainsTableName, true)}" +
                                $"WHERE {_domainFeatureClassNameColumn} = {nameParamName}";

                            using (var rdr = cmd.ExecuteReader())
                            {
                                if (rdr.Read())
                                {
                                    if (!rdr.IsDBNull(0)) table.LutSchema = rdr.GetString(0);
                                    if (!rdr.IsDBNull(1)) table.LutName = rdr.GetString(1);
                                }
                            }

                            // Field details are loaded last, after the table info is built.
                            table.FieldInfo = GetFieldInfo(table);
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    if (priorState == ConnectionState.Closed)
                        CloseConnection();
                }
            }

            return table;
        }

        /// <summary>
        /// Returns false when objectName is empty or there is no connection. Otherwise it counts
        /// matching INFORMATION_SCHEMA rows, and any count above zero means true.
        /// </summary>
        public override bool ObjectExists(ObjectTypes objType, string objectSchema, string objectName)
        {
            if (!string.IsNullOrEmpty(objectName))
            {
                if (Connection != null)
                {
                    var priorState = Connection.State;

                    try
                    {
                        OpenConnectionInternal();

                        using (var cmd = CreateCommand(out _, false, null))
                        {
                            // An empty schema falls back to the cached _userDefaultSchema field,
                            // not the lazily loaded property, so no schema lookup runs here.
                            if (string.IsNullOrEmpty(objectSchema))
                                objectSchema = _userDefaultSchema;

                            var schemaParam = new SqlParameter(ParameterName("objectSchema"),objectSchema);
                            var nameParam = new SqlParameter(ParameterName("objectName"), objectName);

                            cmd.Parameters.Add(schemaParam);
                            cmd.Parameters.Add(nameParam);

                            switch (objType)
                            {
                                // Counts only BASE TABLE rows, so a view of the same name does not
                                // count as a table.
                                case ObjectTypes.Table:
                                    cmd.CommandText = "SELECT COUNT(*) AS N FROM [INFORMATION_SCHEMA].[TABLES] WHERE [TABLE_TYPE] = 'BASE TABLE' AND [TABLE_SCHEMA] = " + schemaParam.ParameterName + " AND [TABLE_NAME] = " + nameParam.ParameterName;
                                    break;

                                case ObjectTypes.View:
                                    cmd.CommandText = "SELECT COUNT(*) AS N FROM [INFORMATION_SCHEMA].[VIEWS] WHERE [TABLE_SCHEMA] = " + schemaParam.ParameterName + " AND [TABLE_NAME] = " + nameParam.ParameterName;
                                    break;

                                // UNION removes duplicates, so one object listed in both TABLES
                                // and VIEWS counts once.
                                case ObjectTypes.Both:
                                    cmd.CommandText =
                                        "SELECT COUNT(*) AS N FROM ( SELECT [TABLE_NAME] FROM [INFORMATION_SCHEMA].[TABLES] " +
                                        $"WHERE [TABLE_SCHEMA] = {schemaParam.ParameterName} AND [TABLE_NAME] = {nameParam.ParameterName} " +
                                        $"UNION SELECT [TABLE_NAME] FROM [INFORMATION_SCHEMA].[VIEWS] WHERE [TABLE_SCHEMA] = {schemaParam.ParameterName} AND [TABLE_NAME] = {nameParam.ParameterName}) td";
                                    break;
                            }

                            return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Restores a closed connection only if this method opened it. Errors from
                        // Close are ignored, so they cannot hide the result.
                        if (priorState == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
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

            return false;
        }

        /// <summary>
        /// Lists user schemas without INFORMATION_SCHEMA and sys, sorted by name. On error it
        /// returns null rather than an empty list.
        /// </summary>
        public override List<string> GetSchemas()
        {
            var nameList = new List<string>();

            if (Connection != null)
            {
                var priorState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    using (var cmd = CreateCommand(out _, false, "SELECT DISTINCT [SCHEMA_NAME] FROM [INFORMATION_SCHEMA].[SCHEMATA] WHERE [SCHEMA_NAME] NOT IN ('INFORMATION_SCHEMA', 'sys') ORDER BY [SCHEMA_NAME]"))
                    {
                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                if (!rdr.IsDBNull(0))
                                    nameList.Add(rdr.GetString(0));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // This null is what the caller sees on failure. It differs from the empty list
                    // returned when there is no connection.
                    return null;
                }
                finally
                {
                    if (priorState == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
                    {
                        try
                        {
                            Connection.Close();
                        }
                        catch { }
                    }
                }
            }

            return nameList;
        }

        /// <summary>
        /// Lists, in name order, each object in the schema that has at least one column of the
        /// geometry type. INFORMATION_SCHEMA.COLUMNS also covers views, so those appear too. Errors
        /// are swallowed and return the names read so far.
        /// </summary>
        public override List<string> GetTables(string schemaName)
        {
            var nameList = new List<string>();

            if (Connection != null)
            {
                var priorState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // The type name is passed as a parameter and compared with DATA_TYPE, so it is
                    // always the GeometryFieldType value, "geometry".
                    var geomFieldParam = new SqlParameter(ParameterName("geomFieldType"), GeometryFieldType);
                    var schemaParam = new SqlParameter(ParameterName("schemaName"), schemaName);

                    using (var cmd = CreateCommand(out _, false,
                        "SELECT DISTINCT [TABLE_NAME] FROM [INFORMATION_SCHEMA].[COLUMNS] WHERE [DATA_TYPE] = " + geomFieldParam.ParameterName + " AND [TABLE_SCHEMA] = " + schemaParam.ParameterName + " ORDER BY [TABLE_NAME]"))
                    {
                        cmd.Parameters.Add(geomFieldParam);
                        cmd.Parameters.Add(schemaParam);

                        using (var rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                if (!rdr.IsDBNull(0))
                                    nameList.Add(rdr.GetString(0));
                            }
                        }
                    }
                }
                catch (Exception)
                { }
                finally
                {
                    if (priorState == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
                    {
                        try
                        {
                            Connection.Close();
                        }
                        catch { }
                    }
                }
            }

            return nameList;
        }

        /// <summary>
        /// Uses the table info's data source schema and name, with null as the third argument of
        /// the fuller overload.
        /// </summary>
        public override DataView TableColumns(GISquirrelTableInfo tableInfo) => TableColumns(tableInfo.DataSourceSchema,tableInfo.DataSource,null);
    }
}
