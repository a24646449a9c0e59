/*
 * Managed declarations for a COM database-connection contract. IDatabaseConnectionService creates,
 * queries, tests, renames and edits connections, and returns list objects whose Get and Set pairs
 * carry scalars as BSTR or VARIANT_BOOL and lists as SAFEARRAYs. Every interface is ComImport and
 * InterfaceIsIUnknown, so calls bind to native vtable slots in declaration order rather than by
 * name. Adding, removing or reordering a member, or changing a parameter type, misaligns every
 * later slot. Enum arguments cross as their underlying integers, so the numeric values below are
 * part of the contract.
 */
using System;

namespace ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract
{
    /// <summary>
    /// Get and Set pairs for one connection listing. The admin flag, branch-version flag, title and
    /// refresh time are single values, while names, session ids, client names, connection times and
    /// the direct-connect and owner flags are separate arrays. Both flag arrays are VT_I4, so each
    /// entry arrives as a 32-bit int rather than a bool. The GUID is what the runtime passes to
    /// QueryInterface when a native object is cast to this interface.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("6204847A-94DA-451D-86C3-4F6BA3C6F19E")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    public interface IDatabaseConnectionInfoListInterop
    {
        /// <summary>
        /// VariantBool marshals as the 16-bit VARIANT_BOOL, where true is -1 and false is 0.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool GetIsUserAdmin();
        void SetIsUserAdmin([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool isUserAdmin);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool GetIsBranchVersionWorkspace();
        void SetIsBranchVersionWorkspace([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool isBranchVersionWorkspace);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetTitle();
        void SetTitle([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string title);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetLastRefreshTime();
        void SetLastRefreshTime([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string lastRefreshTime);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetNames();
        void SetNames([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] versionList);
        /// <summary>
        /// VT_I4 makes each session id a 32-bit int.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)]
        int[] GetSessionIds();
        void SetSessionIds([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)] int[] sessionIds);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)]
        int[] GetIsDirectConnect();
        void SetIsDirectConnect([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)] int[] isDirectConnect);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetClientNames();
        void SetClientNames([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] clientNames);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetConnectionTimes();
        void SetConnectionTimes([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] connectionTimes);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)]
        int[] GetIsConnectionOwner();
        void SetIsConnectionOwner([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)] int[] isConnectionOwners);
    }

    /// <summary>
    /// Main service interface. No method carries PreserveSig, so each native call is treated as
    /// returning an HRESULT. A failing HRESULT is thrown as an exception, and the declared C#
    /// return value is the native out-retval. Parameters without MarshalAs use default COM interop
    /// marshaling for their types.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("5BC1CD0B-4C49-48D4-8742-5FCF01877A53")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    public interface IDatabaseConnectionService
    {
        /// <summary>
        /// The password is an IntPtr, so the marshaler hands the raw pointer through unchanged; the
        /// caller allocates that memory, keeps it valid for the call and releases it. versionType
        /// and databaseConnectionFileLocation cross as the underlying ints of their enums.
        /// </summary>
        string AddDatabaseConnection(int projectID, string databasePlatform, string databaseName, string serverName, string userName, IntPtr userPassword, int osAuthentication,
            GDBVersionType versionType, bool historicalVersionByName, string versionName, string schemaName, string connectionFileName, int connectionFlag, bool saveCredential,
            DatabaseConnectionFileLocation databaseConnectionFileLocation, bool createNew, string favoritesCacheFolderPath);
        /// <summary>
        /// hParent is pointer-sized and passed through unchanged, as in
        /// EditOLEDBConnectionProperties.
        /// </summary>
        string CreateOLEDBConnection(int projectId, string path, IntPtr hParent);
        string EditOLEDBConnectionProperties(int projectId, string path, IntPtr hParent);
        /// <summary>
        /// Takes the same connection arguments, in the same order, as AddDatabaseConnection after
        /// projectID, including the IntPtr password.
        /// </summary>
        string[] GetDatabaseList(string databasePlatform, string databaseName, string serverName, string userName, IntPtr userPassword, int osAuthentication);
        /// <summary>
        /// Several queries come in two forms. One reads an existing connection file path, and the
        /// WithConnectionInfo form takes platform, database, server, user, password pointer and
        /// osAuthentication directly. The same split appears for the geodatabase and NoSQL property
        /// queries.
        /// </summary>
        string[] GetDatabaseConnectionProperties(string connectionPath);
        string[] GetDatabaseConnectionPropertiesWithConnectionInfo(string databasePlatform, string databaseName, string serverName, string userName, IntPtr userPassword, int osAuthentication);
        string[] GetDatabaseProperties(string connectionPath);
        IDatabaseConnectionInfoListInterop GetDatabaseConnectionInfo(string connectionPath);
        /// <summary>
        /// sessionID is a 64-bit long here, so a 32-bit id from GetSessionIds widens without loss.
        /// RemoveBranchLock instead takes its session id as a string.
        /// </summary>
        void DisconnectUser(string connectionFileName, long sessionID);
        void SetConnectionStatus(string connectionFileName, bool connectionStatus);
        void SetEditorTrackingRealm(string connectionFileName, string realm);
        IDatabaseLockInfoListInterop GetDatabaseLocksInfo(string connectionPath);
        IDatabaseGdbVersionHistoryInfoListInterop GetGeodatabaseVersionHistoryInfo(string connectionPath);
        /// <summary>
        /// VT_DISPATCH makes the result a SAFEARRAY of COM interface pointers, each wrapped as
        /// IDatabaseInstanceListInterop. versionType is a long here, not GDBVersionType, so an enum
        /// value must be cast explicitly, as for GetDatabaseDefaultVersionName.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_DISPATCH)]
        IDatabaseInstanceListInterop[] GetGeoDatabaseConnectionProperties(string connectionPath, long versionType);
        /// <summary>
        /// Same return shape as the path-based form; the connection is described instead by raw
        /// connection details plus versionName and instanceName.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_DISPATCH)]
        IDatabaseInstanceListInterop[] GetGeoDatabaseConnectionPropertiesWithConnectionInfo(string databasePlatform, string databaseName, string serverName, string userName, IntPtr userPassword, int osAuthentication, long versionType, string versionName, string instanceName);
        /// <summary>
        /// isRefresh = false is a C# default filled in at each call site, so the native method
        /// always receives an explicit value; the same holds for GetCanConnectAsGeodatabase.
        /// </summary>
        bool TestDatabaseConnection(string connectionFileName, bool isRefresh = false);
        bool GetCanConnectAsGeodatabase(string connectionFileName, bool isRefresh = false);
        void RenameConnection(string connectionFileName, string typeID, string newName);
        string[] GetConfigKeywordList(string connectionFileName);
        /// <summary>
        /// sourceName and sourceType are separate arrays, and nothing in the signature ties their
        /// lengths together; Paste's sourcePaths and typeIDs have the same shape.
        /// </summary>
        string[] GetNameMappingMultiple(string[] sourceName, string[] sourceType, string sourcePath, string destinationPath, string targetDataName);
        string GetDatabaseTime(string connectionPath);
        string GetDatabaseDefaultVersionName(string connectionPath, long versionType);
        void Paste(string[] sourcePaths, string[] typeIDs, string destPath, string typeID, bool isMove);
        void RemoveBranchLock(string connectionFileName, string sessionID, long branchID, string lockType, string lockMode);
        /// <summary>
        /// These three methods are declared again, with the same parameter types, on
        /// IDatabaseConnectionSync. Each interface has its own vtable, so each declaration must
        /// track its own native counterpart.
        /// </summary>
        string[] GetBigQueryProjectIDList(string authType, string refreshToken);
        string[] GetBigQueryDatasetList(string authType, string refreshToken, string projectID);
        int LoadParquetFile(string authType, string refreshToken, string projectID, string datasetName, string tablePathParquet, string tablePath);
        void UpdateDatabaseConnectionCredentials(string connectionFileName, string userName, IntPtr userPassword);
        string[] ParseConnectionString(string connectionString);
        string[] GetNoSQLDatabaseConnectionProperties(string connectionPath);
        /// <summary>
        /// NoSQL counterpart of the WithConnectionInfo queries: provider, host URL, user, password
        /// pointer, API key and an int authType replace platform and server.
        /// </summary>
        string[] GetNoSQLDatabaseConnectionPropertiesWithConnectionInfo(string noSQLDatabaseProvider, string hostURL, string userName, IntPtr userPassword, string apiKey, int authType);
        /// <summary>
        /// Shares AddDatabaseConnection's trailing values but puts saveCredential before
        /// connectionFileName and connectionFlag instead of after them. Arguments therefore cannot
        /// be copied positionally between the two calls.
        /// </summary>
        string AddNoSQLDatabaseConnection(int projectId, string noSQLDatabaseProvider, string hostURL, int authType, string userName, IntPtr userPassword, string apiKey, bool saveCredential, string connectionFileName, int connectionFlag, DatabaseConnectionFileLocation connectionFileLocation, bool createNew, string favoritesCacheFolderPath);
    }

    /// <summary>
    /// Internal interface with its own GUID, so casting to it triggers a separate QueryInterface
    /// from IDatabaseConnectionService.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("1F9C7D46-914B-463B-94E2-8EC4BFABD5E9")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    internal interface IDatabaseConnectionSync
    {
        string[] GetBigQueryProjectIDList(string authType, string refreshToken);
        string[] GetBigQueryDatasetList(string authType, string refreshToken, string projectID);
        int LoadParquetFile(string authType, string refreshToken, string projectID, string datasetName, string tableName, string tablePathParquet);
    }

    /// <summary>
    /// Get and Set pairs for version history: a VARIANT_BOOL admin flag, and descriptions and dates
    /// as separate BSTR arrays, with the dates carried as strings.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("6F186322-7025-42D9-BCD0-4AEB1B337C15")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    public interface IDatabaseGdbVersionHistoryInfoListInterop
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool GetIsUserAdmin();
        void SetIsUserAdmin([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool isUserAdmin);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetGDBDescriptions();
        void SetGDBDescriptions([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] gdbDescriptions);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetGDBDates();
        void SetGDBDates([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] gdbDates);
    }

    /// <summary>
    /// Type of each element returned by the GetGeoDatabaseConnectionProperties methods. It holds an
    /// instance name, an int version type, version and historical version name lists, int
    /// default-flag arrays, and VARIANT_BOOL support flags.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("FDDFC457-7010-4411-A588-5037109F5F09")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    public interface IDatabaseInstanceListInterop
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDatabaseInstance();
        void SetDatabaseInstance([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string dbInstance);
        /// <summary>
        /// Version type is a 32-bit int here, while the service queries take a 64-bit long and
        /// AddDatabaseConnection takes GDBVersionType.
        /// </summary>
        int GetVersionType();
        void SetVersionType(int versionType);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetVersionList();
        void SetVersionList([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] versionList);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)]
        int[] GetIsDefaultVersion();
        void SetIsDefaultVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)] int[] isDefaultVersion);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool GetSupportsBranch();
        void SetSupportsBranch([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool supportsBranch);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool GetSupportsVersion();
        void SetSupportsVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool supportsVersion);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool GetSupportsHistoricalVersion();
        void SetSupportsHistoricalVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool supportsHistoricalVersion);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetHistoricalVersionList();
        void SetHistoricalVersionList([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] historicalVersionList);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)]
        int[] GetIsDefaultHistoricalVersion();
        void SetIsDefaultHistoricalVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)] int[] IsDefaultHistoricalVersion);
    }

    /// <summary>
    /// Explicit values keep each member's number fixed, so the int passed to AddDatabaseConnection
    /// or AddNoSQLDatabaseConnection stays the same if members are reordered.
    /// </summary>
    public enum DatabaseConnectionFileLocation
    {
        Project = 0,
        Favourites = 1,
        SystemTemp = 2,
        TargetLocation = 3,
        // The program's own location, which the caller reads the file back from (data store registration)
        Internal = 4
    }

    /// <summary>
    /// Implicit values run from Version 0 to HistoricalCurrentTime 4. Inserting a member before the
    /// end shifts the ints that AddDatabaseConnection receives.
    /// </summary>
    public enum GDBVersionType
    {
        Version,
        Historical,
        Branch,
        HistoricalSpecificTime,
        HistoricalCurrentTime
    }

    /// <summary>
    /// Numbered from 1 with no zero member, so an unassigned value of this type (0) matches no
    /// named member.
    /// </summary>
    public enum ConfigurationKeywordType
    {
        ConfigurationKeywordGeneral = 1,
        ConfigurationKeywordNetwork = 2,
        ConfigurationKeywordTopology = 3,
        ConfigurationKeywordNetworkDataset = 4,
        ConfigurationKeywordTerrain = 5,
        ConfigurationKeywordMosaic = 6,
        ConfigurationKeywordUtilityNetwork = 7,
        ConfigurationKeywordParcelDataset = 8
    }

    /// <summary>
    /// Numerically, CONNECTION_FILE_PROJECT_ITEM (3) equals CONNECTION_FILE | PROJECT_ITEM (1 | 2),
    /// although no Flags attribute is applied.
    /// </summary>
    public enum DatabaseConnectionCreateOptions
    {
        CONNECTION_FILE = 1,
        PROJECT_ITEM = 2,
        CONNECTION_FILE_PROJECT_ITEM = 3
    }

    /// <summary>
    /// Values run from 1 to 12, so default(DatabaseConnectionAuthenticationType) names no member.
    /// The service's osAuthentication and authType parameters are plain ints, not this enum.
    /// </summary>
    public enum DatabaseConnectionAuthenticationType
    {
        DBMS = 1,
        OSA = 2,
        AZUREACTIVEDIRECTORY = 3,
        BIGQUERYUSERAUTHENTICATION = 4,
        BIGQUERYSERVICEAUTHENTICATION = 5,
        AZUREACTIVEDIRECTORYPASSWORD = 6,
        AZUREACTIVEDIRECTORYINTEGRATED = 7,
        AWSIAM = 8,
        SNOWFLAKEBROWSERBASEDSSO = 9,
        NOSQLDATABASEBASICAUTHENTICATION = 10,
        SNOWFLAKEKEYPAIRAUTHENTICATION = 11,
        NOSQLDATABASEAPIKEYAUTHENTICATION = 12
    }

    /// <summary>
    /// Implicit values: S_SUCCESS is 0 and S_FAIL is 1, so a zero-initialized value reads as
    /// S_SUCCESS.
    /// </summary>
    public enum CDWErrorList
    {
        S_SUCCESS,
        S_FAIL
    }
}
