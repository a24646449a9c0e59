using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>The server mode that a publishing operation is added to (a service on a standalone GP server).</summary>
  internal enum eSharingMode
  {
    eSharingPortal = 0,
    eSharingGPServer = 1
  }

  /// <summary>
  /// The web tool page of the sharing pane: the tools (history results or toolbox tools) shared as one web tool, each a
  /// task with its parameters, the web tool's settings (execution mode, records, messages, capabilities, instances) and
  /// the service tree that shows where it goes. The GP service page builds on it for a standalone server.
  /// </summary>
  internal class GPSharingWebToolViewModel : PackageViewModelBase
  {
    protected bool _isGPService;
    protected string _manifestPath = string.Empty;
    protected FacadeManifest _manifest;
    protected ObservableCollection<PanelHeader> _panelHeader = new ObservableCollection<PanelHeader>();
    protected readonly List<HistoryItem> _allHistoryItems = new List<HistoryItem>();
    protected readonly List<HistoryItem> _addedHistory = new List<HistoryItem>();
    protected readonly ObservableCollection<GPTaskViewModel> _addedTaskVMs = new ObservableCollection<GPTaskViewModel>();
    protected Map _activeMap;
    protected Item _initialSharedItem;
    protected Item _initialHistItem;
    protected string _initialTbxPath = string.Empty;
    protected bool _selectedFederatedServerIsAccessible;
    protected ServiceFolderItemViewModel _webtoolOrServiceItem;
    // The toolbox tools added as tasks, by path, so that a tool is added once.
    private readonly HashSet<string> _addedToolPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    // The message levels that a web tool reports (the manifest's showMessages values) and the one a new tool starts with.
    protected readonly Dictionary<string, string> _messageLevels = new Dictionary<string, string>
    {
      { "None", "None" }, { "Error", "Error" }, { "Warning", "Warning" }, { "Info", "Info" }
    };
    protected readonly string _defaultMessageLevel = "Warning";

    public GPSharingWebToolViewModel()
    {
      SetPackageType(esriPackageType.esriPackageType_GPService);
    }

    #region What the pane and the helpers read

    /// <summary>The history result or toolbox tool the share started from.</summary>
    public Item InitialSharedItem
    {
      get => _initialSharedItem;
      set => _initialSharedItem = value;
    }

    public string OverwrittenServerServiceURL { get; set; }
    public string OverwriteItemItemID { get; set; }
    public string OverwrittenPortalURL { get; set; }
    public bool PKIStandaloneServer { get; set; }

    public ObservableCollection<GPTaskViewModel> AddedTaskVMs => _addedTaskVMs;

    private GPTaskViewModel _currentToolItem;
    public GPTaskViewModel CurrentToolItem
    {
      get => _currentToolItem;
      set => SetProperty(ref _currentToolItem, value);
    }

    public ObservableCollection<PanelHeader> PanelHeader => _panelHeader;
    public ObservableCollection<TreeViewItemViewModel> ServiceItems { get; } = new ObservableCollection<TreeViewItemViewModel>();
    public ObservableCollection<string> Attachments { get; } = new ObservableCollection<string>();
    public IEnumerable<string> MessageLevels => _messageLevels.Keys;

    public virtual string DataOptionInfoTip =>
      OfflineServiceDefinition ? SharingPaneViewRes.DataInfo_OfflineSDWebTool : SharingPaneViewRes.DataInfo_WebTool;

    #endregion

    #region The web tool's settings

    private bool _asynchronousExecutionMode = true;
    public bool AsynchronousExecutionMode { get => _asynchronousExecutionMode; set { if (SetProperty(ref _asynchronousExecutionMode, value)) IsModified = true; } }

    private bool _outputMapImageLayer;
    public bool OutputMapImageLayer { get => _outputMapImageLayer; set { if (SetProperty(ref _outputMapImageLayer, value)) IsModified = true; } }

    private int _maxRecordsReturned = 1000;
    public int MaxRecordsReturned { get => _maxRecordsReturned; set { if (SetProperty(ref _maxRecordsReturned, value)) IsModified = true; } }

    private string _messageLevel;
    public string MessageLevel { get => _messageLevel; set { if (SetProperty(ref _messageLevel, value)) IsModified = true; } }

    private bool _wps;
    public bool WPS { get => _wps; set { if (SetProperty(ref _wps, value)) IsModified = true; } }

    private bool _upload;
    public bool Upload { get => _upload; set { if (SetProperty(ref _upload, value)) IsModified = true; } }

    private bool _validateCapability;
    public bool ValidateCapability { get => _validateCapability; set { if (SetProperty(ref _validateCapability, value)) IsModified = true; } }

    // Copying the data and referencing registered data exclude each other.
    private bool _avoidCopyingData = true;
    public bool AvoidCopyingData
    {
      get => _avoidCopyingData;
      set { if (SetProperty(ref _avoidCopyingData, value)) { if (value) CopyData = false; IsModified = true; } }
    }

    private bool _copyData;
    public bool CopyData
    {
      get => _copyData;
      set { if (SetProperty(ref _copyData, value)) { if (value) AvoidCopyingData = false; IsModified = true; } }
    }

    private int _minInstances;
    public int MinInstances { get => _minInstances; set { if (SetProperty(ref _minInstances, value)) IsModified = true; } }

    private int _maxInstances;
    public int MaxInstances { get => _maxInstances; set { if (SetProperty(ref _maxInstances, value)) IsModified = true; } }

    private int _maxUsageTime;
    public int MaxUsageTime { get => _maxUsageTime; set { if (SetProperty(ref _maxUsageTime, value)) IsModified = true; } }

    private int _maxWaitTime;
    public int MaxWaitTime { get => _maxWaitTime; set { if (SetProperty(ref _maxWaitTime, value)) IsModified = true; } }

    private int _maxIdleTime;
    public int MaxIdleTime { get => _maxIdleTime; set { if (SetProperty(ref _maxIdleTime, value)) IsModified = true; } }

    // The settings that each task starts from ("All"): a task takes them when it is added, and changing one here
    // hands it on to every task that can take it.
    private bool _allAddOutputFeatureServiceParameter;
    public bool AllAddOutputFeatureServiceParameter
    {
      get => _allAddOutputFeatureServiceParameter;
      set
      {
        if (!SetProperty(ref _allAddOutputFeatureServiceParameter, value))
          return;
        foreach (var task in _addedTaskVMs.Where(t => t.EnableOutputFeatureServiceButton))
          task.AddOutputFeatureServiceParameter = value;
        IsModified = true;
      }
    }

    private bool _allAddOutputImageService;
    public bool AllAddOutputImageService
    {
      get => _allAddOutputImageService;
      set
      {
        if (!SetProperty(ref _allAddOutputImageService, value))
          return;
        foreach (var task in _addedTaskVMs.Where(t => t.EnableAddOutputImageService))
          task.AddOutputImageService = value;
        IsModified = true;
      }
    }

    private bool _allDoEmptyAllValues;
    public bool AllDoEmptyAllValues
    {
      get => _allDoEmptyAllValues;
      set
      {
        if (!SetProperty(ref _allDoEmptyAllValues, value))
          return;
        foreach (var task in _addedTaskVMs)
          task.DoEmptyAllValues = value;
        IsModified = true;
      }
    }

    /// <summary>An output feature service needs a hosting server to create it in, which an offline definition and a
    /// standalone server do not have.</summary>
    public bool DoesConfigurationSupportOutputFeatureService() =>
      !OfflineServiceDefinition && !_isGPService && (_selectedFederatedServer?.IsHosted ?? false);

    /// <summary>An output image service needs a federated server that offers image services.</summary>
    public bool CanEnableOutputImageService() =>
      !OfflineServiceDefinition && !_isGPService &&
      (_selectedFederatedServer?.ServerTypes?.IndexOf("ImageServer", StringComparison.OrdinalIgnoreCase) >= 0);

    #endregion

    #region Starting the page

    /// <summary>The sharing record of the web tool for the engine; the GP service page points it at its server.</summary>
    protected virtual SharingInfo SetGPServiceProperties(SharingInfo sharingInfo)
    {
      sharingInfo.sharingOperation = eSharingOperation.StageAndUploadWebTool;
      return sharingInfo;
    }

    /// <summary>
    /// Starts the page for the item it was opened with: the tool's task from the engine, the web tool's configuration
    /// from the sharing session (updated from the existing item for an overwrite), the settings a new web tool starts
    /// with and the service tree. False where any step fails.
    /// </summary>
    public virtual async Task<bool> InitAsync(string targetServer = "", string targetServerUrl = "",
      bool overwrite = false, ItemInfoValue? overwriteIiv = null, bool saveSD = false,
      bool offlineSD = false, string serviceDefinitionSaveLocation = "")
    {
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null || _initialSharedItem == null)
        return false;

      Reset();
      SaveServiceDefinition = saveSD;
      OfflineServiceDefinition = offlineSD;
      ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;
      _manifestPath = string.Empty;
      _manifest = null;
      _allHistoryItems.Clear();
      _addedHistory.Clear();
      _addedTaskVMs.Clear();
      _addedToolPaths.Clear();
      SetPackageType(esriPackageType.esriPackageType_GPService);

      foreach (Item aHistoryItem in GPSharingHelper.GetValidHistoryItems())
        _allHistoryItems.Add(new HistoryItem(aHistoryItem));

      if (SharingModule.MappingInternal.ActiveMapView != null)
        _activeMap = SharingModule.MappingInternal.ActiveMapView.Map;

      IHistoryItem initialHistory = _initialSharedItem as IHistoryItem;
      DisplayName = initialHistory != null ? initialHistory.Name : _initialSharedItem.Title;

      List<GeoprocessingProjectItem> validToolItems = new List<GeoprocessingProjectItem>();
      Tuple<int, string> apiRet;
      if (initialHistory != null)
        apiRet = await SharingModule.InitTaskToolboxAsync(Project.Current.GetID(), initialHistory.Data?.ToString());
      else if (_initialSharedItem is GeoprocessingProjectItem gp)
      {
        await FindValidNonContainerItems(gp, validToolItems, false);
        if (validToolItems.Count == 0)
          return false;
        apiRet = await SharingModule.InitTaskToolboxNonHistoryAsync(validToolItems[0].GPItemInfo.GetPath());
      }
      else
        return false;
      if (apiRet.Item1 != 0 || string.IsNullOrEmpty(apiRet.Item2))
        return false;

      XDocument doc = XDocument.Parse(apiRet.Item2);
      _initialTbxPath = doc.Root.Attribute("path")?.Value ?? string.Empty;
      if (initialHistory != null)
      {
        HistoryItem aHistoryItem = new HistoryItem(_initialSharedItem);
        _addedTaskVMs.Add(new GPTaskViewModel(aHistoryItem, doc, this));
        _addedHistory.Add(aHistoryItem);
      }
      else
      {
        _addedTaskVMs.Add(new GPTaskViewModel(null, doc, this));
        _addedToolPaths.Add(validToolItems[0].GPItemInfo.GetPath());
        if (validToolItems.Count > 1)
          await AddNonHistoryItems(validToolItems.Skip(1));
      }

      CurrentToolItem = _addedTaskVMs.Last();
      CurrentToolItem.IsSelected = true;
      if (string.IsNullOrEmpty(DisplayName))
        DisplayName = CurrentToolItem.DisplayName;

      _uploadOnline = !OfflineServiceDefinition;
      var manret = await sharingSession.GetServiceConfiguration(_manifestPath, eSVCServiceType.GPServer, "",
        GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(),
        _activeMap != null ? _activeMap.URI : "", _initialTbxPath, "", DisplayName, "", true, true, -1, false, false,
        false, OfflineServiceDefinition, SaveServiceDefinition);
      if (manret == null)
        return false;
      _manifest = manret.Item1;
      _manifestPath = manret.Item2;

      Overwrite = overwriteIiv.HasValue;
      if (Overwrite)
      {
        OverwriteItemItemID = overwriteIiv?.guid;
        OverwrittenPortalURL = overwriteIiv?.url;
        OverwriteDisplayName = overwriteIiv?.title;
        Title = string.Format(Properties.Resources.OverwriteServiceTitleFormat, OverwriteDisplayName);
      }
      else if (OfflineServiceDefinition)
        Title = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;

      Attachments.Clear();
      SelectedIndex = 0;
      AsynchronousExecutionMode = true;
      MaxRecordsReturned = 1000;
      OutputMapImageLayer = false;
      WPS = false;
      Upload = false;
      ValidateCapability = false;
      AvoidCopyingData = true;
      CopyData = false;
      MessageLevel = _defaultMessageLevel;
      LoadMetadataFromHistory(0);
      UpdateServiceItems();
      IsModified = false;
      return true;
    }

    #endregion

    #region Tasks

    /// <summary>Whether a single tool can be shared: a valid tool (not a toolbox or toolset) that the engine can run.</summary>
    public static bool IsValidNonContainerItem(Item item)
    {
      if (item == null || item.IsContainer || item.IsInvalid)
        return false;
      var info = (item as GeoprocessingProjectItem)?.GPItemInfo ?? item as IGPItemInfo;
      return info == null || (info.IsValid && info.IsExecutable && !info.IsContainer);
    }

    /// <summary>
    /// Collects the tools that can be shared from the item (a tool, or the tools of a toolbox or toolset, read through
    /// its children). With stopAtFirst, only whether there is one. False where none is found.
    /// </summary>
    public static async Task<bool> FindValidNonContainerItems(Item item, List<GeoprocessingProjectItem> validItems, bool stopAtFirst)
    {
      if (item == null)
        return false;
      if (item is GeoprocessingProjectItem gpItem && gpItem.GPItemInfo == null && item is IItemInternal itemInternal)
        await QueuedTask.Run(() => itemInternal.RefreshChildren(null));
      if (!item.IsContainer && (item as GeoprocessingProjectItem)?.GPItemInfo?.IsContainer != true)
      {
        if (!IsValidNonContainerItem(item))
          return false;
        if (item is GeoprocessingProjectItem tool)
          validItems?.Add(tool);
        return true;
      }

      bool found = false;
      var children = await QueuedTask.Run(() => item.GetItems().ToList());
      foreach (var child in children)
      {
        if (await FindValidNonContainerItems(child, validItems, stopAtFirst))
        {
          found = true;
          if (stopAtFirst)
            break;
        }
      }
      return found;
    }

    /// <summary>The tools among the items; false where one of them holds no tool that can be shared.</summary>
    public static async Task<bool> FindValidNonContainerItems(IEnumerable<Item> items, List<GeoprocessingProjectItem> validItems, bool stopAtFirst)
    {
      foreach (var item in items ?? Enumerable.Empty<Item>())
      {
        if (!await FindValidNonContainerItems(item, validItems, stopAtFirst))
          return false;
      }
      return true;
    }

    /// <summary>Adds a task for each toolbox tool (through the web tool's task toolbox), skipping tools already added.</summary>
    protected async Task AddNonHistoryItems(IEnumerable<GeoprocessingProjectItem> tools)
    {
      foreach (var tool in tools)
      {
        string toolPath = tool.GPItemInfo?.GetPath() ?? tool.Path;
        if (!_addedToolPaths.Add(toolPath))
          continue;
        var ret = await SharingModule.InitTaskNonHistoryAsync(toolPath, _initialTbxPath);
        if (ret.Item1 != 0 || string.IsNullOrEmpty(ret.Item2))
          continue;
        var task = new GPTaskViewModel(null, XDocument.Parse(ret.Item2), this);
        _addedTaskVMs.Add(task);
        UpdateServiceItems(task);
      }
    }

    /// <summary>Adds a task for each history result (through the web tool's task toolbox), skipping results already added.</summary>
    protected async Task AddHistoryItems(IEnumerable<Item> results)
    {
      foreach (var result in results)
      {
        if (result is not IHistoryItem history || _addedHistory.Any(h => h.logXML == history.Data?.ToString()))
          continue;
        var ret = await SharingModule.InitTaskAsync(ProjectID, _initialTbxPath, history.Data?.ToString());
        if (ret.Item1 != 0 || string.IsNullOrEmpty(ret.Item2))
          continue;
        var historyItem = new HistoryItem(result);
        var task = new GPTaskViewModel(historyItem, XDocument.Parse(ret.Item2), this);
        _addedHistory.Add(historyItem);
        _addedTaskVMs.Add(task);
        UpdateServiceItems(task);
      }
    }

    /// <summary>Adds what the user picked with the share: history results as result tasks, toolbox tools as tool tasks.</summary>
    public async void AddResultOrNonHistory(IEnumerable<Item> items)
    {
      var list = items.ToList();
      await AddHistoryItems(list.Where(i => i is IHistoryItem));
      var tools = new List<GeoprocessingProjectItem>();
      await FindValidNonContainerItems(list.Where(i => i is not IHistoryItem), tools, false);
      await AddNonHistoryItems(tools);
      if (_addedTaskVMs.Count > 0)
        CurrentToolItem = _addedTaskVMs.Last();
      IsModified = true;
    }

    /// <summary>Takes the item description of the web tool from the task at the index (its tool's description).</summary>
    protected void LoadMetadataFromHistory(int index)
    {
      if (index < 0 || index >= _addedTaskVMs.Count)
        return;
      var task = _addedTaskVMs[index];
      if (string.IsNullOrEmpty(Summary))
        Summary = task.Description;
    }

    /// <summary>Takes the item description and tags of the overwritten service from its properties.</summary>
    protected void LoadMetadataFromService()
    {
      if (_overwriteItem == null)
        return;
      if (SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "summary", out string summary))
        Summary = summary;
      if (SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "tags", out string tags))
        SetTags(tags);
    }

    /// <summary>
    /// Builds the service tree: the server's root folder, the server folder where one is set, the web tool and its
    /// tasks. A single added or removed task only changes the web tool's node.
    /// </summary>
    protected virtual void UpdateServiceItems(GPTaskViewModel singleItemToAdd = null, GPTaskViewModel singleItemToRemove = null)
    {
      if (singleItemToAdd != null && _webtoolOrServiceItem != null && ServiceItems.Count > 0)
      {
        _webtoolOrServiceItem.Children.Add(singleItemToAdd);
        return;
      }
      if (singleItemToRemove != null && _webtoolOrServiceItem != null && ServiceItems.Count > 0)
      {
        _webtoolOrServiceItem.Children.Remove(singleItemToRemove);
        return;
      }

      var rootFolder = new ServiceFolderItemViewModel(null, null, true, GetPortalRootFolderName());
      ServiceFolderItemViewModel startFolder = rootFolder;
      if (!string.IsNullOrEmpty(ServerFolder))
      {
        startFolder = new ServiceFolderItemViewModel(rootFolder, rootFolder, true, ServerFolder);
        startFolder.Children.Clear();
        rootFolder.Children.Add(startFolder);
      }
      _webtoolOrServiceItem = new ServiceFolderItemViewModel(startFolder, startFolder, true, Name);
      _webtoolOrServiceItem.ItemType = ServiceItemType.ServiceItemTypeGPService;
      _webtoolOrServiceItem.Children.Clear();
      startFolder.Children.Add(_webtoolOrServiceItem);
      foreach (GPTaskViewModel item in _addedTaskVMs)
        _webtoolOrServiceItem.Children.Add(item);
      ServiceItems.Clear();
      ServiceItems.Add(rootFolder);
    }

    #endregion
  }
}
