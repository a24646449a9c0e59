/*
 * Static and instance helpers that connect the catalog's database-connection UI to a shared
 * IDatabaseConnectionService. They map platform display names to connection models and
 * authentication display strings to integer codes. They read the "KEY=value" property arrays that
 * the service returns, and they forward connection, property and parsing requests to the service
 * through QueuedTask.Run. The service is held in one static field, found lazily through
 * ServiceManager or replaced by any constructor given a non-null service, so every instance and
 * static method uses whichever was set last. The two methods that pass a SecureString to the
 * service copy it into an unmanaged BSTR that is zeroed and freed right after the call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
    using ArcGIS.Desktop.Internal.Framework.Utilities;
    using DatabaseConnectionServiceContract;

    /// <summary>
    /// The static members can be used without an instance, but they share the same service field
    /// that the instance wrappers use.
    /// </summary>
    internal class DatabaseConnectionUtil : IDatabaseConnectionUtilContainer
    {
        #region Variables

        public const string AUTHENTICATION_KEY = "Authentication";
        public const string DERIVED_KEY = "Derived";    // Derived properties required for create instance or get geodatabase connection array
        public const string OPTIONAL_KEY = "Optional";  // Optional properties for create instance or get geodatabase connection array
        public const string TEXTBOX_KEY = "TextBox";    // Name property which will be used as a default file name to save a new connection file
        public const string SERVERPORT_KEY = "ServerPort";

        #region DB Platform
        public const string DBPlatformBigQuery = "BigQuery";
        public const string DBPlatformDameng = "Dameng";
        public const string DBPlatformDB2 = "DB2";
        public const string DBPlatformElasticsearch = "Elasticsearch";
        public const string DBPlatformInformix = "Informix";
        public const string DBPlatformOpenSearch = "OpenSearch";
        public const string DBPlatformOracle = "Oracle";
        public const string DBPlatformPostgreSQL = "PostgreSQL";
        public const string DBPlatformRedshift = "Redshift";
        public const string DBPlatformHana = "SAP HANA";
        public const string DBPlatformSnowflake = "Snowflake";
        public const string DBPlatformSQLServer = "SQL Server";
        public const string DBPlatformTeradata = "Teradata";
        #endregion DB Platform

        /// <summary>
        /// GetBQKeyFileOrRefreshTokenValue looks for this key name, and the dictionary compares it
        /// case-sensitively, so "keyfile" does not match.
        /// </summary>
        protected const string _keyfileString = "KeyFile";
        protected const string _refreshTokenString = "RefreshToken";
        /// <summary>
        /// This is compared against a lowercased extension in GetDatabaseConnectionPropertiesAsync,
        /// so it must stay lowercase for the match to succeed.
        /// </summary>
        protected const string _databaseConnectionFileExtensionString = ".dbconn";

        /// <summary>
        /// This field is shared by all instances and is read only through the
        /// DatabaseConnectionService property, which fills it on first use.
        /// </summary>
        private static IDatabaseConnectionService _databaseConnectionService;
        #endregion Variables

        #region ctr
        /// <summary>
        /// A non-null service replaces the static one for every instance and static method, not
        /// just for this object. Passing null keeps whatever is already set or will be looked up
        /// later.
        /// </summary>
        public DatabaseConnectionUtil(IDatabaseConnectionService dbConnService = null)
        {
            if (dbConnService != null)
                DatabaseConnectionUtil.DatabaseConnectionService = dbConnService;
        }
        #endregion ctr

        #region Properties
        /// <summary>
        /// Builds a fresh collection on every read, so edits to a returned collection are not kept,
        /// and two reads never return the same instance.
        /// </summary>
        public static ObservableCollection<string> DatabasePlatforms
        {
            get { return GetDatabasePlatforms(); }
        }

        private static IDatabaseConnectionService DatabaseConnectionService
        {
            get
            {
                // Looked up through ServiceManager only when no service is cached. If the lookup
                // yields null, the field stays null and the lookup runs again on the next read.
                if (DatabaseConnectionUtil._databaseConnectionService == null)
                    DatabaseConnectionUtil._databaseConnectionService = ServiceManager.Find<IDatabaseConnectionService>();
                return DatabaseConnectionUtil._databaseConnectionService;
            }
            set
            {
                DatabaseConnectionUtil._databaseConnectionService = value;
            }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Maps a platform display name to a new model for that platform, passing both optional
        /// services through unchanged. Matching is exact and case-sensitive against the DBPlatform
        /// constants, so "SQL Server" matches but "sql server" returns null. Informix and any other
        /// unlisted name also return null.
        /// </summary>
        public static DatabaseConnectionModel GetDatabaseConnectionModel(string dbPlatform, IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
        {
            if (dbPlatform == null)
                return null;

            if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformBigQuery))
                return new BigQueryDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformSnowflake))
                return new SnowflakeDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformRedshift))
                return new RedshiftDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformSQLServer))
                return new SQLServerDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformPostgreSQL))
                return new PostgreSQLDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformOracle))
                return new OracleDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformElasticsearch))
                return new ElasticSearchDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformOpenSearch))
                return new OpenSearchDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformDameng))
                return new DamengDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformDB2))
                return new DB2DatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformHana))
                return new HanaDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            else if (string.Equals(dbPlatform, DatabaseConnectionUtil.DBPlatformTeradata))
                return new TeradataDatabaseConnectionModel(serverConnectionService, databaseConnectionService);
            return null;
        }

        /// <summary>
        /// Converts an authentication display string from DatabaseConnectionViewRes into the
        /// integer code that the service receives as authType. Three different display strings
        /// share code 1, and null or any unmatched text gives -1. Matching is ordinal and
        /// case-sensitive, so the input must be exactly the resource string.
        /// </summary>
        public static int GetAuthenticationType(string authType)
        {
            if (authType == null)
                return -1;
            if (string.Equals(authType, DatabaseConnectionViewRes.DBAuthentication) ||
                string.Equals(authType, DatabaseConnectionViewRes.UserAuthentication) ||
                string.Equals(authType, DatabaseConnectionViewRes.RedshiftStandardAuthentication))
                return 1;
            if (string.Equals(authType, DatabaseConnectionViewRes.OSAuthentication))
                return 2;
            if (string.Equals(authType, DatabaseConnectionViewRes.BigQueryUserAuthentication))
                return 4; // BigQueryUser
            if (string.Equals(authType, DatabaseConnectionViewRes.BigQueryServiceAuthentication))
                return 5;
            if (string.Equals(authType, DatabaseConnectionViewRes.MicrosoftEntraMFAAuthentication))
                return 3;
            if (string.Equals(authType, DatabaseConnectionViewRes.MicrosoftEntraPasswordAuthentication))
                return 6;
            if (string.Equals(authType, DatabaseConnectionViewRes.MicrosoftEntraIntegratedAuthentication))
                return 7;
            if (string.Equals(authType, DatabaseConnectionViewRes.IAM))
                return 8;
            if (string.Equals(authType, DatabaseConnectionViewRes.BrowserBasedSSO))
                return 9;
            if (string.Equals(authType, DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication))
                return 10;
            if (string.Equals(authType, DatabaseConnectionViewRes.KeyPairAuthentication))
                return 11;
            if (string.Equals(authType, DatabaseConnectionViewRes.APIKeyService))
                return 12;
            return -1;
        }

        /// <summary>
        /// Reads the property array of an existing connection file. A ".dbconn" file goes to the
        /// NoSQL service call, and every other extension goes to the general call.
        /// </summary>
        public async Task<string[]> GetDatabaseConnectionPropertiesAsync(string connectionPath)
        {
            // A null path returns an empty array without queuing any work on the service.
            if (connectionPath == null)
                return Array.Empty<string>();
            var result = await QueuedTask.Run<string[]>(() =>
                                {
                                    // The extension is lowercased before the comparison, so
                                    // "Cluster.DBCONN" gives ".dbconn" and takes the NoSQL branch.
                                    // A path with any other extension, or with none, takes the
                                    // general branch.
                                    if (Path.GetExtension(connectionPath).ToLower() != _databaseConnectionFileExtensionString)
                                        return DatabaseConnectionService.GetDatabaseConnectionProperties(connectionPath);
                                    else
                                        return DatabaseConnectionService.GetNoSQLDatabaseConnectionProperties(connectionPath);
                                });
            // A null result from the service becomes an empty array, so callers can iterate
            // without checking for null.
            return result ?? Array.Empty<string>();
        }

        /// <summary>
        /// Asks the service for connection properties built from the given values rather than from
        /// a file. The password pointer is only used inside the queued task, so the caller keeps
        /// ownership and must keep the pointer valid until the returned task completes.
        /// </summary>
        public async Task<string[]> GetDatabaseConnectionPropertiesWithConnectionInfoAsync(string dbPlatform, string databaseName,
            string serverName, string username, IntPtr userPW, int authType)
        {
            var result = await QueuedTask.Run<string[]>(() =>
            {
                return DatabaseConnectionService.GetDatabaseConnectionPropertiesWithConnectionInfo(dbPlatform, databaseName,
                    serverName, username, userPW, authType);
            });
            return result ?? Array.Empty<string>();
        }


        /// <summary>
        /// Creates or saves a connection through the service and returns the service's string
        /// result, or an empty string when that result is null. The favorites cache folder is
        /// looked up inside the queued task and handed to the service along with the other
        /// arguments.
        /// </summary>
        public async Task<string> AddDatabaseConnectionAsync(int id, string dbPlatform, string databaseName,
            string serverName, string username, SecureString password, int authenticationType, GDBVersionType gdbVersionType, bool historicalVersionByName, string versionName,
            string schemaName, string sdeConnectionName, int connectionFlag, bool saveCredentials, DatabaseConnectionFileLocation fileLocation, bool createNew)
        {
            var result = await QueuedTask.Run<string>(() =>
            {
                // The password is copied into an unmanaged BSTR only inside the queued task, right
                // before the call that needs it.
                var userPw = Marshal.SecureStringToBSTR(password);
                var result = string.Empty;
                var cacheDir = Util.GetFavoritesCacheFolderLocation();
                try
                {
                    result = DatabaseConnectionService.AddDatabaseConnection(id, dbPlatform, databaseName,
                    serverName, username, userPw, authenticationType, gdbVersionType, historicalVersionByName, versionName,
                     schemaName, sdeConnectionName, connectionFlag, saveCredentials, fileLocation, createNew, cacheDir);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // This runs whether the service call returns or throws, so the plain-text copy
                    // of the password is zeroed and released and never outlives the call.
                    Marshal.ZeroFreeBSTR(userPw);
                }
                return result;
            });
            return result ?? string.Empty;
        }

        /// <summary>
        /// Handles the password the same way as AddDatabaseConnectionAsync, but returns the
        /// service's instance list directly, including null if the service returns null.
        /// </summary>
        public async Task<IDatabaseInstanceListInterop[]> GetGeoDatabaseConnectionPropertiesArrayWithConnectionInfoAsync(string dbPlatform, string databaseName, string serverName, string username, SecureString password, int authType, long versionType, string versionName, string instanceName)
        {
            return await QueuedTask.Run<IDatabaseInstanceListInterop[]>(() =>
                {
                    var userPw = Marshal.SecureStringToBSTR(password);
                    try
                    {
                        return DatabaseConnectionService.GetGeoDatabaseConnectionPropertiesWithConnectionInfo(dbPlatform, databaseName,
                        serverName, username, userPw, authType, versionType, versionName, instanceName);
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        Marshal.ZeroFreeBSTR(userPw);
                    }
                });
        }

        /// <summary>
        /// Passes the path and version type straight to the service. Unlike the string-array
        /// methods, this method does not replace a null result.
        /// </summary>
        public Task<IDatabaseInstanceListInterop[]> GetGeoDatabaseConnectionPropertiesArrayAsync(string connectionPath, long versionType)
        {
            return QueuedTask.Run<IDatabaseInstanceListInterop[]>(() => DatabaseConnectionService.GetGeoDatabaseConnectionProperties(connectionPath, versionType));
        }

        /// <summary>
        /// Finds the first entry whose key, the text before its first '=', is DBCLIENT in any case,
        /// and maps the client name to a platform display constant. The search stops at that first
        /// DBCLIENT entry, so an empty or unrecognized value returns an empty string even if later
        /// entries repeat the key. Entries without '=' are skipped. Example: {"SERVER=host1",
        /// "dbclient=PostgreSQL"} returns "PostgreSQL", while "DBCLIENT=" returns an empty string.
        /// </summary>
        public static string GetDatabasePlatform(string[] connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;
            foreach (var prop in connectionProperties)
            {
                var idx = prop.IndexOf('=');
                if (idx != -1 && string.Equals(prop.Substring(0, idx), "DBCLIENT", StringComparison.OrdinalIgnoreCase))
                {
                    // An '=' as the last character means an empty value, and the search ends here
                    // instead of checking later entries.
                    if (idx == prop.Length - 1)
                        break;
                    var value = prop.Substring(idx + 1, prop.Length - idx - 1);
                    if (string.Equals(value, "sqlserver", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformSQLServer;
                    else if (string.Equals(value, "postgresql", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformPostgreSQL;
                    else if (string.Equals(value, "oracle", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformOracle;
                    else if (string.Equals(value, "bigquery", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformBigQuery;
                    else if (string.Equals(value, "snowflake", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformSnowflake;
                    else if (string.Equals(value, "redshift", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformRedshift;
                    else if (string.Equals(value, "dameng", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformDameng;
                    else if (string.Equals(value, "db2", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformDB2;
                    else if (string.Equals(value, "hana", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformHana;
                    else if (string.Equals(value, "teradata", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformTeradata;
                    else if (string.Equals(value, "informix", StringComparison.OrdinalIgnoreCase))
                        return DatabaseConnectionUtil.DBPlatformInformix;
                    else
                        break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when the first IS_GEODATABASE entry, with the key matched in any case,
        /// has the value "true" in any case. Any other value, an empty value or a missing key gives
        /// false. Null input, an empty array, or an array of only empty or null strings also gives
        /// false.
        /// </summary>
        public static bool GetIsGeodatabase(string[] connectionProperties)
        {
            if (connectionProperties == null)
                return false;
            if (connectionProperties.Length < 0)
                return false;
            // All returns true for an empty array, so a zero-length array also returns false here.
            var contentsZero = connectionProperties.All(item => string.IsNullOrEmpty(item));
            if (contentsZero)
                return false;
            foreach (var prop in connectionProperties)
            {
                var idx = prop.IndexOf('=');
                if(idx != -1 && string.Equals(prop.Substring(0, idx), "IS_GEODATABASE", StringComparison.OrdinalIgnoreCase))
                {
                    if (idx == prop.Length - 1)
                        break;
                    var value = prop.Substring(idx + 1, prop.Length - idx - 1);
                    if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
                        return true;
                    else
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the value of the first entry whose key equals propertyName in any case. It
        /// returns an empty string when the input is null, when no key matches, or when the first
        /// match has nothing after its '='.
        /// </summary>
        public static string GetConnectionPropertyValue(string[] connectionProperties, string propertyName)
        {
            if (connectionProperties == null)
                return "";
            foreach (var prop in connectionProperties)
            {
                var idx = prop.IndexOf("=");
                if (idx != -1 && string.Equals(prop.Substring(0, idx), propertyName, StringComparison.OrdinalIgnoreCase))
                {
                    if (idx == prop.Length - 1)
                        break;
                    // Takes everything after the first '=', so "INSTANCE=a=b" looked up as
                    // "instance" returns "a=b".
                    return prop.Substring(idx + 1, prop.Length - idx -1);
                }
            }
            return "";
        }

        /// <summary>
        /// Splits one "key=value" string at its first '='. Blank input returns an empty string.
        /// </summary>
        public static string GetBQKeyFileOrRefreshTokenValue(string keyFileOrRefreshToken)
        {
            string result = string.Empty;
            if (string.IsNullOrWhiteSpace(keyFileOrRefreshToken))
                return result;
            string[] parts = { "", "" };
            Dictionary<string, string> bqProperty = new Dictionary<string, string>();

            int index = keyFileOrRefreshToken.IndexOf("=");
            // The check index > 0 rejects both a missing '=' (-1) and a leading '=' (0), so "=abc"
            // returns an empty string.
            if (index > 0)
            {
                // Everything after the first '=' becomes the value and everything before it
                // becomes the key. For example, "KeyFile={x}" gives key "KeyFile" and value "{x}".
                parts[1] = keyFileOrRefreshToken.Remove(0, index + 1);
                parts[0] = keyFileOrRefreshToken.Remove(index);
                bqProperty[parts[0]] = parts[1];
                // Only the exact key "KeyFile" takes this branch, and its value is then cut down
                // based on the braces it contains.
                if (bqProperty.ContainsKey(_keyfileString))
                {
                    result = bqProperty[_keyfileString];
                    index = result.IndexOf("{");
                    if (index >= 0)
                    {
                        // Drops the first '{' and anything before it, so the value "{abc}"
                        // continues as "abc}".
                        result = result.Remove(0, index + 1);
                        index = result.LastIndexOf("}");
                        if (index > 0)
                        {
                            result = result.Remove(index - 1);
                        }
                    }
                }
                else
                {
                    result = bqProperty[_refreshTokenString];
                }

            }
            return result;
        }

        /// <summary>
        /// Copies the secure string into an ordinary managed string through a temporary BSTR. The
        /// BSTR is zeroed and freed in finally even if the copy throws, but the returned string
        /// itself remains in managed memory. Null input returns an empty string.
        /// </summary>
        public static string SecureStringToString(SecureString value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = Marshal.SecureStringToBSTR(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(valuePtr);
            }
        }

        /// <summary>
        /// NoSQL counterpart of GetDatabaseConnectionPropertiesWithConnectionInfoAsync that takes a
        /// host URL and an API key. The caller keeps ownership of userPW in the same way, and a
        /// null result becomes an empty array.
        /// </summary>
        public async Task<string[]> GetNoSQLDatabaseConnectionPropertiesWithConnectionInfoAsync(string dbPlatform, string hostURL, string username, IntPtr userPW, string apiKey, int authType)
        {
            var result = await QueuedTask.Run<string[]>(() =>
            {
                return DatabaseConnectionService.GetNoSQLDatabaseConnectionPropertiesWithConnectionInfo(dbPlatform, hostURL,
                    username, userPW, apiKey, authType);
            });
            return result ?? Array.Empty<string>();
        }

        /// <summary>
        /// Turns "KEY=value" entries into a dictionary, splitting each entry at its first '='.
        /// Entries with no '=' or starting with '=' are skipped. Keys are case-sensitive, and a
        /// later duplicate overwrites an earlier one, whereas GetConnectionPropertyValue uses the
        /// first match. Example: {"USER=a=b", "x", "USER=c"} gives {"USER": "c"}. Null input
        /// returns an empty dictionary.
        /// </summary>
        public static IDictionary<string, string> ConvertDatabaseConnectionPropertiesArraytToDictionary(string[] connectionProperties)
        {
            IDictionary<string, string> dictionary = new Dictionary<string, string>();
            if (connectionProperties == null)
                return dictionary;

            foreach (var item in connectionProperties)
            {
                string[] parts = { "", "" };
                int index = item.IndexOf("=");
                if (index > 0)
                {
                    parts[1] = item.Remove(0, index + 1);
                    parts[0] = item.Remove(index);
                    dictionary[parts[0]] = parts[1];
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Reads the first PROVIDER entry, with the key matched in any case, and returns
        /// Elasticsearch or OpenSearch in the constants' casing, so "provider=opensearch" gives
        /// "OpenSearch". Any other or empty value, a missing key or null input gives an empty
        /// string.
        /// </summary>
        public static string GetDatabaseProvider(string[] connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;
            foreach (var prop in connectionProperties)
            {
                var idx = prop.IndexOf('=');
                if (idx != -1 && string.Equals(prop.Substring(0, idx), "PROVIDER", StringComparison.OrdinalIgnoreCase))
                {
                    if (idx == prop.Length - 1)
                        break;
                    var value = prop.Substring(idx + 1, prop.Length - idx - 1);
                    if (string.Equals(value, DBPlatformElasticsearch, StringComparison.OrdinalIgnoreCase))
                        return DBPlatformElasticsearch;
                    else if (string.Equals(value, DBPlatformOpenSearch, StringComparison.OrdinalIgnoreCase))
                        return DBPlatformOpenSearch;
                    else
                        break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Has the service split a connection string into a property array. Because await binds
        /// more tightly than ??, a null result from the service is replaced by an empty array.
        /// </summary>
        public static async Task<string[]> ParseConnectionStringAsync(string connectionString)
        {
            return await QueuedTask.Run<string[]>(() =>
            {
                return DatabaseConnectionService.ParseConnectionString(connectionString);
            }) ?? Array.Empty<string>();
        }
        #endregion Methods

        #region Helpers
        /// <summary>
        /// Lists twelve platforms in alphabetical order of display name. Informix is recognized by
        /// GetDatabasePlatform, but it is not in this list and has no model in
        /// GetDatabaseConnectionModel.
        /// </summary>
        private static ObservableCollection<string> GetDatabasePlatforms()
        {
            ObservableCollection<string> list = new ObservableCollection<string>
                                                {
                                                    DatabaseConnectionUtil.DBPlatformBigQuery,
                                                    DatabaseConnectionUtil.DBPlatformDameng,
                                                    DatabaseConnectionUtil.DBPlatformDB2,
                                                    DatabaseConnectionUtil.DBPlatformElasticsearch,
                                                    DatabaseConnectionUtil.DBPlatformOpenSearch,
                                                    DatabaseConnectionUtil.DBPlatformOracle,
                                                    DatabaseConnectionUtil.DBPlatformPostgreSQL,
                                                    DatabaseConnectionUtil.DBPlatformRedshift,
                                                    DatabaseConnectionUtil.DBPlatformHana,
                                                    DatabaseConnectionUtil.DBPlatformSnowflake,
                                                    DatabaseConnectionUtil.DBPlatformSQLServer,
                                                    DatabaseConnectionUtil.DBPlatformTeradata
                                                };
            return list;
        }

        #endregion Helpers
    }
}
