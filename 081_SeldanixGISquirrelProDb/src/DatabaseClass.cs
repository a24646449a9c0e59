/*
 * Provides the shared base for database access. Each subclass supplies its database dialect
 * (quoting, separators, parameter prefix, invalid characters, field types) and implements every
 * database operation through the abstract members, while this class implements the common helpers
 * built on them. Identifier helpers quote, unquote, parse, qualify and sanitize names, and the
 * parameter and ESRI enum helpers turn names and values into SQL text. Geometry helpers turn WKB
 * read from data rows and NetTopologySuite geometries into ArcGIS Pro geometries; the static NTS
 * reader and writer they share are set up once by CreateNtsObjects. CheckMetadataTable makes sure
 * the metadata and domains tables exist, asking the user first when allowed, and a static
 * AssemblyResolve handler probes plugin folders for dependencies that cannot otherwise be found.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Nts = NetTopologySuite.Geometries;
using NtsIO = NetTopologySuite.IO;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Base class for database access
    /// </summary>
    public abstract class DatabaseClass<TConn, TConnStrBuilder, TTrans, TCmd, TParam, TReader, TAdapter, TDbCol, TDbType> : IDisposable, IDatabase
        where TConn : DbConnection
        where TConnStrBuilder : DbConnectionStringBuilder
        where TTrans : DbTransaction
        where TCmd : DbCommand
        where TParam : DbParameter
        where TReader : DbDataReader
        where TAdapter : DbDataAdapter
        where TDbCol : DbColumn
        where TDbType : Enum
    {
        /// <summary>
        /// Set once by Dispose(bool), so repeated Dispose calls or the finalizer change nothing
        /// further in this class.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Cache for UserName; while it is null or empty, the next read looks the name up again.
        /// </summary>
        private string _userName;
        /// <summary>
        /// Cache for FullUserName, filled on the first successful read; a failed lookup leaves it
        /// empty, so later reads retry.
        /// </summary>
        private string _fullUserName;

        /// <summary>
        /// Name of the feature class metadata table; CheckMetadataTable qualifies it with
        /// FeatureClassTableSchema when it asks whether to create it.
        /// </summary>
        protected const string _featureClassTableName = "arcsquirrelmetadata";
        /// <summary>
        /// Name of the domains table, qualified with DomainsTableSchema in the CheckMetadataTable
        /// prompt; the constants after it name its columns.
        /// </summary>
        protected const string _domainsTableName = "arcsquirreldomains";
        protected const string _domainFeatureClassNameColumn = "featureclassname";
        protected const string _domainColumnNameColumn = "colname";
        protected const string _domainTypeColumn = "domaintype";
        protected const string _rangeDomainMinValueColumn = "rangedomainmin";
        protected const string _rangeDomainMaxValueColumn = "rangedomainmax";
        protected const string _lutSchemaColumn = "lutschema";
        protected const string _lutNameColumn = "lutname";
        protected const string _domainSplitPolicyColumn = "splitpolicy";
        protected const string _domainMergePolicyColumn = "mergepolicy";
        protected const string _codedDomainValueColumn = "domainvalue";
        protected const string _codedDomainNameColumn = "domainname";
        protected const string _codedDomainSortOrderColumn = "sortorder";
        /// <summary>
        /// Maximum lengths, in characters, for the domain table columns named above.
        /// </summary>
        protected const int _domainColumnNameColumnMaxLength = 128;
        protected const int _domainTypeColumnMaxLength = 20;
        protected const int _lutSchemaColumnMaxLength = 128;
        protected const int _lutNameColumnMaxLength = 128;
        protected const int _codedDomainValueColumnMaxLength = 128;
        protected const int _codedDomainNameColumnMaxLength = 128;
        protected const int _domainSplitPolicyColumnMaxLength = 20;
        protected const int _domainMergePolicyColumnMaxLength = 20;
        /// <summary>
        /// Prefix that LutNameFromDomainName puts in front of a domain name to form a lookup table
        /// name.
        /// </summary>
        protected const string _lutNamePrefix = "arcsquirrellut_";
        /// <summary>
        /// Column names of the feature class metadata table, each paired with its maximum length
        /// where one is defined.
        /// </summary>
        protected const int _featureClassDataSourceSchemaColumnMaxLength = 128;
        protected const string _featureClassDataSourceSchemaColumn = "datasourceschema";
        protected const string _featureClassDataSourceColumn = "datasource";
        protected const int _featureClassDataSourceColumnMaxLength = 128;
        protected const string _featureClassDataSourceTypeColumn = "datasourcetype";
        protected const int _featureClassDataSourceTypeColumnMaxLength = 10;
        protected const string _featureClassEditingGroupColumn = "editinggroup";
        protected const int _featureClassEditingGroupColumnMaxLength = 128;
        protected const string _featureClassGeometryColumnColumn = "geometrycolumn";
        protected const int _featureClassGeometryColumnColumnMaxLength = 128;
        protected const string _featureClassGeometryTypeColumn = "geometrytype";
        protected const int _featureClassGeometryTypeColumnMaxLength = 50;
        protected const string _featureClassIdColumnColumn = "idcolumn";
        protected const int _featureClassIdColumnColumnMaxLength = 128;
        protected const string _featureClassMetadataColumn = "metadata";
        protected const string _featureClassNameColumn = "name";
        protected const int _featureClassNameColumnMaxLength = 128;
        protected const string _featureClassSpatialReferenceColumn = "srid";
        protected const string _featureClassXMaxColumnColumn = "xmax";
        protected const string _featureClassXMinColumnColumn = "xmin";
        protected const string _featureClassYMaxColumnColumn = "ymax";
        protected const string _featureClassYMinColumnColumn = "ymin";
        /// <summary>
        /// Name of the geometry_columns table that the OGC Simple Features standard defines for
        /// listing geometry columns.
        /// </summary>
        protected const string _ogcMetadataTable = "geometry_columns";

        /// <summary>
        /// Folders that OnAssemblyResolve probes for missing assemblies. The field is static, so
        /// all instances of one closed generic type of this class share the same set.
        /// </summary>
        protected static readonly HashSet<string> _pluginPaths;
        protected static bool _assemblyResolveWired;
        /// <summary>
        /// Shared NetTopologySuite objects; they stay null until CreateNtsObjects runs.
        /// </summary>
        protected static Nts.PrecisionModel _precisionModel;
        protected static Nts.Implementation.DotSpatialAffineCoordinateSequenceFactory _coordSeqFactory;
        protected static NtsIO.WKBWriter _wkbWriter;
        protected static NtsIO.WKBReader _wkbReader;

        /// <summary>
        /// Connection settings given to the constructor; FullUserName reads its authentication type
        /// and user name.
        /// </summary>
        protected ConnectionFile _connectionFile;
        protected string _connectionString;
        protected TConn _dbConnection;
        protected TTrans _dbTransaction;
        protected string _userDefaultSchema;
        /// <summary>
        /// Matches characters that are not allowed in object names. FormatTableName and
        /// FormatColumnName replace each match with Settings.Default.DbObjectNameSanitizer, so this
        /// must be assigned before either is called with sanitizing on.
        /// </summary>
        protected Regex _invalidObjectNameRegex;

        /// <summary>
        /// Matches a quoted column compared for equality with a date literal, in the form "col" =
        /// date 'YYYY-MM-DD' with an optional time after the date. Group 1 captures the quoted
        /// column and group 2 the date part; the time groups are left out of the replacement.
        /// </summary>
        protected readonly Regex _dateQryReplaceRegexEqual = new Regex("(\"[^\"]+\")\\s*=\\s*date\\s*'(\\d{4}-\\d{2}-\\d{2})(\\s+([0-9:\\.]+))*'", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Replacement for the regex above: the column is cast to date and compared with the date
        /// text alone, so a time in the literal no longer affects the equality test.
        /// </summary>
        protected readonly string _dateQryReplaceStringEqual = "CAST($1 AS date) = '$2'";
        /// <summary>
        /// Matches the date keyword with its opening quote in any other position; replacing it with
        /// a bare quote turns date '...' into a plain string literal.
        /// </summary>
        protected readonly Regex _dateQryReplaceRegexOtherOps = new Regex("(\\A|\\b)date\\s*'", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        protected readonly string _dateQryReplaceStringOtherOps = "'";
        /// <summary>
        /// Initial and maximum count are both one, so at most one caller holds the semaphore at a
        /// time.
        /// </summary>
        protected readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Dialect settings supplied by each subclass; the quoting, parsing, parameter and
        /// sanitizing helpers below build their text from these.
        /// </summary>
        protected abstract StringComparison IdentifierComparison { get; }
        protected abstract string QuotePrefix { get; }
        protected abstract string QuoteSuffix { get; }
        protected abstract string SchemaSeparator { get; }
        protected abstract string ParameterPrefix { get; }
        protected abstract string InvalidStartingCharacters { get; }
        protected abstract string InvalidCharacters { get; }
        protected abstract string IdFieldType { get; }
        protected abstract string TextFieldType { get; }
        protected abstract string DefaultTextFieldType { get; }
        protected abstract string DefaultDateFieldType { get; }
        protected abstract string XMLDataType { get; }
        protected abstract string GeometryFieldType { get; }
        protected abstract string FeatureClassTableSchema { get; }
        protected abstract string OgcMetadataTableSchema { get; }
        protected abstract string DomainsTableSchema { get; }

        public abstract StringComparer IdentifierComparer { get; }
        public abstract DatabaseType DatabaseType { get; }
        public abstract string IdColumnName { get; }
        public abstract string GeometryColumnName { get; }
        public abstract string ConnectionString { get; set; }
        public abstract TConn Connection { get; }
        public abstract string DatabaseName { get; }
        public abstract string UserDefaultSchema { get; }
        public abstract string GlobalDefaultSchema { get; }
        public abstract bool CanBulkUpdate { get; }
        public abstract ConnectionState ConnectionState { get; }

        public abstract void OpenConnection();
        public abstract void CloseConnection();
        public abstract void BeginTransaction(IsolationLevel isolationLevel, bool commitPrevious);
        public abstract void CommitTransaction();
        public abstract void RollbackTransaction();
        public abstract List<string> DatasetNames();
        public abstract GISquirrelTableInfo DatasetDetails(string dbFeatureClassName);
        public abstract bool ObjectExists(ObjectTypes objType, string objectSchema, string objectName);
        public abstract List<string> GetSchemas();
        public abstract List<string> GetTables(string schemaName);
        public abstract DataView TableColumns(GISquirrelTableInfo tableInfo);
        public abstract List<ColumnInfo> GetColumns(string schemaName, string tableName);
        public abstract GISquirrelFieldInfo GetFieldInfo(GISquirrelTableInfo tableInfo);
        public abstract Task<GISquirrelFieldInfo> GetFieldInfoAsync(GISquirrelTableInfo tableInfo);
        public abstract string GetColumnDefault(string getSchemaDefault);
        public abstract Task<string> SetColumnDefault(string tableSchema, string tableName, Field field);
        public abstract bool TryGetTableGeometryType(GISquirrelTableInfo tableInfo);
        public abstract bool TryGetRowsetGeometryType(string sql, ref string geometryColumn, out GeometryType? geometryType, out bool? hasZ, out bool? hasM, out int? srid);
        public abstract GeometryType TableGeometryType(string tableName, ref string geometryColumn, string tableSchema = null, bool fromConstraintOnly = false);
        public abstract GeometryType RowSetGeometryType(string sql, ref string geometryColumn);
        public abstract int? TableSrid(string tableName, ref string geometryColumn, string tableSchema = null, bool fromConstraintOnly = false);
        public abstract int? RowSetSrid(string sql, ref string geometryColumn);
        public abstract Task<Tuple<long?, GISquirrelTableInfo>> NextOid(GISquirrelTableInfo tableInfo);
        public abstract void DeleteTable(string schemaName, string tableName, bool cleanMetadata);
        public abstract string EsriToDbFieldType(FieldType fieldType, int fieldLength);
        public abstract TDbType EsriFieldTypeToDatabaseType(FieldType fieldType, GISquirrelColumnInfo columnInfo);
        public abstract Type EsriFieldTypeToNetType(FieldType fieldType);
        public abstract TParam CreateParameter(string columnName, TDbType columnType, object columnValue = null, string udtTypeName = null);
        public abstract TParam CreateParameter(string columnName, DbType columnType, object columnValue = null, string udtTypeName = null);
        public abstract TParam CreateParameter(string columnName, object columnValue, string udtTypeName = null);
        public abstract TParam CreateParameter(TDbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null);
        public abstract TParam CreateParameter(DbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null);
        public abstract TParam CreateParameter(string columnName, object columnValue, int paramPosition, string udtTypeName = null);
        public abstract TParam CreatePositionalParameter(TDbType columnType, int paramPosition, string columnName, object columnValue = null, string udtTypeName = null);
        public abstract Task<List<GISquirrelTableInfo>> GetFeatureClasses();
        public abstract DataSourceType GetDataSourceType(GISquirrelTableInfo tableInfo);
        public abstract int FeatureCount(GISquirrelTableInfo tableInfo);
        public abstract Dictionary<GeometryType, int> FeatureCountByGeometryType(GISquirrelTableInfo tableInfo);
        public abstract Dictionary<int, int> FeatureCountBySrid(GISquirrelTableInfo tableInfo);
        public abstract Envelope Extent(GISquirrelTableInfo tableInfo);
        public abstract int CountFeatureClass(GISquirrelTableInfo tableInfo);
        public abstract bool InsertFeatureClass(GISquirrelTableInfo tableInfo, KeyValuePair<string, string>? layerGroup = null);
        public abstract bool UpdateFeatureClass(GISquirrelTableInfo tableInfo, string originalFeatureClassName);
        public abstract bool DeleteFeatureClass(GISquirrelTableInfo tableInfo);
        public abstract Task<bool> CreateSpatialTable(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool createSpatialIndex, bool showMsg = true);
        public abstract void AutoIncrementPk(GISquirrelTableInfo tableInfo, bool value);
        public abstract bool? HasSpatialIndex(GISquirrelTableInfo tableInfo);
        public abstract Task<Envelope> CreateSpatialIndex(GISquirrelTableInfo tableInfo, Envelope envelope, bool showMsg = true);
        public abstract Task<bool> RebuildSpatialIndexAfterEditing(GISquirrelTableInfo tableInfo, Envelope newFeaturesBbox, bool showMsg = true);
        public abstract Task<Tuple<bool, string>> BulkImport(GISquirrelTableInfo tableInfo, FeatureClass fClass, QueryFilter filter = null);
        public abstract Task<bool> InsertFeature(GISquirrelTableInfo tableInfo, string tableName, Feature feature, bool insertPK, object pkVal, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate, bool ignoreErrors = false);
        public abstract Task<bool> UpdateFeature(GISquirrelTableInfo tableInfo, string tableName, long id, Feature feature, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate);
        public abstract bool DeleteFeature(GISquirrelTableInfo tableInfo, long id);
        public abstract bool CreateBulkUpdateTables(GISquirrelTableInfo tableInfo, out string insertTmpTable, out string updateTmpTable, out string deleteTmpTable);
        public abstract Task<bool> BulkUpdate(GISquirrelTableInfo tableInfo, GISquirrelTableInfo baseTableInfo, string insertTmpTable, string updateTmpTable, string deleteTmpTable,
            Feature feature, string esriLengthField, string esriAreaField, bool unlockFeatures, bool insertLastEditedBy, bool insertLastEditedDate);
        public abstract Task<int> LoadData(GISquirrelTableInfo tableInfo, List<Table> sourceTables, Dictionary<string, string> fieldMap, string whereClause);
        public abstract int LockAllFeatures(GISquirrelTableInfo tableInfo);
        public abstract int LockSelectedFeatures(GISquirrelTableInfo tableInfo, IEnumerable<long> selectedOids);
        public abstract void UnlockUsersFeatures(GISquirrelTableInfo tableInfo);
        public abstract List<int> ExecuteQuery(QueryFilter qf, GISquirrelTableInfo tableInfo, string orderBy, DataTable resultTable, out List<string> columns);
        public abstract bool HasMetadataTable();
        public abstract void CreateMetadataTable();
        public abstract void CreateMetadataTableOgc(bool silent = true);
        public abstract bool HasDomainsTable();
        public abstract void CreateDomainsTable();
        public abstract Task<bool> CreateDomains(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool showMsg = true);
        public abstract Task<Tuple<bool, string>> IsSameDomain(Field field, FeatureClass featureClass, CodedValueDomain newCodedDomain, string schemaName, string lutName, bool showMsg);
        public abstract bool CreateLookupTable(string schemaName, string lutName, Field field);
        public abstract Task<Dictionary<string, ArcGIS.Core.Data.DDL.DomainDescription>> RestoreDomains(GISquirrelTableInfo tableInfo, Geodatabase gdb);
        public abstract string VerifySyntax(string sql);
        public abstract string CreateView(string sql, string viewSchema, string viewName);
        public abstract List<KeyValuePair<string, string>> GetViewTables(string viewSchema, string viewName);
        public abstract string GetViewDefinition(string viewSchema, string viewName);
        public abstract bool TryAnalyzeViewDefinition(string sql, out bool? isCreateStmt, out string viewSchema, out string viewName, out string selectStatement, out string whereClause);
        public abstract string GetViewSelectStatement(string viewSchema, string viewName);
        public abstract string GetViewSelectStatement(string sql);
        public abstract Tuple<string, bool> ComposeViewDefinition(string sql, string viewSchema, string viewName, bool newView);
        public abstract bool IsUpdatable(string schemaName, string objectName, ref string reason);

        protected abstract Type MapType(TDbCol column);
        protected abstract object CastParameterValue(TDbType dbType, object value);
        protected abstract object CastParameterValue(DbType dbType, object value);
        protected abstract TCmd CreateCommand(out bool commitTransaction, bool beginTransaction = false, string sql = null);
        protected abstract Task<List<string>> GetListOfDbCreateTableFields(GISquirrelTableInfo tableInfo, IReadOnlyList<Field> fields, List<string> defaultCmds, bool hasZ = false, bool hasM = false);
        protected abstract Task<DbParameters<TConn, TConnStrBuilder, TTrans, TCmd, TParam, TReader, TAdapter, TDbCol, TDbType>> AddParametersToFeatureCommand(TCmd cmd, GISquirrelTableInfo tableInfo, Feature feature, bool insertPK, object pkVal, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate);
        protected abstract List<GISquirrelTableInfo> GetViewTables(GISquirrelTableInfo tableInfo, TCmd cmd);
        protected abstract List<GISquirrelTableInfo> GetViewTables(GISquirrelTableInfo tableInfo, ref TCmd cmd);
        protected abstract List<GISquirrelTableInfo> GetViewSpatialTables(GISquirrelTableInfo tableInfo, TCmd cmd);
        protected abstract List<GISquirrelTableInfo> GetViewSpatialTables(GISquirrelTableInfo tableInfo, ref TCmd cmd);

        /// <summary>
        /// Static constructors run once per closed generic type, so each distinct set of type
        /// arguments gets its own _pluginPaths and attaches OnAssemblyResolve to the current
        /// AppDomain once.
        /// </summary>
        static DatabaseClass()
        {
            _pluginPaths = new HashSet<string>();
            _assemblyResolveWired = false;
            if (!_assemblyResolveWired)
            {
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
                _assemblyResolveWired = true;
            }
        }

        /// <summary>
        /// Builds a ConnectionFile from the file path and passes it to the main constructor.
        /// </summary>
        protected DatabaseClass(string connFilePath) : this(new ConnectionFile(connFilePath, false))
        {
        }

        /// <summary>
        /// Stores the connection file and passes its connection string to the abstract
        /// ConnectionString setter; a null connFile sets null. The setter override runs before the
        /// body of the derived constructor, so it must not rely on state that the derived body
        /// sets.
        /// </summary>
        public DatabaseClass(ConnectionFile connFile)
        {
            _connectionFile = connFile;
            ConnectionString = connFile?.ConnectionString;
        }

        /// <summary>
        /// Collect the distinct domains of a feature class with the fields that use them
        /// </summary>
        protected async Task<Dictionary<Domain, List<Field>>> GetDistinctDomains(FeatureClass fClass)
        {
            // Runs on QueuedTask because ArcGIS Pro requires geodatabase definitions to be read on
            // its main CIM thread. A null fClass, definition or field list gives an empty
            // dictionary.
            return await QueuedTask.Run(() =>
            {
                // Keys are compared by domain handle, so fields whose Domain objects refer to the
                // same domain share one list. For example, two fields that use one coded domain
                // produce one key listing both fields.
                Dictionary<Domain, List<Field>> domains = new Dictionary<Domain, List<Field>>(new DomainEqualityComparer());
                FeatureClassDefinition definition = fClass?.GetDefinition();
                if (definition != null)
                {
                    IReadOnlyList<Field> fields = definition.GetFields();
                    if (fields != null)
                    {
                        foreach (Field field in fields)
                        {
                            // Asks for the field's domain without naming a subtype; fields that
                            // have no domain are skipped.
                            Domain domain = field.GetDomain(null);
                            if (domain != null)
                            {
                                if (domains.TryGetValue(domain, out List<Field> domainFields))
                                {
                                    domainFields.Add(field);
                                }
                                else
                                {
                                    domains[domain] = new List<Field>() { field };
                                }
                            }
                        }
                    }
                }

                return domains;
            });
        }

        /// <summary>
        /// Look for assemblies that can't be found in the folder of this assembly
        /// </summary>
        protected static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args != null && !string.IsNullOrEmpty(args.Name))
            {
                try
                {
                    // The short name is the text before the first comma of the requested display
                    // name; for example, Lib, Version=..., Culture=... gives Lib.
                    string assemblyShortName = args.Name.Split(new char[] { ',' }).First();
                    // An assembly that is already loaded under that short name is returned
                    // whatever its version, so a second copy is not loaded.
                    Assembly loadedAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName.StartsWith(assemblyShortName + ","));
                    if (loadedAssembly != null)
                    {
                        return loadedAssembly;
                    }

                    // The folder of this assembly is always added to the probe set, so it is
                    // searched even when no other folder was registered.
                    string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    if (!_pluginPaths.Contains(path))
                    {
                        _pluginPaths.Add(path);
                    }

                    foreach (string pluginPath in _pluginPaths)
                    {
                        if (Directory.Exists(pluginPath))
                        {
                            // Only a file named after the short name with a .dll extension is
                            // probed, so an assembly stored under another file name is not found.
                            path = Path.Combine(pluginPath, assemblyShortName + ".dll");
                            if (File.Exists(path))
                            {
                                // The assembly is loaded from the file path, so the
                                // first folder that holds a matching .dll wins.
                                return Assembly.LoadFrom(path);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Returning null lets the runtime continue with its usual failure for an unresolved
            // assembly; any error during probing also ends here.
            return null;
        }

        /// <summary>
        /// Creates the shared NTS objects once; the check on _wkbWriter makes later calls do
        /// nothing. It replaces NtsGeometryServices.Instance for the whole process, using a
        /// floating precision model, XYZM coordinate sequences and a default SRID of -1.
        /// </summary>
        protected static void CreateNtsObjects()
        {
            if (_wkbWriter == null)
            {
                _precisionModel = new Nts.PrecisionModel(Nts.PrecisionModels.Floating);
                _coordSeqFactory = new Nts.Implementation.DotSpatialAffineCoordinateSequenceFactory(Nts.Ordinates.XYZM);
                NetTopologySuite.NtsGeometryServices.Instance = new NetTopologySuite.NtsGeometryServices(_coordSeqFactory, _precisionModel, -1);
                // The reader keeps Z, M and SRID from the WKB and runs in strict mode, so it does
                // not accept loosely formed input.
                _wkbReader = new NtsIO.WKBReader(NetTopologySuite.NtsGeometryServices.Instance)
                {
                    HandleOrdinates = Nts.Ordinates.XYZM,
                    HandleSRID = true,
                    IsStrict = true
                };
                // Writes in the machine's native byte order and emits SRID, Z and M, which matches
                // what the reader above accepts.
                _wkbWriter = new NtsIO.WKBWriter(BitConverter.IsLittleEndian ? NtsIO.ByteOrder.LittleEndian : NtsIO.ByteOrder.BigEndian, true, true, true)
                {
                    HandleOrdinates = Nts.Ordinates.XYZM,
                    HandleSRID = true,
                    Strict = true
                };
            }
        }

        public virtual string FullUserName
        {
            get
            {
                if (string.IsNullOrEmpty(_fullUserName))
                {
                    try
                    {
                        using WindowsIdentity identity = WindowsIdentity.GetCurrent();
                        if (_connectionFile.AuthenticationType == AuthenticationType.WindowsAuthentication || string.IsNullOrEmpty(_connectionFile.Username))
                        {
                            _fullUserName = identity.Name;
                            GetUserGroups(identity);
                        }
                        else
                        {
                            _fullUserName = _connectionFile.Username;
                        }
                    }
                    catch
                    {
                    }
                }

                return _fullUserName;
            }
        }

        public virtual string UserName
        {
            get
            {
                if (string.IsNullOrEmpty(_userName))
                {
                    try
                    {
                        _userName = Environment.GetEnvironmentVariable("NWUSERNAME", EnvironmentVariableTarget.User);
                        if (string.IsNullOrEmpty(_userName))
                        {
                            _userName = Environment.UserName;
                        }
                    }
                    catch
                    {
                        if (FullUserName.Contains("\\"))
                        {
                            _userName = _fullUserName.Substring(_fullUserName.LastIndexOf("\\") + 1);
                        }
                        else
                        {
                            _userName = _fullUserName;
                        }
                    }
                }

                return _userName;
            }
        }

        /// <summary>
        /// Translate ESRI field type to database column (or parameter) type
        /// </summary>
        public virtual DbType? EsriFieldTypeToDbType(FieldType fieldType)
        {
            // Only the listed types are mapped; any other FieldType returns null, so callers must
            // handle a missing mapping. Dates map to DateTime2 and OID to Int32, while blob,
            // raster and geometry all travel as Object.
            switch (fieldType)
            {
                case FieldType.Blob:
                case FieldType.Raster:
                    return DbType.Object;
                case FieldType.GUID:
                case FieldType.GlobalID:
                    return DbType.Guid;
                case FieldType.Date:
                    return DbType.DateTime2;
                case FieldType.Double:
                    return DbType.Double;
                case FieldType.Single:
                    return DbType.Single;
                case FieldType.Geometry:
                    return DbType.Object;
                case FieldType.Integer:
                    return DbType.Int32;
                case FieldType.SmallInteger:
                    return DbType.Int16;
                case FieldType.OID:
                    return DbType.Int32;
                case FieldType.String:
                    return DbType.String;
                case FieldType.XML:
                    return DbType.Xml;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Make sure the metadata and domains tables exist, creating them if needed
        /// </summary>
        public virtual bool CheckMetadataTable(bool showMsg = true)
        {
            // A null Connection returns false without any checks. The connection's starting state
            // is recorded so that the finally block closes the connection only if this call opened
            // it.
            if (Connection != null)
            {
                ConnectionState originalState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // When the metadata table exists, the OGC metadata table is made sure of
                    // silently, and only the domains table may still need creating.
                    if (HasMetadataTable())
                    {
                        CreateMetadataTableOgc(true);
                        if (HasDomainsTable())
                        {
                            return true;
                        }

                        // With showMsg false no prompt is shown and the table is created; a No
                        // answer falls through to return false.
                        if (!showMsg || MapHelpers.ShowMessageBox(string.Format(Resources.PromptCreateDomainsTable, QualifyTableName(DomainsTableSchema, _domainsTableName, true)), Resources.ApplicationName,
                            System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.None, null) == System.Windows.MessageBoxResult.Yes)
                        {
                            // Created without a transaction started by this method, unlike the
                            // branch below.
                            CreateDomainsTable();
                            return true;
                        }
                    }
                    else if (!showMsg || MapHelpers.ShowMessageBox(string.Format(Resources.PromptCreateMetadataTable, QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)), Resources.ApplicationName,
                        System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.None, null) == System.Windows.MessageBoxResult.Yes)
                    {
                        // Reached when the metadata table is missing and creation was accepted or
                        // not prompted. Both tables are created in one read-committed transaction,
                        // so a failure rolls both back and the exception passes to the caller.
                        BeginTransaction(IsolationLevel.ReadCommitted, false);
                        try
                        {
                            CreateMetadataTable();
                            if (!HasDomainsTable())
                            {
                                CreateDomainsTable();
                            }

                            CommitTransaction();
                            return true;
                        }
                        catch
                        {
                            RollbackTransaction();
                            throw;
                        }
                    }
                }
                finally
                {
                    // Closes only a connection that was closed on entry and is open now, so a
                    // connection the caller already had open stays open.
                    if (originalState == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
                    {
                        Connection.Close();
                    }
                }
            }

            // Reached when Connection is null or the user declines a prompt.
            return false;
        }

        /// <summary>
        /// Quote an identifier (table name, column name, etc.)
        /// </summary>
        public virtual string QuoteIdentifier(string identifier)
        {
            // Null or empty identifiers come back unchanged. The prefix and the suffix are each
            // added only when missing, so quoting twice gives the same text. A name that already
            // starts with the prefix only gets the suffix.
            if (!string.IsNullOrEmpty(identifier))
            {
                if (!identifier.StartsWith(QuotePrefix))
                {
                    identifier = QuotePrefix + identifier;
                }

                if (!identifier.EndsWith(QuoteSuffix))
                {
                    identifier += QuoteSuffix;
                }
            }

            return identifier;
        }

        /// <summary>
        /// Remove quoting identifiers from an identifier
        /// </summary>
        public virtual string UnquoteIdentifier(string identifier)
        {
            // Removes at most one prefix and one suffix, each only when present; quote characters
            // inside the name are kept.
            if (!string.IsNullOrEmpty(identifier))
            {
                if (identifier.StartsWith(QuotePrefix))
                {
                    identifier = identifier.Remove(0, QuotePrefix.Length);
                }

                if (identifier.EndsWith(QuoteSuffix))
                {
                    identifier = identifier.Remove(identifier.Length - QuoteSuffix.Length, QuoteSuffix.Length);
                }
            }

            return identifier;
        }

        /// <summary>
        /// Splits on SchemaSeparator: three parts fill database, owner and table, two fill owner
        /// and table, and one fills table alone. With four or more parts both qualifiers stay null
        /// and tableName is the whole input. A separator inside a quoted name also splits, and a
        /// null fullName throws. For example, with "." as the separator, db.dbo.roads gives db, dbo
        /// and roads.
        /// </summary>
        public virtual void ParseTableName(string fullName, out string dbName, out string ownerName, out string tableName)
        {
            dbName = null;
            ownerName = null;
            tableName = fullName;
            string[] parts = fullName.Split(new string[] { SchemaSeparator }, StringSplitOptions.None);
            switch (parts.Length)
            {
                case 3:
                    dbName = parts[0];
                    ownerName = parts[1];
                    tableName = parts[2];
                    break;
                case 2:
                    ownerName = parts[0];
                    tableName = parts[1];
                    break;
                case 1:
                    tableName = parts[0];
                    break;
            }
        }

        /// <summary>
        /// Qualify a database name with schema and quote it
        /// </summary>
        public virtual string QualifyTableName(string schema, string table, bool quote = true)
        {
            // For example, with "." as the separator, schema s and table t give s.t unquoted, or
            // each part quoted and joined by "." when quote is true. An empty schema leaves just
            // the table.
            if (quote)
            {
                return (string.IsNullOrEmpty(schema) ? string.Empty : QuoteIdentifier(schema) + SchemaSeparator) + QuoteIdentifier(table);
            }

            return (string.IsNullOrEmpty(schema) ? string.Empty : schema + SchemaSeparator) + table;
        }

        /// <summary>
        /// Replaces characters that are not allowed in table names to characters that are allowed
        /// </summary>
        public virtual string FormatTableName(string identifier, bool sanitize = true)
        {
            // With sanitize false the name is returned untouched, including any quote characters.
            if (!sanitize)
            {
                return identifier;
            }

            if (!string.IsNullOrEmpty(identifier))
            {
                // Each part is unquoted and cleaned on its own, so the separators between parts
                // survive while invalid characters inside a part become the sanitizer text. The
                // result is never quoted, and an empty part is dropped together with its
                // separator.
                ParseTableName(identifier, out string dbName, out string ownerName, out string tableName);
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(dbName))
                {
                    dbName = _invalidObjectNameRegex.Replace(UnquoteIdentifier(dbName), Settings.Default.DbObjectNameSanitizer);
                    sb.Append(dbName);
                }

                if (!string.IsNullOrEmpty(ownerName))
                {
                    ownerName = _invalidObjectNameRegex.Replace(UnquoteIdentifier(ownerName), Settings.Default.DbObjectNameSanitizer);
                    sb.Append(sb.Length > 0 ? SchemaSeparator : string.Empty).Append(ownerName);
                }

                if (!string.IsNullOrEmpty(tableName))
                {
                    tableName = _invalidObjectNameRegex.Replace(UnquoteIdentifier(tableName), Settings.Default.DbObjectNameSanitizer);
                    sb.Append(sb.Length > 0 ? SchemaSeparator : string.Empty).Append(tableName);
                }

                return sb.ToString();
            }

            return identifier;
        }

        /// <summary>
        /// Qualify a database column name with schema and table and quote it
        /// </summary>
        public virtual string QualifyColumnName(string schema, string table, string column, bool quote = true)
        {
            // When the table is missing but a schema is given, two separators are still emitted;
            // for example, schema s and column c unquoted give s..c with "." as the separator.
            // With neither schema nor table, only the column is returned.
            if (quote)
            {
                return (string.IsNullOrEmpty(schema) ? string.Empty : QuoteIdentifier(schema) + SchemaSeparator) +
                    (string.IsNullOrEmpty(table) ? (string.IsNullOrEmpty(schema) ? string.Empty : SchemaSeparator) : QuoteIdentifier(table) + SchemaSeparator) +
                    QuoteIdentifier(column);
            }

            return (string.IsNullOrEmpty(schema) ? string.Empty : schema + SchemaSeparator) +
                (string.IsNullOrEmpty(table) ? (string.IsNullOrEmpty(schema) ? string.Empty : SchemaSeparator) : table + SchemaSeparator) +
                column;
        }

        /// <summary>
        /// Replaces characters that are not allowed in column names to characters that are allowed
        /// </summary>
        public virtual string FormatColumnName(string identifier, bool sanitize = true)
        {
            // Unlike FormatTableName, the whole identifier is cleaned as a single name, so a
            // schema separator inside it is not treated as a boundary between parts.
            if (sanitize && !string.IsNullOrEmpty(identifier))
            {
                return _invalidObjectNameRegex.Replace(UnquoteIdentifier(identifier), Settings.Default.DbObjectNameSanitizer);
            }

            return identifier;
        }

        /// <summary>
        /// Format a named command parameter
        /// </summary>
        public virtual string ParameterName(string name)
        {
            // Sanitizing here also turns blanks into underscores; for example, a column named road
            // name gives ParameterPrefix followed by road_name.
            return ParameterPrefix + SanitizeObjectName(name, false);
        }

        /// <summary>
        /// Format a indexed command parameter
        /// </summary>
        public virtual string ParameterName(int position)
        {
            // Positional form: the prefix followed by the number, with no sanitizing; for example,
            // position 3 gives the prefix followed by 3.
            return $"{ParameterPrefix}{position}";
        }

        /// <summary>
        /// Builds p plus the position and passes it through ParameterName(string); for example,
        /// position 3 gives the prefix followed by p3.
        /// </summary>
        public virtual string PositionalParameterName(int position)
        {
            return ParameterName($"p{position}");
        }

        /// <summary>
        /// Create Esri geometry object from datarow
        /// </summary>
        public virtual Geometry GetGeometry(DataRow row, GISquirrelTableInfo tableInfo, SpatialReference spatRef)
        {
            // Returns null unless the row, the table's geometry column and the spatial reference
            // are all present and the cell holds a byte array. A DBNull cell therefore gives null,
            // while a geometry column name that the row lacks throws.
            if (row != null)
            {
                if (!string.IsNullOrEmpty(tableInfo?.GeometryColumn) && spatRef != null)
                {
                    if (row[tableInfo.GeometryColumn] is byte[] wkb)
                    {
                        // WkbImportNonTrusted makes the engine check the bytes instead of assuming
                        // they are well-formed WKB.
                        return GeometryEngine.Instance.ImportFromWKB(WkbImportFlags.WkbImportNonTrusted, wkb, spatRef);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Return error message to display to user
        /// </summary>
        public virtual string MakeValidMessage(string origMsg)
        {
            // Virtual hook; the base returns the message unchanged, and subclasses can override it
            // to reword provider errors.
            return origMsg;
        }

        /// <summary>
        /// Formulate a table name to use for a lookup table that persists a coded domain
        /// </summary>
        public virtual string LutNameFromDomainName(string domainName)
        {
            // Blanks become underscores before the prefix is added, then FormatTableName sanitizes
            // the result; for example, Road Type gives arcsquirrellut_Road_Type, with any
            // remaining invalid characters replaced. A null or empty domain name passes through
            // unchanged.
            string lutName = !string.IsNullOrEmpty(domainName) ? _lutNamePrefix + domainName.Replace(' ', '_') : domainName;
            return FormatTableName(lutName, true);
        }

        /// <summary>
        /// Appends or increments a numeric value at the end of an existing table name so that the table name doesn't exist in the database
        /// </summary>
        public virtual string GetUniqueTableName(string schemaName, string tableName)
        {
            // Each clash strips one trailing _digits suffix and appends the next counter value.
            // For example, if roads exists the next name tried is roads_1, then roads_2 if that
            // exists too; a taken name ending in _5 is retried as its base plus _1. The check uses
            // ObjectTypes.Both.
            int counter = 1;
            Regex suffixRegex = new Regex("_[0-9]+\\z");
            while (ObjectExists(ObjectTypes.Both, schemaName, tableName))
            {
                tableName = $"{suffixRegex.Replace(tableName, "")}_{counter++}";
            }

            return tableName;
        }

        /// <summary>
        /// Translates each group SID of the identity into an account name. Groups that cannot be
        /// translated are skipped, and any other failure returns null.
        /// </summary>
        protected virtual string[] GetUserGroups(WindowsIdentity winIdentity)
        {
            try
            {
                List<string> groups = new List<string>();
                for (int i = 0; i < winIdentity.Groups.Count; i++)
                {
                    try
                    {
                        IdentityReference account = winIdentity.Groups[i].Translate(typeof(NTAccount));
                        if (account != null)
                        {
                            groups.Add(account.Value);
                        }
                    }
                    catch
                    {
                    }
                }

                return groups.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Map the reader's columns onto the properties of a feature class table entry
        /// </summary>
        protected virtual Dictionary<PropertyInfo, Func<object>> PropertyDictionary(TReader reader)
        {
            // Each reader column whose name matches Srid or one of the listed string properties,
            // ignoring case, becomes an entry from that FeatureClassTable property to a getter;
            // all other columns are ignored. Two columns that match the same property make Add
            // throw.
            Dictionary<PropertyInfo, Func<object>> properties = new Dictionary<PropertyInfo, Func<object>>();
            if (reader != null)
            {
                string[] stringProperties = { "Name", "EditingGroup", "DataSourceCatalog", "DataSourceSchema", "DataSource", "DataSourceSql",
                    "DataSourceType", "IdColumn", "GeometryColumn", "GeometryType", "Metadata" };
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string columnName = reader.GetName(i);
                    // The loop variable is copied because a for loop shares one variable across
                    // iterations; capturing i directly would make every getter read the ordinal
                    // one past the last column.
                    int ordinal = i;
                    if (string.Equals(columnName, "Srid", StringComparison.OrdinalIgnoreCase))
                    {
                        // Getters read the reader when they are called, so they must be called
                        // while the reader is positioned on the row being mapped.
                        properties.Add(typeof(FeatureClassTable).GetProperty("Srid"), () => (object)reader.SafeGetInt(ordinal));
                    }
                    else
                    {
                        string propertyName = stringProperties.FirstOrDefault(p => string.Equals(columnName, p, StringComparison.OrdinalIgnoreCase));
                        if (propertyName != null)
                        {
                            properties.Add(typeof(FeatureClassTable).GetProperty(propertyName), () => reader.SafeGetString(ordinal));
                        }
                    }
                }
            }

            return properties;
        }

        protected virtual void OpenConnectionInternal()
        {
            // Opens the connection only when its state lacks the Open flag. A connection that is
            // still Connecting is waited on and left alone if that attempt ends open. Exceptions
            // from Open are swallowed, so callers learn of a failure only from Connection.State or
            // from later commands.
            if (Connection != null && (Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                try
                {
                    if (Connection.State == ConnectionState.Connecting)
                    {
                        while (Connection.State == ConnectionState.Connecting)
                        {
                        }

                        if (Connection.State == ConnectionState.Open)
                        {
                            return;
                        }
                    }

                    Connection.Open();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Build a regular expression that matches characters not allowed in object names
        /// </summary>
        protected virtual Regex InvalidObjectNameCharacters(ConnectionFile connFile)
        {
            // Returns null for a null connFile, an empty pattern or any error while building.
            // Blanks are removed from both character lists and a blank alternative is always
            // added, with each listed character escaped. The usual pattern therefore matches a
            // blank or a listed starting character at the start of the name, or a blank or a
            // listed invalid character anywhere in it.
            if (connFile != null)
            {
                try
                {
                    StringBuilder pattern = new StringBuilder();
                    string startingCharacters = InvalidStartingCharacters.Replace(" ", string.Empty);
                    if (!string.IsNullOrEmpty(InvalidStartingCharacters))
                    {
                        pattern.AppendFormat("(^({0})|", " |" + string.Join("|", startingCharacters.Select(c => Regex.Escape(c.ToString()))));
                    }

                    string invalidCharacters = InvalidCharacters.Replace(" ", string.Empty);
                    if (!string.IsNullOrEmpty(invalidCharacters))
                    {
                        pattern.AppendFormat("({0})", " |" + string.Join("|", invalidCharacters.Select(c => Regex.Escape(c.ToString()))) +
                            (startingCharacters.Length > 0 ? ")" : string.Empty));
                    }

                    if (pattern.Length > 0)
                    {
                        return new Regex(pattern.ToString(), RegexOptions.Compiled);
                    }
                }
                catch
                {
                }
            }

            return null;
        }

        protected virtual string SanitizeObjectName(string objectName, bool allowBlanks = true)
        {
            // Replaces each character of InvalidCharacters with an underscore, and blanks as well
            // when allowBlanks is false. For example, if InvalidCharacters held - and ., then
            // a-b.c d with allowBlanks false gives a_b_c_d. No starting-character rule applies
            // here, and a null name throws.
            string charactersToReplace = !allowBlanks && !InvalidCharacters.Contains(' ') ? InvalidCharacters + " " : InvalidCharacters;
            foreach (char c in charactersToReplace)
            {
                objectName = objectName.Replace(c, '_');
            }

            return objectName;
        }

        /// <summary>
        /// Returns an envelope covering the whole domain of a spatial reference: the table's SRID
        /// when it is positive, otherwise an unknown coordinate system. Z and M follow the table's
        /// settings; with no table, both are off.
        /// </summary>
        protected Envelope GetBoundingBoxOfSpatialReference(GISquirrelTableInfo tableInfo)
        {
            if (tableInfo == null)
            {
                return new EnvelopeBuilderEx(ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()).Domain)
                {
                    HasZ = false,
                    HasM = false
                }.ToGeometry();
            }

            if (tableInfo.Srid > 0)
            {
                return new EnvelopeBuilderEx(SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid).Domain)
                {
                    HasZ = tableInfo.HasZ,
                    HasM = tableInfo.HasM
                }.ToGeometry();
            }

            return new EnvelopeBuilderEx(ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()).Domain)
            {
                HasZ = tableInfo.HasZ,
                HasM = tableInfo.HasM
            }.ToGeometry();
        }

        /// <summary>
        /// Reports a change when any edge has moved by more than the given fraction of the old
        /// width (for X edges) or height (for Y edges). For example, an old box 100 wide and 50
        /// high with 0.15 allows 15 and 7.5: moving XMax by 20 returns true, while moving every
        /// edge by 5 returns false. A null box on either side returns false.
        /// </summary>
        protected virtual bool ExtentsChanged(Envelope oldBounds, Envelope newBounds, float minFractionChange = 0.15f)
        {
            if (oldBounds != null && newBounds != null)
            {
                double minWidthChange = oldBounds.Width * minFractionChange;
                double minHeightChange = oldBounds.Height * minFractionChange;
                return Math.Abs(newBounds.XMax - oldBounds.XMax) > minWidthChange || Math.Abs(newBounds.YMax - oldBounds.YMax) > minHeightChange ||
                    Math.Abs(newBounds.XMin - oldBounds.XMin) > minWidthChange || Math.Abs(newBounds.YMin - oldBounds.YMin) > minHeightChange;
            }

            return false;
        }

        /// <summary>
        /// Build the list of columns to select for a query filter
        /// </summary>
        protected virtual StringBuilder BuildTargettList(QueryFilter qf, GISquirrelTableInfo tableInfo, out List<string> columns)
        {
            // With no filter or no known columns, the builder stays empty and columns stays null.
            StringBuilder sb = new StringBuilder();
            columns = null;
            if (qf != null && tableInfo?.FieldInfo != null && tableInfo.FieldInfo.Columns?.Any() == true)
            {
                Dictionary<string, string> targets;
                // A missing SubFields, or *, selects every known column in the order of
                // tableInfo.FieldInfo.Columns.
                if (string.IsNullOrEmpty(qf.SubFields) || qf.SubFields == "*")
                {
                    targets = tableInfo.FieldInfo.Columns.ToDictionary(c => c.ColumnName, c => GetColumnExpression(c));
                }
                else
                {
                    // Pairs every column with every comma-separated sub-field and keeps the pairs
                    // that match under IdentifierComparer, so the output follows column order, not
                    // SubFields order. Sub-fields are not trimmed, names with no matching column
                    // are dropped, and a column listed twice makes ToDictionary throw.
                    targets = tableInfo.FieldInfo.Columns
                        .SelectMany(c => qf.SubFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), (c, sf) => new { Column = c, SubField = sf })
                        .Where(a => IdentifierComparer.Equals(a.Column.ColumnName, a.SubField))
                        .ToDictionary(a => a.Column.ColumnName, a => GetColumnExpression(a.Column));
                }

                // When nothing matched, the list falls back to * and reports a single * column.
                if (targets?.Count > 0)
                {
                    // The expressions are padded with a blank on each side so the text can be
                    // placed directly between other SQL keywords.
                    sb.AppendFormat(" {0} ", string.Join(",", targets.Values));
                    columns = targets.Keys.ToList();
                }
                else
                {
                    sb.Append(" * ");
                    columns = new List<string>() { "*" };
                }
            }

            return sb;
        }

        /// <summary>
        /// The base just quotes the column name; a null columnInfo gives null.
        /// </summary>
        protected virtual string GetColumnExpression(GISquirrelColumnInfo columnInfo)
        {
            return QuoteIdentifier(columnInfo?.ColumnName);
        }

        /// <summary>
        /// Create Esri geometry object from a NetTopologySuite geometry
        /// </summary>
        protected virtual Geometry BuildGeometry(Nts.Geometry geometry, SpatialReference spatRef)
        {
            // Null or empty geometries give null, as do unsupported types such as geometry
            // collections and any exception raised while building.
            if (geometry != null && !geometry.IsEmpty)
            {
                try
                {
                    // Normalize rewrites the NTS geometry in place into its canonical form, so the
                    // caller's object is changed too.
                    if (!geometry.IsSimple)
                    {
                        geometry.Normalize();
                    }

                    switch (geometry.OgcGeometryType)
                    {
                        case Nts.OgcGeometryType.Point:
                            return BuildPoint(geometry, spatRef);
                        case Nts.OgcGeometryType.MultiPoint:
                            return BuildMultipoint(geometry, spatRef);
                        case Nts.OgcGeometryType.LineString:
                            return BuildPolyline(geometry, spatRef);
                        case Nts.OgcGeometryType.MultiLineString:
                            // Parts are built one at a time and merged with GeometryEngine.Union;
                            // parts that fail to build are skipped, and if no part builds the
                            // result is null.
                            if (geometry is Nts.MultiLineString multiLine)
                            {
                                Geometry result = null;
                                foreach (Nts.Geometry part in multiLine)
                                {
                                    if (BuildPolyline(part, spatRef) is Polyline polyline)
                                    {
                                        result = result == null ? polyline : GeometryEngine.Instance.Union(result, polyline);
                                    }
                                }

                                return result;
                            }

                            break;
                        case Nts.OgcGeometryType.Polygon:
                            return BuildPolygon(geometry, spatRef);
                        case Nts.OgcGeometryType.MultiPolygon:
                            if (geometry is Nts.MultiPolygon multiPolygon)
                            {
                                Geometry result = null;
                                foreach (Nts.Geometry part in multiPolygon)
                                {
                                    if (BuildPolygon(part, spatRef) is Polygon polygon)
                                    {
                                        result = result == null ? polygon : GeometryEngine.Instance.Union(result, polygon);
                                    }
                                }

                                return result;
                            }

                            break;
                    }
                }
                catch (Exception)
                {
                }
            }

            return null;
        }

        private Geometry BuildPoint(Nts.Geometry geometry, SpatialReference spatRef)
        {
            // A NaN Z on the point marks it as 2D; M values are not carried over in either case.
            if (geometry is Nts.Point point)
            {
                if (double.IsNaN(point.Coordinate.Z))
                {
                    return new MapPointBuilderEx(new Coordinate2D(point.X, point.Y), spatRef) { HasZ = false }.ToGeometry();
                }

                return new MapPointBuilderEx(new Coordinate3D(point.X, point.Y, point.Z), spatRef) { HasZ = true }.ToGeometry();
            }

            return null;
        }

        private Geometry BuildMultipoint(Nts.Geometry geometry, SpatialReference spatRef)
        {
            if (geometry is Nts.MultiPoint multiPoint)
            {
                // Whether Z is present is judged from the first coordinate only, and that choice
                // applies to every coordinate.
                if (double.IsNaN(multiPoint.Coordinate.Z))
                {
                    return new MultipointBuilderEx(multiPoint.Coordinates.Select(c => new Coordinate2D(c.X, c.Y)), spatRef) { HasZ = false }.ToGeometry();
                }

                return new MultipointBuilderEx(multiPoint.Coordinates.Select(c => new Coordinate3D(c.X, c.Y, c.Z)), spatRef) { HasZ = true }.ToGeometry();
            }

            return null;
        }

        private Geometry BuildPolyline(Nts.Geometry geometry, SpatialReference spatRef)
        {
            if (geometry is Nts.LineString lineString)
            {
                if (double.IsNaN(lineString.Coordinate.Z))
                {
                    PolylineBuilderEx builder2D = new PolylineBuilderEx(lineString.Coordinates.Select(c => new Coordinate2D(c.X, c.Y)), spatRef) { HasZ = false };
                    // SimplifyAsFeature without forcing makes the polyline valid for storing as a
                    // feature.
                    return GeometryEngine.Instance.SimplifyAsFeature(builder2D.ToGeometry(), false);
                }

                // A line whose first coordinate has a Z is built in 3D throughout.
                PolylineBuilderEx builder3D = new PolylineBuilderEx(lineString.Coordinates.Select(c => new Coordinate3D(c.X, c.Y, c.Z)), spatRef) { HasZ = true };
                return GeometryEngine.Instance.SimplifyAsFeature(builder3D.ToGeometry(), false);
            }

            return null;
        }

        private Geometry BuildPolygon(Nts.Geometry geometry, SpatialReference spatRef)
        {
            if (geometry is Nts.Polygon polygon)
            {
                if (double.IsNaN(polygon.Coordinate.Z))
                {
                    try
                    {
                        // The exterior ring becomes the first part and each interior ring a
                        // further part; SimplifyAsFeature then fixes ring orientation so the holes
                        // are recognised. Any builder error returns null.
                        PolygonBuilderEx builder2D = new PolygonBuilderEx(polygon.ExteriorRing.Coordinates.Select(c => new Coordinate2D(c.X, c.Y)), spatRef) { HasZ = false };
                        foreach (Nts.LineString ring in polygon.InteriorRings)
                        {
                            builder2D.AddPart(ring.Coordinates.Select(c => new Coordinate2D(c.X, c.Y)).ToArray());
                        }

                        return GeometryEngine.Instance.SimplifyAsFeature(builder2D.ToGeometry(), false);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                try
                {
                    PolygonBuilderEx builder3D = new PolygonBuilderEx(polygon.ExteriorRing.Coordinates.Select(c => new Coordinate3D(c.X, c.Y, c.Z)), spatRef) { HasZ = true };
                    foreach (Nts.LineString ring in polygon.InteriorRings)
                    {
                        builder3D.AddPart(ring.Coordinates.Select(c => new Coordinate3D(c.X, c.Y, c.Z)).ToArray());
                    }

                    return GeometryEngine.Instance.SimplifyAsFeature(builder3D.ToGeometry(), false);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// List the names of an ESRI enumeration without their prefix as quoted, comma-separated values
        /// </summary>
        protected string EsriEnumToList<T>() where T : Enum
        {
            // For example, for an enum named esriFieldType the prefix is esriFT, so esriFTString
            // and esriFTInteger give 'String','Integer'. Types whose names do not start with esri
            // have no prefix and give null, as does any error.
            try
            {
                Type enumType = typeof(T);
                if (enumType.IsEnum)
                {
                    string prefix = EsriEnumPrefix<T>();
                    if (prefix != null)
                    {
                        string[] names = Enum.GetNames(enumType);
                        if (!string.IsNullOrEmpty(prefix))
                        {
                            int prefixLength = prefix.Length;
                            for (int i = 0; i < names.Length; i++)
                            {
                                names[i] = names[i].Remove(0, prefixLength);
                            }
                        }

                        return "'" + string.Join("','", names) + "'";
                    }
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Strips the esri prefix from the value's name; for example, esriFTString gives String.
        /// Enums that are not esri-named return the full name, and an undefined value gives null.
        /// </summary>
        protected string EsriEnumValueToName<T>(T value) where T : Enum
        {
            try
            {
                Type enumType = typeof(T);
                string prefix = EsriEnumPrefix<T>();
                if (prefix != null)
                {
                    return Enum.GetName(enumType, value).Remove(0, prefix.Length);
                }

                return Enum.GetName(enumType, value);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reverses EsriEnumValueToName by putting the prefix back before a case-sensitive
        /// Enum.Parse; an unknown name returns default(T), the zero value.
        /// </summary>
        protected T EsriEnumNameToValue<T>(string name) where T : Enum
        {
            try
            {
                Type enumType = typeof(T);
                if (enumType.IsEnum)
                {
                    string prefix = EsriEnumPrefix<T>();
                    if (prefix != null)
                    {
                        return (T)Enum.Parse(enumType, prefix + name);
                    }

                    return (T)Enum.Parse(enumType, name);
                }
            }
            catch
            {
            }

            return default;
        }

        /// <summary>
        /// Returns the first and last values from Enum.GetValues, which orders them by unsigned
        /// binary magnitude. Enums whose underlying type is not int, empty enums and non-enum types
        /// fail the cast or the indexing and give -1 and -1.
        /// </summary>
        protected int[] EnumRange<T>() where T : IComparable, IFormattable, IConvertible
        {
            int[] range = new int[2];
            try
            {
                int[] values = (int[])(object)Enum.GetValues(typeof(T));
                range[0] = values[0];
                range[1] = values[values.Length - 1];
            }
            catch
            {
                range[0] = -1;
                range[1] = -1;
            }

            return range;
        }

        /// <summary>
        /// Builds the prefix from esri plus each upper-case letter that follows it; for example,
        /// esriGeometryType gives esriGT. Names that do not start with esri give null.
        /// </summary>
        private string EsriEnumPrefix<T>() where T : Enum
        {
            string typeName = typeof(T).Name;
            if (typeName.StartsWith("esri"))
            {
                StringBuilder prefix = new StringBuilder("esri");
                for (int i = 4; i < typeName.Length; i++)
                {
                    char c = typeName[i];
                    if (char.IsUpper(c))
                    {
                        prefix.Append(c);
                    }
                }

                return prefix.ToString();
            }

            return null;
        }

        /// <summary>
        /// Only records the disposal here; subclasses can override it to release their own
        /// resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
        }

        /// <summary>
        /// The finalizer passes false, meaning managed objects must not be touched on this path.
        /// </summary>
        ~DatabaseClass()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit Dispose keeps the finalizer from running
            // Dispose(false) a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Compares domains by their handle
        /// </summary>
        protected class DomainEqualityComparer : EqualityComparer<Domain>
        {
            /// <summary>
            /// Two Domain objects are equal when they have the same handle, so separate lookups of
            /// one geodatabase domain match; two nulls are also equal.
            /// </summary>
            public override bool Equals(Domain x, Domain y)
            {
                if (x == null)
                {
                    return y == null;
                }

                if (y == null)
                {
                    return false;
                }

                return x.Handle.Equals(y.Handle);
            }

            /// <summary>
            /// The hash uses the same handle, so equal domains hash alike; null gets the fixed
            /// value -1.
            /// </summary>
            public override int GetHashCode([DisallowNull] Domain obj)
            {
                if (obj == null)
                {
                    return -1;
                }

                return obj.Handle.GetHashCode();
            }
        }
    }
}
