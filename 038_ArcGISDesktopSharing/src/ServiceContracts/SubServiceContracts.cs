/*
 * Declares three internal interfaces, hidden from editor completion, that group the sharing
 * engine's calls for analysis, tile cache estimates and data store registration. The register and
 * edit methods don't return or throw to report an outcome: they write a success flag and an error
 * description into ref parameters, so a caller initializes both and reads them afterwards. Most
 * calls carry a repository id first, and the methods ending in 2 name the server by a connection
 * id in place of the active user plus federated server URL.
 */
using System.ComponentModel;

namespace ServiceContracts
{
    // The sharing engine's sub-services that the sharing module reaches by casting its sharing service,
    // with the members that their callers use. No file gives their interface ids: they are plain
    // declarations here, which the engine's service object implements.

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IAnalyzingSubService
    {
        // Analyzes the job's drafts; the records come back through ISharingSync.
        int Analyze(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo, bool forPackaging, bool performanceOnly);
    }

    /// <summary>
    /// Estimates for cached services; the tile cache estimate works from the job's sharing info.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface ICacheEstimateSubService
    {
        bool UpdateStaticEstimates(int repositoryID, string sDDraftFile, string activeMapPath, bool isMapService, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType eServiceType);

        /// <summary>
        /// The estimated cache size and tile count both come back as strings through out
        /// parameters, and the sharing info is passed by ref.
        /// </summary>
        void EstimateTileCache(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo, double quality, string levels, out string cacheSize, out string tileCount);
    }

    /// <summary>
    /// Registers, edits, reads and validates folder, enterprise geodatabase, cloud and NoSQL data
    /// stores.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IDataStoreManagerSubService
    {
        /// <summary>
        /// A shared folder registers one path that the publisher and the server both use; the
        /// replicated form below adds a separate server folder path.
        /// </summary>
        void RegisterSharedFolder(int repositoryID, string activeUser, string federatedServerURL, string folderName, string publisherFolderPath, ref bool success, ref string errorDescription);

        void RegisterSharedFolder2(int repositoryID, string serverConnectionID, string folderName, string publisherFolderPath, ref bool success, ref string errorDescription);

        void RegisterReplicatedFolder(int repositoryID, string activeUser, string federatedServerURL, string folderName, string publisherFolderPath, string serverFolderPath, ref bool success, ref string errorDescription);

        void RegisterReplicatedFolder2(int repositoryID, string serverConnectionID, string folderName, string publisherFolderPath, string serverFolderPath, ref bool success, ref string errorDescription);

        /// <summary>
        /// Edits an existing folder store named by its full name on the server; the flag says
        /// whether the publisher path stays unchanged.
        /// </summary>
        void EditFolderConnection(int repositoryID, string activeUser, string federatedServerURL, string folderName, string publisherFolderPath, string serverFolderPath, bool isSamePublisherFolderPath, string fullNameOnServer, ref bool success, ref string errorDescription);

        /// <summary>
        /// Takes the publisher side as an .sde file path, where the next overloads take a
        /// connection string.
        /// </summary>
        void RegisterSharedEGDB(int repositoryID, string activeUser, string federatedServerURL, string databaseName, string publisherSdeFilePath, ref bool success, ref string errorDescription);

        void RegisterSharedEGDBWithConnectionString(int repositoryID, string activeUser, string federatedServerURL, string databaseName, string publisherConnectionString, ref bool success, ref string errorDescription);

        void RegisterSharedEGDBWithConnectionString2(int repositoryID, string serverConnectionID, string databaseName, string publisherConnectionString, ref bool success, ref string errorDescription);

        void RegisterReplicatedEGDB(int repositoryID, string activeUser, string federatedServerURL, string databaseName, string publisherSdeFilePath, string serverSdeFilePath, ref bool success, ref string errorDescription);

        void RegisterReplicatedEGDBWithConnectionString(int repositoryID, string activeUser, string federatedServerURL, string databaseName, string publisherConnectionString, string serverConnectionString, ref bool success, ref string errorDescription);

        void RegisterReplicatedEGDBWithConnectionString2(int repositoryID, string serverConnectionID, string databaseName, string publisherConnectionString, string serverConnectionString, ref bool success, ref string errorDescription);

        /// <summary>
        /// Unlike the register calls, the edit names the store by its full name on the server and
        /// flags whether the publisher connection is unchanged.
        /// </summary>
        void EditDatabaseConnection(int repositoryID, string activeUser, string federatedServerURL, string databaseName, string publisherConnectionString, string serverConnectionString, bool isSamePublisherConnection, string fullNameOnServer, ref bool success, ref string errorDescription);

        /// <summary>
        /// Takes the store as an .acs file path, where the next overloads take a connection string.
        /// </summary>
        void RegisterSharedCloudStore(int repositoryID, string activeUser, string federatedServerURL, string cloudStoreName, string acsFilePath, ref bool success, ref string errorDescription);

        void RegisterSharedCloudStoreWithConnectionString(int repositoryID, string activeUser, string federatedServerURL, string cloudStoreName, string connectionString, ref bool success, ref string errorDescription);

        void RegisterSharedCloudStoreWithConnectionString2(int repositoryID, string serverConnectionID, string cloudStoreName, string connectionString, ref bool success, ref string errorDescription);

        void EditCloudStoreConnection(int repositoryID, string activeUser, string federatedServerURL, string cloudStoreName, string connectionString, string fullNameOnServer, ref bool success, ref string errorDescription);

        string ReadConnectionString(string sdeFilePath);

        string ReadCloudConnectionString(string acsFilePath);

        /// <summary>
        /// Decides sameness from the two connection strings themselves rather than by ordinary
        /// string equality.
        /// </summary>
        bool IsSameCloudStoreConnection(string connectionStringA, string connectionStringB);

        bool IsSameDocDbConnections(string connectionStringA, string connectionStringB);

        string GetCloudStoreConnectionDisplayString(string cloudConnectionString, bool withCredentialType);

        string GetNoSQLConnectionDisplayString(string connectionString);

        /// <summary>
        /// Takes a NoSQL connection string and returns a string of its properties.
        /// </summary>
        string InitNoSQLProperties(string connectionString);

        /// <summary>
        /// Rewrites the connection string in place from the properties JSON; the flag tells a new
        /// store from an edited one.
        /// </summary>
        void UpdateNoSQLConnectionInfo(bool isNew, string propertiesJson, ref string connectionString);

        // The data stores registered with the server of the connection.
        ArcGIS.Desktop.Sharing.DataStoreItem[] GetDataStores(int repositoryID, string serverConnectionID);

        // Validates the data stores; each result comes back through IDataStoreManagerSync.
        void ValidateDataStores(int repositoryID, string serverConnectionID, string[] dataStoreNames);
    }
}
