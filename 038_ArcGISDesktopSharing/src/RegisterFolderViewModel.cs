using System.Windows;
using ArcGIS.Core.Hosting;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Data;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Dialog model for registering a folder data store; the constructor chosen decides standalone,
    /// federated or edit behaviour.
    /// </summary>
    internal class RegisterFolderViewModel : RegisterDataSpaceItemViewModelbase
    {
        #region Constructor

        #region In standalone mode and you are publishing a package to a standalone server

        /// <summary>
        /// Constructor for defining folder paths while in standalon mode and you are publishing a package to a standalone server
        /// This sets toStandaloneServer = true and default setting of IsDataStoreBusy = false
        /// </summary>
        /// <param name="targetServerURL"></param>
        /// <param name="serverConnectionID"></param>
        /// <param name="isAnalyzerMode"></param>
        internal RegisterFolderViewModel(string targetServerURL, string serverConnectionID, bool isAnalyzerMode = false)
        {
            _isDatabase = false;
            _federatedServerURL = targetServerURL;
            _dataStoreToEdit = null;
            IsAnalyzerMode = isAnalyzerMode;
            _serverConnectionID = serverConnectionID;
            // Only this constructor records a connection ID and marks the target as standalone.
            _toStandaloneServer = true;
            IsDataStoreBusy = false;
        }

        #endregion //In standalone mode and you are publishing a package to a standalone server

        #region In standalone mode and you are publishing a package to a knowledge server (that's federated)

        /// <summary>
        /// Constructor for defining folder paths for a new folder data store
        /// This sets default setting of IsDataStoreBusy == false
        /// </summary>
        /// <param name="federatedServerURL"></param>
        /// <param name="isAnalyzerMode"></param>
        internal RegisterFolderViewModel(string federatedServerURL, bool isAnalyzerMode = false)
        {
            _isDatabase = false;
            _federatedServerURL = federatedServerURL;
            _dataStoreToEdit = null;
            IsAnalyzerMode = isAnalyzerMode;
            IsDataStoreBusy = false;
        }

        #endregion //In standalone mode and you are publishing a package to a knowledge server (that's federated)

        #region Not in standalone mode or you are publishing an item to a knowledge server

        /// <summary>
        /// Constructor for the edit folder paths for an existing folder data store
        /// This sets default setting of IsDataStoreBusy == false
        /// </summary>
        /// <param name="federatedServerURL"></param>
        /// <param name="dataStoreToEdit"></param>
        /// <param name="isEditMode"></param>
        internal RegisterFolderViewModel(string federatedServerURL, DataStoreViewModel dataStoreToEdit, bool isEditMode = true)
        {
            _isDatabase = false;
            _federatedServerURL = federatedServerURL;
            // dataStoreToEdit is dereferenced at once, so it must not be null.
            _folderName = dataStoreToEdit.DisplayName;
            _fullNameOnServer = dataStoreToEdit.DataStoreItem.name;

            _publisherFolderPath = dataStoreToEdit.DataStoreItem.folderPath;
            _serverFolderPath = dataStoreToEdit.DataStoreItem.folderClientPath;
            // A blank or whitespace client path means publisher and server share one folder path.
            _isSamePublisherFolderPath = string.IsNullOrWhiteSpace(dataStoreToEdit.DataStoreItem.folderClientPath);
            if (_isSamePublisherFolderPath)
            {
                //If the FolderClientPath property is null, the FolderPath property is the same for the ArcGIS Server admin and the ArcGIS Data Store.
                _serverFolderPath = _publisherFolderPath;
            }

            _isNFSHostAndPath = false;
            if (!string.IsNullOrEmpty(dataStoreToEdit.DataStoreItem.fileServerHost))
            {
                _nfsHostname = dataStoreToEdit.DataStoreItem.fileServerHost;
                _nfsSharePath = dataStoreToEdit.DataStoreItem.fileServerPath;
                _isNFSHostAndPath = true;
                // A file share host wins over the blank-client-path rule, so the folder is never
                // treated as sharing the publisher path.
                _isSamePublisherFolderPath = false;
                _isNewServerPath = false;
            }
            else
            {
                // Reached only when there is no file share host, so _isNFSHostAndPath is still
                // false here and this reduces to a separate client path being present.
                _isNewServerPath = !_isSamePublisherFolderPath && !_isNFSHostAndPath;
            }

            if (_isNewServerPath)
            {
                // The separate server path seeds the new-path field so the edit dialog opens
                // showing it.
                _newServerFolderPath = _serverFolderPath;
            }

            IsEditMode = isEditMode;
            _dataStoreToEdit = dataStoreToEdit;
            // Originals are captured after the same-path substitution, so for a shared path the
            // original server path equals the publisher path.
            _editModeOriginalServerFolderPath = _serverFolderPath;
            _editModeOriginalPublisherFolderPath = _publisherFolderPath;
            _editModeOriginalIsSamePublisherFolderPath = _isSamePublisherFolderPath;
            _hostName = dataStoreToEdit.HostName;
            if (!IsRemotePath)
            {
                ValidatePublisherFolderPath();
            }
            // Server path is validated in every case, the publisher path only when the path is not
            // remote.
            ValidateServerFolderPath();
            IsDataStoreBusy = false;
        }

        #endregion //Not in standalone mode or you are publishing an item to a knowledge server

        #endregion //Constructor
    }
}
