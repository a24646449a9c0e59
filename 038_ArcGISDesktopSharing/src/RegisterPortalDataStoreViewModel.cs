using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Dialog model for registering a data store item on the portal (a folder, database or cloud store that the portal
  /// lists for its federated servers); the data store pane opens it, and the password checks of an edit apply to it.
  /// </summary>
  internal class RegisterPortalDataStoreViewModel : RegisterDataSpaceItemViewModelbase
  {
    private readonly esriDataStoreType _dataStoreType;
    private readonly ManageDataStoresPaneViewModel _manageDataStoresPaneVM;

    // Asks the name box to select its text (the watermark behavior of the dialog's name box listens).
    public event System.EventHandler SelectComboboxTextEvent;

    internal RegisterPortalDataStoreViewModel(string portalURL, esriDataStoreType dataStoreType, bool isAnalyzerMode, ManageDataStoresPaneViewModel manageDataStoresPaneVM)
    {
      _dataStoreType = dataStoreType;
      _isDatabase = dataStoreType == esriDataStoreType.esriDataStoreTypeDatabase;
      _federatedServerURL = portalURL;
      IsAnalyzerMode = isAnalyzerMode;
      _manageDataStoresPaneVM = manageDataStoresPaneVM;
      IsDataStoreBusy = false;
    }

    /// <summary>
    /// Readies the dialog before it shows (the analyzer's register solution awaits it): the kind of store its pages
    /// and create command take, from the store type it was made for, and the federated servers' details.
    /// </summary>
    internal Task InitAsync()
    {
      IsDatabase = _dataStoreType == esriDataStoreType.esriDataStoreTypeDatabase;
      IsFolder = _dataStoreType == esriDataStoreType.esriDataStoreTypeFolder;
      IsCloudStore = _dataStoreType == esriDataStoreType.esriDataStoreTypeCloud;
      IsNoSQL = _dataStoreType == esriDataStoreType.esriDataStoreTypeNoSQL;
      UpdateFederatedServerInfo();
      return Task.CompletedTask;
    }
  }
}
