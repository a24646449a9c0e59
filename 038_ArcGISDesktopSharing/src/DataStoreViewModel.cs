/*
 * Wraps one data store item for display in the pane that ManageDataStoresPaneViewModel backs,
 * turning its raw fields into display text, icons, tooltips and a sort key. EditItem copies an
 * item's values into the bound properties; the constructor calls it, and it can be called again to
 * refresh the same view model in place. Several getters look up that pane through the dock pane
 * manager each time they run, and read the signed-in user's role, name and selected federated
 * server from it. Selection changes go back to the same pane, and some setters also update
 * dependent properties such as the type and status icons.
 */
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Sharing
{
  class DataStoreViewModel : ViewModelBase
  {
    /// <summary>
    /// Coarse category used as a sort key, mapped one-to-one from esriDataStoreType in EditItem,
    /// with Unknown for any other type.
    /// </summary>
    public enum SortDataStoreType
    {
      SortDataStoreType_Unknown,
      SortDataStoreType_Database,
      SortDataStoreType_Folder,      
      SortDataStoreType_CloudStore,
      SortDataStoreType_NoSQL
    };

    /// <summary>
    /// Backing field shared by EditItem, which writes it directly without a change notification,
    /// and the DataStoreItem property, which notifies.
    /// </summary>
    public DataStoreItem _dataStoreItem;

    private bool _isSelected = false;
    private bool _dataStoreIsFolder = false;
    private bool _isManaged = false;
    private bool _isGroovy = false;
    private bool _isSelectedOnUI = false;
    private bool _dataStoreIsCloud = false;
    private bool _dataStoreIsNoSQL = false;
    private string _displayName;
    private string _hostName;
    private string _dataStoreItemStatusTooltip;
    private esriDataStoreValidation _dataStoreValidation = esriDataStoreValidation.esriDataStoreValidationUnknown;
    private SortDataStoreType _sortDataStoreType = SortDataStoreType.SortDataStoreType_Unknown;

    private ImageSource _dataStoreItemImagePath = null;
    private ImageSource _dataStoreItemStatusPath = null;
    private string _modifiedText;
    private string _tags;

    public DataStoreViewModel(DataStoreItem dataStoreItem)
    {
      EditItem(dataStoreItem);
    }

    /// <summary>
    /// Rebuilds every derived property from the given item, so the view model can be refreshed
    /// without being recreated.
    /// </summary>
    public void EditItem(DataStoreItem dataStoreItem)
    {
      _dataStoreItem = dataStoreItem;

      // Only server data stores that also carry a portal item id get their display name trimmed.
      // Portal items and server-only stores show the name unchanged.
      if (!dataStoreItem.isPortalDataStoreItem && !string.IsNullOrEmpty(dataStoreItem.itemid))
      {
        // LastIndexOf cuts at the final marker, so "Roads_ds_x1" becomes "Roads" and "a_ds_b_ds_c"
        // becomes "a_ds_b". A name without the marker is kept whole.
        var index = dataStoreItem.displayName.LastIndexOf("_ds_");
        if (index == -1)
          DisplayName = dataStoreItem.displayName;
        else
          DisplayName = dataStoreItem.displayName.Substring(0, index);
      }
      else
        DisplayName = dataStoreItem.displayName;

      if (dataStoreItem.dataStoreType == esriDataStoreType.esriDataStoreTypeDatabase)
        _sortDataStoreType = DataStoreViewModel.SortDataStoreType.SortDataStoreType_Database;
      else if (dataStoreItem.dataStoreType == esriDataStoreType.esriDataStoreTypeFolder)
        _sortDataStoreType = DataStoreViewModel.SortDataStoreType.SortDataStoreType_Folder;
      else if (dataStoreItem.dataStoreType == esriDataStoreType.esriDataStoreTypeCloud)
        _sortDataStoreType = DataStoreViewModel.SortDataStoreType.SortDataStoreType_CloudStore;
      else if (dataStoreItem.dataStoreType == esriDataStoreType.esriDataStoreTypeNoSQL)
        _sortDataStoreType = DataStoreViewModel.SortDataStoreType.SortDataStoreType_NoSQL;
      else
        _sortDataStoreType = DataStoreViewModel.SortDataStoreType.SortDataStoreType_Unknown;

      // Cloud and NoSQL are set before DataStoreIsFolder because the folder setter reads both
      // flags to pick the non-folder icon. Reversing the order would choose the icon from the
      // previous item's flags.
      DataStoreIsCloud = dataStoreItem.dataStoreType == esriDataStoreType.esriDataStoreTypeCloud;
      DataStoreIsNoSQL = dataStoreItem.dataStoreType == esriDataStoreType.esriDataStoreTypeNoSQL;
      DataStoreIsFolder = dataStoreItem.dataStoreType == esriDataStoreType.esriDataStoreTypeFolder;

      // Going through the property, not the field, makes the setter choose the status icon and
      // tooltip.
      DataStoreValidation = dataStoreItem.dataStoreValidation;

      IsManaged = dataStoreItem.isManaged;
      HostName = dataStoreItem.hostName;

      // Each refresh clears the on-screen selection highlight.
      IsSelectedOnUI = false;

      // modified is read as milliseconds since the Unix epoch in UTC. For example, 86400000 gives
      // midnight UTC one day after the epoch, which is then shown in local time. A value of zero
      // or less leaves ModifiedText as it was.
      if (_dataStoreItem.modified > 0)
      {
        DateTime utc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime local = utc.AddMilliseconds(_dataStoreItem.modified).ToLocalTime();
        ModifiedText = local.ToString();
      }
      // We want tags as comma separated
      if (!string.IsNullOrEmpty(_dataStoreItem.tags))
      {
        string[] tgs = null;
        try
        {
          // A JSON array such as ["roads","city"] is joined into "roads,city". Any text that fails
          // to parse as a string array falls back to a plain comma split.
          tgs = System.Text.Json.JsonSerializer.Deserialize<string[]>(_dataStoreItem.tags);
        }
        catch
        {
          // The split keeps surrounding spaces, so "a, b" yields "a" and " b", which join back to
          // "a, b".
          tgs = _dataStoreItem.tags.Split(',');
        }

        // This writes the backing field directly and then raises the change notification for Tags.
        // When tags are empty or null, the previous value is also left in place.
        _tags = string.Empty;
        foreach(var tg in tgs)
        {
          // A comma is added only once _tags is non-empty, so leading empty entries add no
          // separator. For example, ["", "x"] gives "x".
          if (!string.IsNullOrEmpty(_tags))
            _tags += ",";
          _tags += tg;
        }
        NotifyPropertyChanged(nameof(Tags));
      }

      // TypeToolTip is computed from the type flags and has no setter, so it must be announced
      // explicitly after they change.
      NotifyPropertyChanged(nameof(TypeToolTip));
    }

    public string DisplayName
    {
      get
      {
        return _displayName;
      }
      set
      {
        SetProperty(ref _displayName, value, () => DisplayName);
      }
    }

    public string HostName
    {
      get
      {
        return _hostName;
      }
      set
      {
        SetProperty(ref _hostName, value, () => HostName);
      }
    }

    public bool DataStoreIsFolder
    {
      get
      {
        return _dataStoreIsFolder;
      }
      set
      {
        // Setting this flag also picks the type icon. True gives the folder icon; false falls
        // through to cloud, then NoSQL, then geodatabase, based on the current cloud and NoSQL
        // flags.
        SetProperty(ref _dataStoreIsFolder, value, () => DataStoreIsFolder);

        if (value)
          DataStoreItemImagePath = (ImageSource)Application.Current.Resources["Folder16"];
        else
        {
          if (DataStoreIsCloud)
            DataStoreItemImagePath = (ImageSource)Application.Current.Resources["ElementCloud16"];
          else if (DataStoreIsNoSQL)
            DataStoreItemImagePath = (ImageSource)Application.Current.Resources["NoSQLDatabaseDataStore16"];
          else
            DataStoreItemImagePath = (ImageSource)Application.Current.Resources["Geodatabase16"];
        }
      }
    }

    /// <summary>
    /// Read-only and assigned only in EditItem, without a change notification.
    /// </summary>
    public SortDataStoreType SortDSType
    {
      get
      {
        return _sortDataStoreType;
      }
    }

    public bool DataStoreIsCloud
    {
      get
      {
        return _dataStoreIsCloud;
      }
      set
      {
        SetProperty(ref _dataStoreIsCloud, value, () => DataStoreIsCloud);
      }
    }

    public bool DataStoreIsNoSQL
    {
      get
      {
        return _dataStoreIsNoSQL;
      }
      set
      {
        SetProperty(ref _dataStoreIsNoSQL, value, () => DataStoreIsNoSQL);       
      }
    }

    public esriDataStoreValidation DataStoreValidation
    {
      get
      {
        return _dataStoreValidation;
      }
      set
      {
        // SetProperty stores the value first, so the branches below see the new state. Invalid
        // maps to the exclamation icon and Valid to the check mark. Every other value, including
        // Validating and Unknown, gets the unknown icon and tooltip.
        SetProperty(ref _dataStoreValidation, value, () => DataStoreValidation);

        if (value == esriDataStoreValidation.esriDataStoreValidationInvalid)
        {
          DataStoreItemStatusPath = (ImageSource)Application.Current.Resources["GenericExclamation16"];
          DataStoreItemStatusTooltip = ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreStatusCouldNotConnect;
        }
        else if (DataStoreValidation == esriDataStoreValidation.esriDataStoreValidationValid)
        {
          DataStoreItemStatusPath = (ImageSource)Application.Current.Resources["GenericCheckMark16"];
          DataStoreItemStatusTooltip = ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreStatusValid;
        }
        else
        {
          DataStoreItemStatusPath = (ImageSource)Application.Current.Resources["GenericUnknown16"];
          DataStoreItemStatusTooltip = ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreStatusUnknown;
        }        

        // IsValidating is derived from this value, so its binding is refreshed here.
        NotifyPropertyChanged(nameof(IsValidating));
      }
    }

    public ImageSource DataStoreItemImagePath
    {
      get
      {
        return _dataStoreItemImagePath;
      }
      set
      {
        SetProperty(ref _dataStoreItemImagePath, value, () => DataStoreItemImagePath);
      }
    }

    public ImageSource DataStoreItemStatusPath
    {
      get
      {
        return _dataStoreItemStatusPath;
      }
      set
      {
        SetProperty(ref _dataStoreItemStatusPath, value, () => DataStoreItemStatusPath);
      }
    }

    public string DataStoreItemStatusTooltip
    {
      get
      {
        return _dataStoreItemStatusTooltip;
      }
      set
      {
        SetProperty(ref _dataStoreItemStatusTooltip, value, () => DataStoreItemStatusTooltip);
      }
    }

    public bool IsManaged
    {
      get
      {
        return _isManaged;
      }
      set
      {
        SetProperty(ref _isManaged, value, () => IsManaged);
      }
    }

    /// <summary>
    /// The checks run in order and the first match decides. Managed stores and server stores that
    /// have a portal item are always hidden. For portal items the answer depends on the pane, and
    /// any other store shows the buttons only when it has no file server host.
    /// </summary>
    public bool ShouldShowEditDeleteButton
    {
      get
      {        
        // Managed Datastores should not be editable at this time
        if (IsManaged)
          return false;

        if (IsServerDataStoreOnPortal)
          return false;

        if (_dataStoreItem.isPortalDataStoreItem)
        {
          // Without the pane or a selected federated server, nothing can be checked against the
          // user, so the buttons stay hidden.
          ManageDataStoresPaneViewModel p = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
          if (p == null || p.SelectedFederatedServer == null)
            return false;

          if (p.IsUserRoleAdmin)
            return true;

          // Owners who are not admins may edit their own items. Equals is an exact, case-sensitive
          // comparison with the signed-in name.
          if (_dataStoreItem.owner.Equals(p.SignedInUserName))
            return true;

          return false;
        }
                
        if (string.IsNullOrWhiteSpace(_dataStoreItem.fileServerHost))
          return true;

        return false;
      }
    }

    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      // When the restricted-role case applies, the assignment is dropped entirely and the pane is
      // not told.
      set
      {
        // Hide this scenario for the TCS/STDB role
        if (IsTileCacheSpatiotemporalManagedDatabasePublisherRole)
          return;

        SetProperty(ref _isSelected, value, () => IsSelected);

        ManageDataStoresPaneViewModel p = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
        if (p == null)
          return;

        // Runs after the field is stored, so the pane sees the new selection state. No pane means
        // the change stays local.
        p.CheckSelectedDataStores(this, value);
      }
    }

    public bool IsSelectedOnUI
    {
      get
      {
        return _isSelectedOnUI;

      }
      set
      {        
        SetProperty(ref _isSelectedOnUI, value, () => IsSelectedOnUI);
      }
    }

    public bool IsGroovy
    {
      get
      {
        return _isGroovy;
      }
      set
      {
        SetProperty(ref _isGroovy, value, () => IsGroovy);
      }
    }

    public bool IsValidating
    {
      get
      {
        // True only while validation is in progress. Any other validation state returns false.
        return DataStoreValidation == esriDataStoreValidation.esriDataStoreValidationValidating;
      }
    }

    #region TCS, STDB Role Methods

    /// <summary>
    /// True only when the pane is found, the item is managed, is not a folder, is not of the
    /// relational managed type, and the signed-in user is not an admin. Selection changes are
    /// ignored while this holds.
    /// </summary>
    public bool IsTileCacheSpatiotemporalManagedDatabasePublisherRole
    {
      get
      {
        ManageDataStoresPaneViewModel p = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
        if (p == null)
          return false;

        return (!this.DataStoreIsFolder && this.IsManaged &&
            this.DataStoreItem.managedDataStoreType != esriManagedDataStoreType.esriManagedDataStoreTypeRelational && !p.IsUserRoleAdmin);
      }
    }

    public string ManagedDataStoreFeature
    {
      get
      {
        // Wraps the managed type's display name in parentheses with a leading space, for example "
        // (Tile Cache)", so it can be appended after another label.
        return " (" + GetManageDataStoreName(this.DataStoreItem.managedDataStoreType) + ")";
      }
    }

    #endregion TCS, STDB Role Methods

    public DataStoreItem DataStoreItem
    {
      get
      {
        return _dataStoreItem;
      }
      set
      {
        SetProperty(ref _dataStoreItem, value, () => DataStoreItem);
      }
    }

    /// <summary>
    /// Folders count as replicated when they have a client folder path. Cloud stores never do. All
    /// other types count as replicated when they have a client connection string.
    /// </summary>
    public bool IsReplicated
    {
      get
      {
        if (this.DataStoreIsFolder)
        {
          return !string.IsNullOrWhiteSpace(this.DataStoreItem.folderClientPath);
        }
        else if (this.DataStoreIsCloud)
        {
          return false;
        }
        else
        {
          return !string.IsNullOrWhiteSpace(this.DataStoreItem.connectionClientString);
        }
      }      
    }

    public string TypeToolTip
    {
      get
      {
        // Builds a one-line type description for portal items. Other items get a second line
        // saying whether their data is replicated or referenced.
        string tp = ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeTooltip;

        if (this.DataStoreIsFolder)
          tp += ArcGIS.Desktop.Sharing.Properties.Resources.ContentTypeFolder;
        else if (this.DataStoreIsCloud)
          tp += ArcGIS.Desktop.Sharing.Properties.Resources.ContentTypeCloudStore;
        else if (this.DataStoreIsNoSQL)
          tp += ArcGIS.Desktop.Sharing.Properties.Resources.ContentTypeNoSQL;
        else
          tp += ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeDatabase;

        if (this.IsPortalDataStoreItem)
          return tp;

        tp += Environment.NewLine + ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreDataTooltip;

        if (this.IsReplicated)
          tp += ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeReplaced;
        else
          tp += ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeReferenced;

        return tp;
      }
    }

    public string TypeText
    {
      get
      {
        if (this.DataStoreIsFolder)
          return ArcGIS.Desktop.Sharing.Properties.Resources.ContentTypeFolder;

        if (this.DataStoreIsCloud)
          return ArcGIS.Desktop.Sharing.Properties.Resources.ContentTypeCloudStore;

        if (this.DataStoreIsNoSQL)
          return ArcGIS.Desktop.Sharing.Properties.Resources.ContentTypeNoSQL;

        return ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeDatabase;
      }
    }

    /// <summary>
    /// Same rule as the IsSelected setter, but it updates the flag without calling the pane's
    /// CheckSelectedDataStores.
    /// </summary>
    internal void SetIsSelected(bool val)
    {
      // Hide this scenario for the TCS/STDB role
      if (IsTileCacheSpatiotemporalManagedDatabasePublisherRole)
        return;

      SetProperty(ref _isSelected, val, () => IsSelected);
    }

    public bool IsPortalDataStoreItem
    {
      get
      {
        return _dataStoreItem.isPortalDataStoreItem;
      }
    }

    /// <summary>
    /// True when the item has no portal item id, meaning it exists only on the server.
    /// </summary>
    public bool IsServerOnlyDataStore
    {
      get
      {
        return string.IsNullOrEmpty(_dataStoreItem.itemid);
      }
    }

    /// <summary>
    /// True when a server data store is also linked to a portal item. This is the case whose
    /// display name is trimmed in EditItem and whose edit and delete buttons are hidden.
    /// </summary>
    public bool IsServerDataStoreOnPortal
    {
      get
      {
        return !_dataStoreItem.isPortalDataStoreItem && !string.IsNullOrEmpty(_dataStoreItem.itemid);
      }
    }

    public string ItemId
    {
      get
      {        
        return _dataStoreItem.itemid;
      }
    }

    public string Owner
    {
      get
      {
        return _dataStoreItem.owner;
      }
    }

    public string Tags
    {
      get
      {
        return _tags;
      }
      set
      {
        SetProperty(ref _tags, value, () => Tags);
      }
    }

    public string ModifiedText
    {
      get
      {
        return _modifiedText;
      }
      set
      {
        SetProperty(ref _modifiedText, value, () => ModifiedText);
      }
    }

    /// <summary>
    /// Maps four known managed types to their own text. Any other managed type falls back to the
    /// generic managed label.
    /// </summary>
    private string GetManageDataStoreName(esriManagedDataStoreType type)
    {
      if (type == esriManagedDataStoreType.esriManagedDataStoreTypeTileCache)
        return ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeTileCache;

      if (type == esriManagedDataStoreType.esriManagedDataStoreTypeSpatiotemporal)
        return ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeSpatiotemporal;

      if (type == esriManagedDataStoreType.esriManagedDataStoreTypeGraphStore)
        return ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeGraphStore;

      if (type == esriManagedDataStoreType.esriManagedDataStoreTypeRelational)
        return ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeRelational;

      return ArcGIS.Desktop.Sharing.Properties.Resources.DataStoreTypeManaged;
    }
  }
}
