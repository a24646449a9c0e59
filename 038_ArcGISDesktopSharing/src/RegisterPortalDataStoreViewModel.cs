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
  }
}
