/*
 * Sets up the state for registering a cloud store with a server, through three constructors. The
 * first targets a standalone server by URL and connection ID. The second targets a federated
 * server by URL, and both of these start with no store to edit. The third opens edit mode by
 * copying the names, connection strings and client file path of an existing data store, so that
 * store must not be null.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Sharing
{
  internal class RegisterCloudStoreViewModel : RegisterDataSpaceItemViewModelbase
  {
    #region Constructors
    internal RegisterCloudStoreViewModel(string targetServerURL, string serverConnectionID, bool isAnalyzerMode = false)
      : base()
    {
      _isCloudStore = true;
      _federatedServerURL = targetServerURL;
      _dataStoreToEdit = null;
      IsAnalyzerMode = isAnalyzerMode;
      _serverConnectionID = serverConnectionID;
      _toStandaloneServer = true;
      IsDataStoreBusy = false;
    }
    internal RegisterCloudStoreViewModel(string federatedServerURL, bool isAnalyzerMode = false)
      : base()
    {
      _isCloudStore = true;
      _federatedServerURL = federatedServerURL;
      _dataStoreToEdit = null;
      IsAnalyzerMode = isAnalyzerMode;
      IsDataStoreBusy = false;
    }
    internal RegisterCloudStoreViewModel(string federatedServerURL, string cloudStoreDisplayString, DataStoreViewModel dataStoreToEdit, bool isEditMode = true)
      : base()
    {
      _isCloudStore = true;
      _federatedServerURL = federatedServerURL;
      _cloudStoreName = dataStoreToEdit.DisplayName;
      _fullNameOnServer = dataStoreToEdit.DataStoreItem.name;
      _cloudStoreDisplayString = cloudStoreDisplayString;
      _cloudStoreConnectionString = dataStoreToEdit.DataStoreItem.connectionString;
      // The starting connection string is kept separately from the editable one, which may change
      // afterwards.
      _editModeOriginalCloudStoreConnectionString = _cloudStoreConnectionString;
      _cloudStoreAcsFilePath = dataStoreToEdit.DataStoreItem.connectionClientString;
      IsEditMode = isEditMode;
      _dataStoreToEdit = dataStoreToEdit;
      IsDataStoreBusy = false;
    }
    #endregion
  }
}
