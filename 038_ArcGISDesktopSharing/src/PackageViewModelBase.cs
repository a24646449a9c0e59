using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// A page of the sharing pane (a package, a web layer or map, a service...): the item's name, summary and tags, where
  /// it goes (uploaded to the active portal and/or saved to a local file), the page's busy, success and error state, and
  /// the checks and steps that each kind of page overrides.
  /// </summary>
  internal abstract class PackageViewModelBase : PropertyChangedBase
  {
    /// <summary>Longest item name that the portal takes.</summary>
    internal const int MaxNameLength = 250;

    private esriPackageType _packageType;
    private string _displayName = string.Empty;
    private string _title;
    private string _summary = string.Empty;
    private string _localFile = string.Empty;
    private string _folder = string.Empty;
    protected bool _uploadOnline = true;
    private bool _saveLocal;
    private bool _isBusy;
    private bool _isModified;
    private int _selectedIndex;
    private string _errorMessage;
    private Visibility _showError = Visibility.Collapsed;
    private Visibility _showSuccess = Visibility.Collapsed;

    /// <summary>The sharing pane that shows the page.</summary>
    public SharingPaneViewModel DockPaneVM => FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;

    internal esriPackageType PackageTypeID => _packageType;
    public esriPackageType GetPackageType() => _packageType;

    protected void SetPackageType(esriPackageType packageType) => _packageType = packageType;

    /// <summary>The local file's extension for the page's kind of package (empty for pages that publish).</summary>
    public string PackageExt => _packageType switch
    {
      esriPackageType.esriPackageType_LayerPackage => ".lpkx",
      esriPackageType.esriPackageType_MapPackage or esriPackageType.esriPackageType_BasemapPackage => ".mpkx",
      esriPackageType.esriPackageType_ProjectPackage => ".ppkx",
      esriPackageType.esriPackageType_ProjectTemplate => ".aptx",
      esriPackageType.esriPackageType_MobileMapPackage => ".mmpk",
      esriPackageType.esriPackageType_DeepLearningPackage => ".dlpk",
      _ => string.Empty,
    };

    /// <summary>Whether the active portal takes the page's items (a signed-in portal that publishing is supported on).</summary>
    public bool SupportedPortal => DockPaneVM != null && DockPaneVM.IsSignedIn && DockPaneVM.IsPublishSupportedPortal;

    public string Title { get => _title; set => SetProperty(ref _title, value); }

    /// <summary>The item's name as typed; <see cref="Name"/> is the name that is shared.</summary>
    public string DisplayName
    {
      get => _displayName;
      set
      {
        if (SetProperty(ref _displayName, value ?? string.Empty))
        {
          IsModified = true;
          NotifyPropertyChanged(nameof(Name));
          UpdateShareStatus();
          _ = UpdateOnNameChanged();
        }
      }
    }

    public string Name => DisplayName.Trim();

    /// <summary>The portal folder the item goes to (empty for the root folder).</summary>
    public string Folder { get => _folder; set => SetProperty(ref _folder, value ?? string.Empty); }

    public string Summary { get => _summary; set { if (SetProperty(ref _summary, value)) IsModified = true; } }

    public ObservableCollection<string> NewTags { get; } = new ObservableCollection<string>();

    public List<string> MyCategories { get; } = new List<string>();

    public string LocalFile { get => _localFile; set { if (SetProperty(ref _localFile, value)) UpdateShareStatus(); } }

    public bool UploadOnline { get => _uploadOnline; set { if (SetProperty(ref _uploadOnline, value)) UpdateShareStatus(); } }

    public bool SaveLocal { get => _saveLocal; set { if (SetProperty(ref _saveLocal, value)) UpdateShareStatus(); } }

    public bool IsBusy { get => _isBusy; set { if (SetProperty(ref _isBusy, value)) UpdateShareStatus(); } }

    public bool IsModified { get => _isModified; set => SetProperty(ref _isModified, value); }
    // Asks the name box to select its text (the watermark behavior of the page's name box listens).
    public event EventHandler SelectComboboxTextEvent;
    public void SetModified(bool modified = true) => IsModified = modified;

    // Whether the last share failed, and why.
    public bool FailedToShare { get; set; }
    public string FailedToShareMessage { get; set; }

    // The pane's federated servers that offer the kinds of service the page shares: with a '|' between the types a
    // server offers any one of them, with ';' all of them (as the web map page picks its server); no types: all servers.
    public ObservableCollection<ServerInfo> ValidFederatedServerInfos { get; } = new ObservableCollection<ServerInfo>();

    protected void UpdateValidFederateServerInfo(string serverTypes)
    {
      bool any = serverTypes.Contains('|');
      var types = serverTypes.Split(any ? '|' : ';', StringSplitOptions.RemoveEmptyEntries);
      ValidFederatedServerInfos.Clear();
      foreach (var server in DockPaneVM.FederatedServerInfos)
        if (types.Length == 0 || (any ? types.Any(server.ServerTypes.Contains) : types.All(server.ServerTypes.Contains)))
          ValidFederatedServerInfos.Add(server);
    }

    /// <summary>The page's tab (0 the settings, 1 the analyzer's messages...).</summary>
    public int SelectedIndex { get => _selectedIndex; set { if (SetProperty(ref _selectedIndex, value)) SelectedTabChanged(); } }

    public string ErrorMessage { get => _errorMessage; set => SetProperty(ref _errorMessage, value); }
    public Visibility ShowError { get => _showError; set => SetProperty(ref _showError, value); }
    public Visibility ShowSuccess { get => _showSuccess; set => SetProperty(ref _showSuccess, value); }

    /// <summary>The sharing job the page started last (0 before one starts).</summary>
    public int CurrentJobID { get; set; }

    // The current job as the sharing processes' log records it (read as the module reads the log); a job of unknown
    // status while the log doesn't hold it.
    public SharingJob CurrentSharingJob
    {
      get
      {
        var path = SharingProcessesPaneViewModel.SharingMainLogPath;
        SharingProcessJobs jobs = null;
        if (File.Exists(path))
          using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            jobs = new System.Xml.Serialization.XmlSerializer(typeof(SharingProcessJobs)).Deserialize(stream) as SharingProcessJobs;
        return jobs?.Items?.FirstOrDefault(j => j.JobID == CurrentJobID) ?? new SharingJob { JobID = CurrentJobID };
      }
    }

    /// <summary>The external sharing session that opened the page, if any.</summary>
    public string ExternalSessionID { get; set; }

    /// <summary>True while the pane hands its jobs to the external sharing process.</summary>
    public bool IsExternalSharingProcess { get; set; }

    public bool IsSharingProcessRunning { get; set; }

    /// <summary>Whether the share button is enabled.</summary>
    public bool ValidToShare => !IsBusy && IsValidToShare();

    public string ShareTooltip => ValidToShare ? GetShareTooltip() : GetDisabledTooltip();

    /// <summary>Tells the page's bindings that the share state may have changed.</summary>
    public void UpdateShareStatus()
    {
      NotifyPropertyChanged(nameof(ValidToShare));
      NotifyPropertyChanged(nameof(ShareTooltip));
    }

    /// <summary>Puts the page back to its start: a new item with nothing typed, the first tab, no message.</summary>
    public void Reset()
    {
      _displayName = string.Empty;
      _summary = string.Empty;
      _folder = string.Empty;
      NewTags.Clear();
      MyCategories.Clear();
      ErrorMessage = null;
      ShowError = Visibility.Collapsed;
      ShowSuccess = Visibility.Collapsed;
      SelectedIndex = 0;
      ExternalSessionID = null;
      ResetEx();
      IsModified = false;
      NotifyPropertyChanged(string.Empty);
    }

    /// <summary>The page's own part of <see cref="Reset"/>.</summary>
    public virtual void ResetEx() { }

    // The server connection that the page shares to: the module's current one unless the page connects to a server of its own.
    protected int _serverConnectionID = -1;
    // The view (its viewer ID) that the page shares from; -1 for none.
    protected int _currentViewerID = -1;
    // Whether a layer or table that the page shares comes from the in-memory workspace (it can't be shared).
    public bool HasInMemoryDB { get; set; }
    // The root of the server or portal folder tree that the page offers as the destination.
    protected ServiceFolderItemViewModel _rootFolderItem;
    internal virtual int GetServerConnectionID() => SharingModule.GetServerConnectionID();

    // Where the page's service goes: a service definition (saved, or staged offline to the given place) and a portal or a
    // standalone server.
    public bool SaveServiceDefinition { get; set; }
    public bool OfflineServiceDefinition { get; set; }
    public string ServiceDefinitionSaveLocation { get; set; }
    private bool _publishToStandaloneServer;
    public bool PublishToStandaloneServer { get => _publishToStandaloneServer; set => SetProperty(ref _publishToStandaloneServer, value); }

    protected readonly object _locks = new object();
    protected int ProjectID => Project.Current.GetID();
    public bool Overwrite { get; set; }
    public string OverwriteDisplayName { get; set; }

    // The server folder that the service goes to (-1: none chosen in the list).
    private string _serverFolderDisplayName;
    private int _serverFolderSelectedIndex = -1;
    public string ServerFolderDisplayName { get => _serverFolderDisplayName; set => SetProperty(ref _serverFolderDisplayName, value); }
    public int ServerFolderSelectedIndex { get => _serverFolderSelectedIndex; set => SetProperty(ref _serverFolderSelectedIndex, value); }
    private string _serverFolder = string.Empty;
    public string ServerFolder { get => _serverFolder; set => SetProperty(ref _serverFolder, value ?? string.Empty); }

    // Fills the server's folder list once (the root first, then the server's folders); a failed call leaves the root
    // alone and no folder chosen.
    protected async Task GetServerFolders(ServerInfo serverInfo)
    {
      if (serverInfo == null)
        return;
      if (serverInfo.Folders != null && serverInfo.Folders.Count > 0)
      {
        if (ServerFolderSelectedIndex == -1 && string.IsNullOrWhiteSpace(ServerFolder))
          ServerFolderSelectedIndex = 0;
        return;
      }
      serverInfo.Folders = new ObservableCollection<FolderItem>();
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(serverInfo.Folders, serverInfo.Lock);
      serverInfo.Folders.Add(new FolderItem(Properties.Resources.ServerFolderRoot, true, false, true));
      string[] folders = null;
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try { folders = SharingModule.SharingService.GetServerFolders(ProjectID, serverInfo.Index.ToString()); }
        catch { ServerFolderSelectedIndex = -1; }
      });
      foreach (var folder in folders ?? Array.Empty<string>())
        if (!string.IsNullOrWhiteSpace(folder))
          serverInfo.Folders.Add(new FolderItem(folder, false, false, false));
      serverInfo.IsFolderLoaded = true;
      NotifyPropertyChanged("Folders");
      if (ServerFolderSelectedIndex == -1 && string.IsNullOrWhiteSpace(ServerFolder))
        ServerFolderSelectedIndex = 0;
    }

    // The portal folder that the item goes to, as its list shows it, and the user's folders that the list offers.
    protected readonly List<string> _portalFolders = new List<string>();
    public List<string> PortalFolders
    {
      get => _portalFolders;
      set { if (value == _portalFolders) return; _portalFolders.Clear(); if (value != null) _portalFolders.AddRange(value); }
    }
    private string _portalFolderDisplayName;
    private int _portalFolderSelectedIndex = -1;
    private bool _portalFolderIsDropDownOpen;
    public string PortalFolderDisplayName { get => _portalFolderDisplayName; set => SetProperty(ref _portalFolderDisplayName, value); }
    public int PortalFolderSelectedIndex { get => _portalFolderSelectedIndex; set => SetProperty(ref _portalFolderSelectedIndex, value); }
    public bool PortalFolderIsDropDownOpen { get => _portalFolderIsDropDownOpen; set => SetProperty(ref _portalFolderIsDropDownOpen, value); }

    // The portal's root folder is the signed-in user's own content.
    protected string GetPortalRootFolderName() =>
      string.IsNullOrEmpty(DockPaneVM?.SignedUserName) ? Views.SharingPaneViewRes.GS_RootFolder : DockPaneVM.SignedUserName;

    // Why the page can't share now, shown at the top of the pane.
    private string _sharingPaneErrorMessage;
    private Visibility _showSharingPaneErrorMessage = Visibility.Collapsed;
    public string SharingPaneErrorMessage { get => _sharingPaneErrorMessage; set => SetProperty(ref _sharingPaneErrorMessage, value); }
    public Visibility ShowSharingPaneErrorMessage { get => _showSharingPaneErrorMessage; set => SetProperty(ref _showSharingPaneErrorMessage, value); }

    protected void SetSharingPaneErrorMessage(string message)
    {
      SharingPaneErrorMessage = message;
      ShowSharingPaneErrorMessage = Visibility.Visible;
    }

    /// <summary>False (with the error shown) when the name is longer than the portal takes.</summary>
    public bool ValidateNameLength()
    {
      if (Name.Length <= MaxNameLength)
        return true;
      ErrorMessage = string.Format(Properties.Resources.NameTooLongErrorMsg, MaxNameLength);
      ShowError = Visibility.Visible;
      return false;
    }

    /// <summary>Shows the tags of a comma separated list (an item's or a service's).</summary>
    public void SetTags(string tags)
    {
      NewTags.Clear();
      foreach (var tag in (tags ?? string.Empty).Split(','))
        if (!string.IsNullOrWhiteSpace(tag))
          NewTags.Add(tag.Trim());
    }

    /// <summary>The tags as the sharing job takes them (comma separated).</summary>
    public string GetTags() => string.Join(",", NewTags.Select(t => t.Trim()).Where(t => t.Length > 0));

    /// <summary>Gives the job the item's name and title.</summary>
    public void SetTitle(ref SharingInfo info)
    {
      info.webItemName = Name;
      info.webItemTitle = Name;
    }

    /// <summary>Whether the job goes to the external sharing process.</summary>
    public bool RunningExternalProcess() => IsExternalSharingProcess;

    /// <summary>Saves the map's pending edits before a share (their data is shared as saved); false when they can't be saved.</summary>
    public async Task<bool> SuppressUnsavedEdit()
    {
      if (!ArcGIS.Desktop.Core.Project.Current.HasEdits)
        return true;
      return await ArcGIS.Desktop.Core.Project.Current.SaveEditsAsync();
    }

    /// <summary>Runs the page's share job (its own <see cref="Share"/>) and marks the page busy meanwhile.</summary>
    public async Task StartPackage()
    {
      IsBusy = true;
      try { await Share(); }
      finally { IsBusy = false; }
    }

    /// <summary>Whether the page's settings can be shared: a name, and a place to go (a supported portal or a valid local file).</summary>
    public virtual bool IsValidToShare()
    {
      if (string.IsNullOrWhiteSpace(DisplayName))
        return false;
      if (UploadOnline && !SupportedPortal)
        return false;
      if (SaveLocal && (string.IsNullOrWhiteSpace(LocalFile) || !Directory.Exists(Path.GetDirectoryName(LocalFile))))
        return false;
      return UploadOnline || SaveLocal;
    }

    /// <summary>Why the share button is disabled; follows the checks of <see cref="IsValidToShare"/>.</summary>
    public virtual string GetDisabledTooltip()
    {
      if (string.IsNullOrWhiteSpace(DisplayName))
        return Properties.Resources.NoNameTooltip;
      if (UploadOnline && !SupportedPortal)
        return Properties.Resources.ShareUnsupportedPortalTooltip;
      return Properties.Resources.InvalidPathErrorMsg;
    }

    public virtual string GetShareTooltip() => string.Empty;
    public virtual string GetSuccessMessage() => string.Empty;
    public virtual Task Share() => Task.CompletedTask;
    public virtual Task Analyze() => Task.CompletedTask;
    public virtual Task StageSD() => Task.CompletedTask;
    public virtual ICommand AnalyzeCmd => null;
    public virtual ICommand CompareLayerIDCmd => null;
    public virtual bool EnableAnalyzeShare => ValidToShare;
    public virtual bool IsOverwrite() => false;
    public virtual void RecheckValidToShare() => UpdateShareStatus();
    public virtual void SelectedTabChanged() { }
    public virtual void SyncProperties() { }
    public virtual Task UpdateOnNameChanged() => Task.CompletedTask;
    public virtual Task UpdateOnServerFolderNameChanged() => Task.CompletedTask;
    public virtual eSVCServiceType GetServiceType() => eSVCServiceType.Unknown;
    public virtual string GetServiceSubType() => string.Empty;
    public virtual bool HasFeatureService() => false;
    public virtual bool HasHostedTileService() => false;
    public virtual bool HasSceneService() => false;
    public virtual bool HasVectorTileService() => false;
    public virtual bool HasCachedImageService() => false;
    public virtual bool HasCachedMapImageService() => false;
    public virtual bool IsHostedMapImageService() => false;
    public virtual bool IsPublishedToServer() => false;
    public virtual bool HasValidFederatedServer() => true;
    public virtual bool OfflineRequireSummary() => false;
    public virtual bool IsCandidateToSaveConnectedSD => false;
    public virtual bool IsServiceTypeForSaveConnectedSD => false;
    public virtual bool SupportCompareServiceID => false;
    public virtual bool ShowServiceLayerIDs => false;
    public virtual bool ShowFederatedServersList => false;
    public virtual bool ShowFederatedServerFolder => false;
    public virtual string FederatedServerTooltip => string.Empty;
    // The server the page shares to, and the service it overwrites (every page kind keeps them).
    protected ServerInfo _selectedFederatedServer;
    protected ServiceInfo _overwriteItem;
    // Why the overwrite can't go ahead (the page's message and the share button's tooltip).
    public string OverwriteErrorMessage { get; set; }
    public string OverwriteErrorTooltip { get; set; }
    public virtual ServerInfo SelectedFederatedServer { get => _selectedFederatedServer; set => SetProperty(ref _selectedFederatedServer, value); }
    public virtual void ResetEstimateCache() { }
    public virtual void UpdateCacheInfo() { }
    public virtual void UpdateValidAOICacheWarning() { }

    /// <summary>
    /// An overwrite keeps the item shared with the groups it was shared with that the signed-in user is not a member of
    /// (the pane does not list them, so they can't be chosen): they are added to the chosen groups (IDs, comma separated).
    /// </summary>
    protected void CheckNonOwnedSharedGroupIDs(string origSharedGroupIDs, ref string sharedGroups)
    {
      if (string.IsNullOrEmpty(origSharedGroupIDs))
        return;
      var userGroupIDs = new HashSet<string>(DockPaneVM?.GroupItems?.Select(g => g.GroupID) ?? Enumerable.Empty<string>());
      var groupIDs = (sharedGroups ?? string.Empty).Split(',', System.StringSplitOptions.RemoveEmptyEntries).ToList();
      foreach (string groupID in origSharedGroupIDs.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
      {
        if (!userGroupIDs.Contains(groupID) && !groupIDs.Contains(groupID))
          groupIDs.Add(groupID);
      }
      sharedGroups = string.Join(",", groupIDs);
    }

    /// <summary>
    /// Keeps the server object extensions of the overwritten service, as the server lists them: entries separated by
    /// ';', each a name and whether it is enabled ("name|^|true"); a bare name is an enabled one.
    /// </summary>
    protected void ExtractExistingSOEs(string existingSOEs)
    {
      if (_overwriteItem == null)
        return;
      _overwriteItem._existingSOEs.Clear();
      foreach (string entry in (existingSOEs ?? string.Empty).Split(';', System.StringSplitOptions.RemoveEmptyEntries))
      {
        string[] nameValue = entry.Split(new[] { "|^|" }, System.StringSplitOptions.None);
        string name = nameValue[0].Trim();
        if (name.Length == 0)
          continue;
        _overwriteItem._existingSOEs[name] = nameValue.Length < 2 || !bool.TryParse(nameValue[1], out bool enabled) || enabled;
      }
    }
  }
}
