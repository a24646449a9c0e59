namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Dialog model for registering a database data store; the base registers it (on a standalone
    /// server through the server connection, else on the federated server).
    /// </summary>
    internal class RegisterDatabaseViewModel : RegisterDataSpaceItemViewModelbase
    {
        /// <summary>
        /// Constructor for publishing a package to a standalone server: records the server connection
        /// and marks the target as standalone.
        /// </summary>
        internal RegisterDatabaseViewModel(string targetServerURL, string serverConnectionID, bool isAnalyzerMode = false)
        {
            _isDatabase = true;
            _federatedServerURL = targetServerURL;
            _dataStoreToEdit = null;
            IsAnalyzerMode = isAnalyzerMode;
            _serverConnectionID = serverConnectionID;
            _toStandaloneServer = true;
            IsDataStoreBusy = false;
        }

        /// <summary>
        /// Constructor for a new database data store on a federated server.
        /// </summary>
        internal RegisterDatabaseViewModel(string federatedServerURL, bool isAnalyzerMode = false)
        {
            _isDatabase = true;
            _federatedServerURL = federatedServerURL;
            _dataStoreToEdit = null;
            IsAnalyzerMode = isAnalyzerMode;
            IsDataStoreBusy = false;
        }
    }
}
