/*
 * A view model for one federated server or portal entry in a sharing dialog. It holds the server's
 * info and id, its selection and enabled state, and several observable lists of data store view
 * models. The constructor makes sure DataStoresList is never null and registers it for WPF
 * cross-thread collection access under a private lock. Setting DataStoreValidation picks a status
 * icon from the application resources and a status tooltip, then announces the two read-only
 * properties derived from the validation state.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
  class FederatedServerInfo : ViewModelBase
  {
    public ServerInfo ServerInfo { get; set; }
    private ObservableCollection<DataStoreViewModel> _dataStoresList;
    /// <summary>
    /// Only the collection given to the constructor is registered for synchronization; a collection
    /// assigned through this setter is not registered.
    /// </summary>
    public ObservableCollection<DataStoreViewModel> DataStoresList
    {
      get { return this._dataStoresList; }
      set
      {
        SetProperty(ref this._dataStoresList, value, () => DataStoresList);
      }
    }
    private ObservableCollection<DataStoreViewModel> _myDataStoresList;
    public ObservableCollection<DataStoreViewModel> MyDataStoresList
    {
      get { return this._myDataStoresList; }
      set
      {
        SetProperty(ref this._myDataStoresList, value, () => MyDataStoresList);
      }
    }
    private ObservableCollection<DataStoreViewModel> _sharedDataStoresList;
    public ObservableCollection<DataStoreViewModel> SharedDataStoresList
    {
      get { return this._sharedDataStoresList; }
      set
      {
        SetProperty(ref this._sharedDataStoresList, value, () => SharedDataStoresList);
      }
    }

    private ObservableCollection<DataStoreViewModel> _allDataStoresList;
    public ObservableCollection<DataStoreViewModel> AllDataStoresList
    {
      get { return this._allDataStoresList; }
      set
      {
        SetProperty(ref this._allDataStoresList, value, () => AllDataStoresList);
      }
    }

    private bool _isPortal;
    public bool IsPortal { get { return this._isPortal; } }


    private string _serverId;
    public string ServerId { get { return _serverId; } }
    public bool IsServerDataStoreOnPortal
    {
      get
      {
        return false;
      }
    }

    public bool IsPortalDataStoreItem
    {
      get
      {
        return false;
      }
    }

    public bool IsManaged
    {
      get
      {
        return false;
      }
    }

    private bool _isSelected;
    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        SetProperty(ref this._isSelected, value, () => IsSelected);
      }
    }

    private bool _isEnabled;
    /// <summary>
    /// This lock object is shared with WPF's collection synchronization, so other threads that
    /// change DataStoresList should hold this lock while doing so.
    /// </summary>
    private object _locks = new object();
    public FederatedServerInfo(ServerInfo serverInfo, ObservableCollection<DataStoreViewModel> dataStoresList, string serverId, bool isPortal = false)
    {
      this._serverId = serverId;
      this.ServerInfo = serverInfo;
      this._dataStoresList = dataStoresList;
      this._isPortal = isPortal;
      // A null argument becomes an empty collection, so bindings and the synchronization call
      // below always get a real instance.
      if (this._dataStoresList == null)
      {
        this._dataStoresList = new ObservableCollection<DataStoreViewModel>();
      }
      // This lets the WPF binding system read the collection while background threads change it,
      // provided they lock on _locks.
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(this._dataStoresList, _locks);
    }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        SetProperty(ref this._isEnabled, value, () => IsEnabled);
      }
    }

    private string _disableTooltip;
    public string DisableTooltip
    {
      get { return _disableTooltip; }
      set
      {
        SetProperty(ref this._disableTooltip, value, () => DisableTooltip);
      }
    }

    public override string ToString()
    {
      // This string is what a plain ItemsControl displays, and it requires ServerInfo to be
      // non-null.
      return this.ServerInfo.DisplayURL;
    }

    private esriDataStoreValidation _dataStoreValidation;
    public esriDataStoreValidation DataStoreValidation
    {
      get
      {
        return _dataStoreValidation;
      }
      set
      {
        SetProperty(ref this._dataStoreValidation, value, () => DataStoreValidation);

        // The field is stored first, so the later branches can read the property and still see the
        // new value. For example, Validating matches neither Invalid nor Valid and falls to the
        // else branch, which shows the unknown icon and tooltip.
        if (value == esriDataStoreValidation.esriDataStoreValidationInvalid)
        {
          this.DataStoreItemStatusPath = System.Windows.Application.Current.Resources["GenericExclamation16"] as System.Windows.Media.ImageSource;
          this.DataStoreItemStatusTooltip = Properties.Resources.DataStoreStatusCouldNotConnect;
        }
        else if (DataStoreValidation == esriDataStoreValidation.esriDataStoreValidationValid)
        {
          this.DataStoreItemStatusPath = System.Windows.Application.Current.Resources["GenericCheckMark16"] as System.Windows.Media.ImageSource;
          this.DataStoreItemStatusTooltip = Properties.Resources.DataStoreStatusValid;
        }
        else
        {
          this.DataStoreItemStatusPath = System.Windows.Application.Current.Resources["GenericUnknown16"] as System.Windows.Media.ImageSource;
          this.DataStoreItemStatusTooltip = Properties.Resources.DataStoreStatusUnknown;
        }
        // IsValidating and HasValidationError have no setters and are computed from this state, so
        // their change must be raised here or bound views keep stale values.
        this.NotifyPropertyChanged("IsValidating");
        this.NotifyPropertyChanged("HasValidationError");
      }
    }

    private ImageSource _dataStoreItemStatusPath;
    public ImageSource DataStoreItemStatusPath
    {
      get { return _dataStoreItemStatusPath; }
      set
      {
        SetProperty(ref this._dataStoreItemStatusPath, value, () => DataStoreItemStatusPath);
      }
    }

    private string _dataStoreItemStatusTooltip;
    public string DataStoreItemStatusTooltip
    {
      get { return _dataStoreItemStatusTooltip; }
      set
      {
        SetProperty(ref this._dataStoreItemStatusTooltip, value, () => DataStoreItemStatusTooltip);
      }
    }

    public bool IsValidating
    {
      get
      {
        return DataStoreValidation == esriDataStoreValidation.esriDataStoreValidationValidating;
      }
    }

    public bool HasValidationError
    {
      get
      {
        // Both conditions must hold: the state must be Invalid and the tooltip must be non-empty.
        // If the could-not-connect resource string were empty, an Invalid state would still report
        // no error.
        return DataStoreValidation == esriDataStoreValidation.esriDataStoreValidationInvalid && !string.IsNullOrEmpty(DataStoreItemStatusTooltip);
      }
    }
  }
}
