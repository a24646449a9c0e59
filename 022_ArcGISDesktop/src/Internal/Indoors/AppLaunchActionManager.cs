/*
 * Models indoor app launch actions and sends their add, edit and remove requests to the Indoors
 * service. AppLaunchActionItem holds one action's label, description, web and mobile URLs,
 * categories and four per-layer lists that are kept aligned by index. An item can be filled from
 * JSON or deep-copied for editing. AppLaunchActionManager is a lazily created singleton: its
 * public add, edit and remove methods wrap the request in an operation for a shared
 * CompositeOperationManager, and its Native methods flatten an item into an
 * AppLaunchActionItemInfo and call the service directly. ParseLaunchActionsJSON builds the item
 * list for a dock pane from the service's JSON.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;
using ServiceContracts;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Indoors;


namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Bindable view model for one launch action; every setter goes through SetProperty, so bound
  /// views are notified on each change.
  /// </summary>
  internal class AppLaunchActionItem : PropertyChangedBase, IDisposable
  {
    private string _launchActionDescription = string.Empty;

    public string LaunchActionDescription
    {
      get { return this._launchActionDescription; }
      set {this.SetProperty(ref this._launchActionDescription, value, () => this.LaunchActionDescription);}
    }

    private string _launchActionLabel = string.Empty;

    public string LaunchActionLabel
    {
      get { return this._launchActionLabel; }
      set { this.SetProperty(ref this._launchActionLabel, value, () => this.LaunchActionLabel); }
    }

    private Guid _launchActionId;

    public Guid LaunchActionId
    {
      get { return this._launchActionId; }
      set {this.SetProperty(ref this._launchActionId, value, () => this.LaunchActionId);}
    }

    private bool _isWebUrlEnabled = true;

    public bool IsWebUrlEnabled
    {
      get { return this._isWebUrlEnabled; }
      set { this.SetProperty(ref this._isWebUrlEnabled, value, () => this.IsWebUrlEnabled); }
    }

    private bool _isMobileUrlEnabled = false;

    public bool IsMobileUrlEnabled
    {
      get { return this._isMobileUrlEnabled; }
      set { this.SetProperty(ref this._isMobileUrlEnabled, value, () => this.IsMobileUrlEnabled); }
    }

    private string _webLayerUrl = string.Empty;
    public string WebLayerUrl
    {
      get { return this._webLayerUrl; }
      set { this.SetProperty(ref this._webLayerUrl, value, () => this.WebLayerUrl); }
    }

    private string _mobileLayerUrl = string.Empty;
    public string MobileLayerUrl
    {
      get { return this._mobileLayerUrl; }
      set {this.SetProperty(ref this._mobileLayerUrl, value, () => this.MobileLayerUrl);}
    }

    /// <summary>
    /// Categories are owned per item; DeepCopy gives the copy its own category objects rather than
    /// sharing these.
    /// </summary>
    private List<LaunchActionCategory> _launchActionCategories = new List<LaunchActionCategory>();

    public List<LaunchActionCategory> LaunchActionCategories
    {
      get { return _launchActionCategories; }
      set { SetProperty(ref _launchActionCategories, value, () => LaunchActionCategories); }
    }

    /// <summary>
    /// LayerUris, LayerNames, LayerUrls and MapServiceLayerIds are read as parallel lists: entry i
    /// of each describes the same target layer, which is why the copy and parse code pads missing
    /// lists to the length of LayerUris.
    /// </summary>
    private List<string> _layerUris = new List<string>();

    public List<string> LayerUris
    {
      get { return _layerUris; }
      set { SetProperty(ref _layerUris, value, () => LayerUris); }
    }

    private List<string> _layerNames = new List<string>();

    public List<string> LayerNames
    {
      get { return _layerNames; }
      set { SetProperty(ref _layerNames, value, () => LayerNames); }
    }

    private List<string> _layerUrls = new List<string>();

    public List<string> LayerUrls
    {
      get { return _layerUrls; }
      set { SetProperty(ref _layerUrls, value, () => LayerUrls); }
    }

    private List<int> _mapServiceLayerIds = new List<int>();

    /// <summary>
    /// Placeholder used to pad MapServiceLayerIds when the source supplies URIs but no ids, keeping
    /// that list as long as LayerUris.
    /// </summary>
    public const int MissingMapServiceLayerId = -1;

    public List<int> MapServiceLayerIds
    {
      get { return _mapServiceLayerIds; }
      set { SetProperty(ref _mapServiceLayerIds, value, () => MapServiceLayerIds); }
    }

    private bool _hasInvalidTargets = false;
    public bool HasInvalidTargets
    {
      get { return _hasInvalidTargets; }
      set { SetProperty(ref _hasInvalidTargets, value, () => HasInvalidTargets); }
    }

    #region Commands
    private RelayCommand _removeItemCommand;
    private RelayCommand _editItemCommand;

    public System.Windows.Input.ICommand RemoveItemCommand => _removeItemCommand;

    public System.Windows.Input.ICommand EditItemCommand => _editItemCommand;
    #endregion


    private LaunchActionDockPaneViewModel _parentVM;
    /// <summary>
    /// The parent view model is optional; without it the Edit command does nothing, so items built
    /// by DeepCopy, which passes none, cannot open the edit view themselves.
    /// </summary>
    public AppLaunchActionItem(LaunchActionDockPaneViewModel parentVM = null)
    {
      if (parentVM != null)
      {
        _parentVM = parentVM;
      }

      _removeItemCommand = new RelayCommand(() =>
      {
        RemoveActionItemView();
      },
        true);

      _editItemCommand = new RelayCommand(() =>
      {
        EditActionItemView();
      },
        true);
    }

    #region IDisposable
    public void Dispose()
    {
    }
    #endregion

    #region deep copier
    /// <summary>
    /// Builds an independent copy for editing: scalars are copied, each list is rebuilt so later
    /// edits to the copy leave the original's lists untouched, and null categories are skipped. The
    /// copy has no parent view model.
    /// </summary>
    public static AppLaunchActionItem DeepCopy(ref AppLaunchActionItem original)
    {
      AppLaunchActionItem item = new AppLaunchActionItem()
      {
        LaunchActionId = original.LaunchActionId,
        LaunchActionLabel = original.LaunchActionLabel,
        LaunchActionDescription = original.LaunchActionDescription,
        IsWebUrlEnabled = original.IsWebUrlEnabled,
        WebLayerUrl = original.WebLayerUrl,
        IsMobileUrlEnabled = original.IsMobileUrlEnabled,
        MobileLayerUrl = original.MobileLayerUrl,
        HasInvalidTargets = original.HasInvalidTargets,
      };

      item.LayerUris = new List<string>();
      if (original.LayerUris != null && original.LayerUris.Count > 0)
      {
        foreach (string layerUri in original.LayerUris)
        {
          item.LayerUris.Add(layerUri);
        }
      }

      item.LayerNames = new List<string>();
      if (original.LayerNames != null && original.LayerNames.Count > 0)
      {
        foreach (string layerName in original.LayerNames)
        {
          item.LayerNames.Add(layerName);
        }
      }

      item.LayerUrls = new List<string>();
      if (original.LayerUrls != null && original.LayerUrls.Count > 0)
      {
        foreach (string layerUrl in original.LayerUrls)
        {
          item.LayerUrls.Add(layerUrl);
        }
      }

      // Padding happens only when the original has no URLs at all. For example, 3 URIs and 0 URLs
      // give ["", "", ""], while 3 URIs and 1 URL are copied as they are, unpadded.
      if (item.LayerUris.Count > 0 && item.LayerUrls.Count == 0)
      {
        for (int i = 0; i < item.LayerUris.Count; i++)
        {
          item.LayerUrls.Add(string.Empty);
        }
      }

      item.MapServiceLayerIds = new List<int>();
      if (original.MapServiceLayerIds != null && original.MapServiceLayerIds.Count > 0)
      {
        foreach (int mapServiceLayerId in original.MapServiceLayerIds)
        {
          item.MapServiceLayerIds.Add(mapServiceLayerId);
        }
      }

      // Same rule as the URL padding: 2 URIs and no ids give [-1, -1].
      if (item.LayerUris.Count > 0 && item.MapServiceLayerIds.Count == 0)
      {
        for (int i = 0; i < item.LayerUris.Count; i++)
        {
          item.MapServiceLayerIds.Add(MissingMapServiceLayerId);
        }
      }

      item.LaunchActionCategories = new List<LaunchActionCategory>();
      if (original.LaunchActionCategories != null && original.LaunchActionCategories.Count > 0)
      {
        foreach (LaunchActionCategory orig in original.LaunchActionCategories)
        {
          if (orig != null)
          {
            // A local copy is needed because DeepCopy takes its argument by ref and a foreach
            // variable cannot be passed by ref.
            LaunchActionCategory origCopy = orig;
            item.LaunchActionCategories.Add(LaunchActionCategory.DeepCopy(ref origCopy));
          }
        }
      }

      return item;
    }
    #endregion
    #region Serialization/Deserialization
    /// <summary>
    /// Replaces this item's contents with one JSON launch action object. It returns false when
    /// actionId, label or description is missing, but fields read before the missing key stay set:
    /// with no label, LaunchActionId is already assigned and the rest has been cleared.
    /// </summary>
    public bool DeserializeJSON(string launchActionJson)
    {
      // Reset first, since the list fields are appended to below rather than replaced.
      Clear();

      var o = JObject.Parse(launchActionJson);

      JToken value;
      // ToObject<Guid> parses the token as a Guid, so a non-Guid value throws here instead of
      // returning false.
      if (o.TryGetValue("actionId", out value))
      {
        LaunchActionId = value.ToObject<Guid>();
      }
      else
      {
        return false;
      }

      if (o.TryGetValue("label", out value))
      {
        LaunchActionLabel = value.ToString();
      }
      else
      {
        return false;
      }

      if (o.TryGetValue("description", out value))
      {
        LaunchActionDescription = value.ToString();
      }
      else
      {
        return false;
      }

      // Missing URLs become empty strings, so callers never see null in WebLayerUrl or
      // MobileLayerUrl after a parse.
      if (o.TryGetValue("webUrl", out value))
      {
        WebLayerUrl = value.ToString();
      }
      else
      {
        WebLayerUrl = string.Empty;
      }

      if (o.TryGetValue("mobileUrl", out value))
      {
        MobileLayerUrl = value.ToString();
      }
      else
      {
        MobileLayerUrl = string.Empty;
      }

      // No else branch: Clear has already set both flags to false, so a missing isWebUrlEnabled
      // leaves web disabled, unlike the field's default of true on a new item.
      if (o.TryGetValue("isWebUrlEnabled", out value))
      {
        IsWebUrlEnabled = value.ToObject<bool>();
      }

      if (o.TryGetValue("isMobileUrlEnabled", out value))
      {
        IsMobileUrlEnabled = value.ToObject<bool>();
      }

      // Empty URI strings are kept as "", like empty entries in layerUrls below, so
      // positions still line up.
      if (o.TryGetValue("layerUris", out value))
      {
        // Each array element is turned into text with ToString and appended in order, so each URI
        // keeps its array position.
        foreach (var layerUri in value as JArray)
        {
          var uriString = layerUri.ToString();
          LayerUris.Add(uriString ?? string.Empty);
        }
      }

      if (o.TryGetValue("layerNames", out value))
      {
        foreach (var layerName in value as JArray)
        {
          var nameString = layerName.ToString();
          LayerNames.Add(nameString ?? string.Empty);
        }
      }

      // Empty or null URL entries are stored as "" so indexes still match LayerUris.
      if (o.TryGetValue("layerUrls", out value))
      {
        foreach (var layerName in value as JArray)
        {
          var urlString = layerName.ToString();
          if (!String.IsNullOrEmpty(urlString))
          {
            LayerUrls.Add(urlString);
          }
          else
          {
            LayerUrls.Add(string.Empty);
          }
        }
      }
      else if (LayerUris.Count > 0)
      {
        // When the JSON has URIs but no layerUrls key, the list is padded with "": 2 URIs give
        // ["", ""].
        for (int i = 0; i < LayerUris.Count; i++)
        {
          LayerUrls.Add(string.Empty);
        }
      }

      if (o.TryGetValue("mapServiceLayerIds", out value))
      {
        foreach (var mapServiceLayerId in value as JArray)
        {
          // Conversion of each array element is left to the shared ToInt extension.
          var mapServiceLayerIdInt = GenericExtensionMethods.ToInt(mapServiceLayerId);
          MapServiceLayerIds.Add(mapServiceLayerIdInt);
        }
      }
      else if (LayerUris.Count > 0)
      {
        for (int i = 0; i < LayerUris.Count; i++)
        {
          MapServiceLayerIds.Add(MissingMapServiceLayerId);
        }
      }

      // Each category object is read for its "id" and "name"; the pair becomes a new
      // LaunchActionCategory with IsGroup left false.
      if (o.TryGetValue("categories", out value))
      {
        foreach (var category in value as JArray)
        {
          JObject catObject = category.Value<JObject>();

          JToken catValueID;
          catObject.TryGetValue("id", out catValueID);

          JToken catValueName;
          catObject.TryGetValue("name", out catValueName);

          LaunchActionCategories.Add(new LaunchActionCategory(catValueID.ToObject<Guid>(), catValueName.ToString()));
        }
      }

      // A missing flag is stored as false, matching the value Clear set.
      if (o.TryGetValue("hasInvalidTargets", out value))
      {
        HasInvalidTargets = value.ToObject<bool>();
      }
      else
      {
        HasInvalidTargets = false;
      }

      return true;
    }

    /// <summary>
    /// Empties every field except LaunchActionId, which DeserializeJSON always sets or returns
    /// false before using.
    /// </summary>
    private void Clear()
    {
      LaunchActionLabel = String.Empty;
      LaunchActionDescription = String.Empty;
      LaunchActionCategories.Clear();
      LayerUris.Clear();
      WebLayerUrl = String.Empty;
      MobileLayerUrl = String.Empty;
      IsMobileUrlEnabled = false;
      IsWebUrlEnabled = false;
      LayerNames.Clear();
      LayerUrls.Clear();
      MapServiceLayerIds.Clear();
      HasInvalidTargets = false;
    }
    #endregion

    #region Edit List
    private void RemoveActionItemView()
    {
      // The removal is requested through the singleton manager by this item's id; the returned
      // task is not awaited, so the command returns before the removal completes.
      AppLaunchActionManager.GetAppLaunchActionManager().RemoveAppLaunchActionItemAsync(LaunchActionId.ToString());
    }

    /// <summary>
    /// Opens the edit view only through the parent view model passed to the constructor.
    /// </summary>
    private void EditActionItemView()
    {
      if (_parentVM != null)
      {
        _parentVM.ShowLaunchActionEditItemView();
      }
    }
    #endregion

  }

  /// <summary>
  /// A named category attached to launch actions; a new instance created with no arguments gets a
  /// fresh random Id.
  /// </summary>
  internal class LaunchActionCategory : PropertyChangedBase, IDisposable
  {
    bool isGroup = false;
    internal LaunchActionCategory()
    {
    }

    /// <summary>
    /// The initializer runs before any constructor body, so the three-argument constructor and
    /// DeepCopy both overwrite this generated Guid.
    /// </summary>
    private Guid _id = System.Guid.NewGuid();
    public Guid Id
    {
      get =>
        this._id;

      set => this.SetProperty(ref this._id, value, () => Id);
    }

    private string _name = string.Empty;
    public string Name
    {
      get =>
        this._name;

      set => this.SetProperty(ref this._name, value, () => Name);
    }

    internal LaunchActionCategory(Guid id, string categoryName, bool isGroup = false)
    {
      Id = id;
      Name = categoryName;
      IsGroup = isGroup;
    }

    public bool IsGroup
    {
      get => isGroup;
      set => this.SetProperty(ref isGroup, value, () => IsGroup);
    }

    #region deep copier
    /// <summary>
    /// Copies Id, Name and IsGroup into a new instance, so the copy compares by Id to the same
    /// category but can be renamed separately.
    /// </summary>
    public static LaunchActionCategory DeepCopy(ref LaunchActionCategory original)
    {
      return new LaunchActionCategory()
      {
        Id = original.Id,
        Name = original.Name,
        IsGroup = original.IsGroup
      };
    }
    #endregion

    #region IDisposable
    public void Dispose()
    {
    }
    #endregion


  }

  /// <summary>
  /// Singleton that owns the Indoors service reference and the composite operation manager shared
  /// by all launch action operations.
  /// </summary>
  internal class AppLaunchActionManager : PropertyChangedBase, IDisposable
  {
    private static AppLaunchActionManager _this = null;
    private bool _disposed = false;
    private static ServiceContracts.IIndoorsService _indoorsService = null;

    /// <summary>
    /// Creates and initializes the instance on first call; after Dispose clears _this, the next
    /// call builds a fresh one.
    /// </summary>
    public static AppLaunchActionManager GetAppLaunchActionManager()
    {
      if (_this == null)
      {
        _this = new AppLaunchActionManager();
        _this.Initialize();
      }
      return _this;
    }

    /// <summary>
    /// Both values are stored in static fields, so each newly created instance replaces what the
    /// previous one set.
    /// </summary>
    private void Initialize()
    {
      _indoorsService = ArcGIS.Desktop.Indoors.IndoorsModule.Indoors.Service;
      _operationManager = new CompositeOperationManager(LaunchActionRes.AppLauchAction);
    }

    private static ArcGIS.Desktop.Framework.CompositeOperationManager _operationManager;

    private AppLaunchActionManager()
    {
    }



    #region IDisposable
    public void Dispose()
    {
      Dispose(true);
    }

    ~AppLaunchActionManager()
    {
      Dispose(false);
    }

    /// <summary>
    /// Runs once per instance; it drops the service reference and the singleton slot, and it runs
    /// from the finalizer too.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        _indoorsService = null;
        _this = null;
        _disposed = true;
      }
    }
    #endregion

    #region Async/Undoable Item Operations
    /// <summary>
    /// Builds an operation for the active map's URI at the time of the call and runs it through the
    /// operation manager after a thread check; the Async variant below skips that check.
    /// </summary>
    public void AddAppLaunchActionItem(AppLaunchActionItem actionItem)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      var operation = new AddLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItem);
      DoOperation(operation);
    }

    /// <summary>
    /// Returns the operation manager's task; MapUtilities.ActiveMap is read on the calling thread
    /// when the operation is built.
    /// </summary>
    public Task AddAppLaunchActionItemAsync(AppLaunchActionItem actionItem)
    {
      var operation = new AddLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItem);
      return DoOperationAsync(operation);
    }

    public void RemoveAppLaunchActionItem(string actionItemId)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      var operation = new RemoveLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItemId);
      DoOperation(operation);
    }

    public Task RemoveAppLaunchActionItemAsync(string actionItemId)
    {
      var operation = new RemoveLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItemId);
      return DoOperationAsync(operation);
    }

    public void EditAppLaunchActionItem(AppLaunchActionItem actionItem)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      var operation = new EditLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItem);
      DoOperation(operation);
    }

    public Task EditAppLaunchActionItemAsync(AppLaunchActionItem actionItem)
    {
      var operation = new EditLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItem);
      return DoOperationAsync(operation);
    }

    /// <summary>
    /// Replays a service-side operation by id on the QueuedTask thread; a COMException is replaced
    /// by a plain Exception with a fixed message, so the COM details are not passed on.
    /// </summary>
    internal Task RedoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          (this.IndoorsService as IDesktopServiceOperations).ReDo(id);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
          throw new Exception("ReDo Failed.");
        }
      }, Progressor.None);
    }

    /// <summary>
    /// Mirror of RedoOperation that reverses the service-side operation with the same id.
    /// </summary>
    internal Task UndoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          (this.IndoorsService as IDesktopServiceOperations).UnDo(id);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
          throw new Exception("UnDo Failed.");
        }
      }, Progressor.None);
    }

    /// <summary>
    /// async void: the caller cannot await completion, and the empty catch discards any failure of
    /// the service-side removal.
    /// </summary>
    internal async void RemoveOperation(int id)
    {
      try
      {
        await QueuedTask.Run(() =>
        {
          (this.IndoorsService as IDesktopServiceOperations).Remove(id);
        }, Progressor.None);
      }
      catch { }
    }
    #endregion

    #region Computational Methods
    /// <summary>
    /// Flattens the item into an AppLaunchActionItemInfo and adds it through the service for the
    /// current project and mapPath, returning the service's result. It must run on the thread
    /// ThrowOnWrongThread expects; use the Async wrapper from elsewhere.
    /// </summary>
    internal int AddAppLauncActionNative(string mapPath, AppLaunchActionItem actionItem)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      int result = -1;

      ServiceContracts.AppLaunchActionItemInfo actionItemInfo = new ServiceContracts.AppLaunchActionItemInfo();
      try
      {
        actionItemInfo.launchActionLabel = actionItem.LaunchActionLabel;
        actionItemInfo.launchActionDescription = actionItem.LaunchActionDescription;
        actionItemInfo.launchActionId = actionItem.LaunchActionId.ToString();
        actionItemInfo.isWebUrlEnabled = actionItem.IsWebUrlEnabled;
        actionItemInfo.isMobileUrlEnabled = actionItem.IsMobileUrlEnabled;
        // The service receives "" rather than null for either URL.
        actionItemInfo.webLayerUrl = actionItem.WebLayerUrl == null ? "" : actionItem.WebLayerUrl;
        actionItemInfo.mobileLayerUrl = actionItem.MobileLayerUrl == null ? "" : actionItem.MobileLayerUrl;

        // Lists are copied to arrays in their current order, keeping the per-layer index alignment
        // across URIs, names, URLs and ids.
        var layerUris = new List<string>();
        foreach (var entry in actionItem.LayerUris)
        {
          layerUris.Add(entry);
        }
        actionItemInfo.layerURIs = layerUris.ToArray();

        var layerNames = new List<string>();
        foreach (var entry in actionItem.LayerNames)
        {
          layerNames.Add(entry);
        }
        actionItemInfo.layerNames = layerNames.ToArray();

        var layerUrls = new List<string>();
        foreach (var entry in actionItem.LayerUrls)
        {
          layerUrls.Add(entry);
        }
        actionItemInfo.layerURLs = layerUrls.ToArray();

        var mapServiceLayerIds = new List<int>();
        foreach (var entry in actionItem.MapServiceLayerIds)
        {
          mapServiceLayerIds.Add(entry);
        }
        actionItemInfo.mapServiceLayerIds = mapServiceLayerIds.ToArray();

        // Categories are split into two parallel arrays, so categoryIds[i] and categoryNames[i]
        // describe the same category.
        var categoryIds = new List<string>();
        var categoryNames = new List<string>();
        foreach (var entry in actionItem.LaunchActionCategories)
        {
          categoryIds.Add(entry.Id.ToString());
          categoryNames.Add(entry.Name);
        }
        actionItemInfo.categoryIds = categoryIds.ToArray();
        actionItemInfo.categoryNames = categoryNames.ToArray();

        actionItemInfo.hasInvalidTargets = actionItem.HasInvalidTargets;

        // The info struct is passed by ref, so the service may write back into it.
        result = _indoorsService.AddLaunchActionItem(
            MapUtilities.CurrentProjectId,
            mapPath,
            ref actionItemInfo);
      }
      catch (System.Runtime.InteropServices.COMException ex1)
      {
        // Any failure is traced and replaced by a generic Exception, so callers see only the fixed
        // message.
        System.Diagnostics.Trace.WriteLine(ex1.ToString());
        throw new Exception("Failed to add launch action item");
      }
      catch (Exception ex2)
      {
        System.Diagnostics.Trace.WriteLine(ex2.ToString());
        throw new Exception("Failed to add launch action item");
      }

      return result;
    }

    /// <summary>
    /// Runs the add on the QueuedTask thread, which satisfies the thread check, with the given
    /// progressor.
    /// </summary>
    internal Task<int> AddAppLauncActionNativeAsync(string mapPath, AppLaunchActionItem actionItem, Progressor progressor)
    {
      return QueuedTask.Run(() => { return this.AddAppLauncActionNative(mapPath, actionItem); }, progressor);
    }

    /// <summary>
    /// Removes an item by its id string through the service; failures are traced and rethrown as a
    /// generic Exception.
    /// </summary>
    internal int RemoveAppLauncActionNative(string mapPath, string actionItemId)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      int result = -1;
      try
      {
        result = _indoorsService.RemoveLaunchActionItem(MapUtilities.CurrentProjectId, mapPath, actionItemId);
      }
      catch (System.Runtime.InteropServices.COMException ex1)
      {
        System.Diagnostics.Trace.WriteLine(ex1.ToString());
        throw new Exception("Failed to add launch action item");
      }
      catch (Exception ex2)
      {
        System.Diagnostics.Trace.WriteLine(ex2.ToString());
        throw new Exception("Failed to add launch action item");
      }

      return result;
    }

    internal Task<int> RemoveAppLauncActionNativeAsync(string mapPath, string actionItemId, Progressor progressor)
    {
      return QueuedTask.Run(() => { return this.RemoveAppLauncActionNative(mapPath, actionItemId); }, progressor);
    }


    /// <summary>
    /// Same flattening as AddAppLauncActionNative, but the service updates the existing item whose
    /// launchActionId matches instead of adding one.
    /// </summary>
    internal int EditAppLaunchActionNative(string mapPath, AppLaunchActionItem actionItem)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      int result = -1;

      ServiceContracts.AppLaunchActionItemInfo actionItemInfo = new ServiceContracts.AppLaunchActionItemInfo();
      try
      {
        actionItemInfo.launchActionLabel = actionItem.LaunchActionLabel;
        actionItemInfo.launchActionDescription = actionItem.LaunchActionDescription;
        actionItemInfo.launchActionId = actionItem.LaunchActionId.ToString();
        actionItemInfo.isWebUrlEnabled = actionItem.IsWebUrlEnabled;
        actionItemInfo.isMobileUrlEnabled = actionItem.IsMobileUrlEnabled;
        actionItemInfo.webLayerUrl = actionItem.WebLayerUrl == null ? "" : actionItem.WebLayerUrl;
        actionItemInfo.mobileLayerUrl = actionItem.MobileLayerUrl == null ? "" : actionItem.MobileLayerUrl;

        var layerUris = new List<string>();
        foreach (var entry in actionItem.LayerUris)
        {
          layerUris.Add(entry);
        }
        actionItemInfo.layerURIs = layerUris.ToArray();

        var layerNames = new List<string>();
        foreach (var entry in actionItem.LayerNames)
        {
          layerNames.Add(entry);
        }
        actionItemInfo.layerNames = layerNames.ToArray();

        var layerUrls = new List<string>();
        foreach (var entry in actionItem.LayerUrls)
        {
          layerUrls.Add(entry);
        }
        actionItemInfo.layerURLs = layerUrls.ToArray();

        var mapServiceLayerIds = new List<int>();
        foreach (var entry in actionItem.MapServiceLayerIds)
        {
          mapServiceLayerIds.Add(entry);
        }
        actionItemInfo.mapServiceLayerIds = mapServiceLayerIds.ToArray();

        var categoryIds = new List<string>();
        var categoryNames = new List<string>();
        foreach (var entry in actionItem.LaunchActionCategories)
        {
          categoryIds.Add(entry.Id.ToString());
          categoryNames.Add(entry.Name);
        }
        actionItemInfo.categoryIds = categoryIds.ToArray();
        actionItemInfo.categoryNames = categoryNames.ToArray();
        actionItemInfo.hasInvalidTargets = actionItem.HasInvalidTargets;

        // Result is whatever the service returns; the initial -1 is never returned because every
        // failure throws.
        result = _indoorsService.EditLaunchActionItem(
            MapUtilities.CurrentProjectId,
            mapPath, 
            ref actionItemInfo);

      }
      catch (System.Runtime.InteropServices.COMException ex1)
      {
        System.Diagnostics.Trace.WriteLine(ex1.ToString());
        throw new Exception("Failed to edit launch action item");
      }
      catch (Exception ex2)
      {
        System.Diagnostics.Trace.WriteLine(ex2.ToString());
        throw new Exception("Failed to edit launch action item");
      }

      return result;
    }

    internal Task<int> EditAppLaunchActionNativeAsync(string mapPath, AppLaunchActionItem actionItem, Progressor progressor)
    {
      return QueuedTask.Run(() => { return this.EditAppLaunchActionNative(mapPath, actionItem); }, progressor);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Exposes the static service field; it becomes null after Dispose.
    /// </summary>
    ServiceContracts.IIndoorsService IndoorsService
    {
      get
      {
        return _indoorsService;
      }
    }
    #endregion

    #region Do overrides
    public ArcGIS.Desktop.Framework.CompositeOperationManager AppLaunchActionOperationManager
    {
      get { return _operationManager; }
    }

    /// <summary>
    /// Runs the operation through the shared manager; all add, edit and remove calls pass through
    /// here or DoOperationAsync.
    /// </summary>
    private void DoOperation(ArcGIS.Desktop.Framework.Contracts.Operation operation)
    {
      AppLaunchActionOperationManager.Do(operation);
    }

    private Task DoOperationAsync(ArcGIS.Desktop.Framework.Contracts.Operation operation)
    {
      return AppLaunchActionOperationManager.DoAsync(operation);
    }
    #endregion

    #region Parsing/Deserialization
    /// <summary>
    /// Parses a JSON object whose "launchActions" array holds one object per action and returns the
    /// items that deserialize. For example, three entries where the second lacks a label give two
    /// items.
    /// </summary>
    public static List<AppLaunchActionItem> ParseLaunchActionsJSON(string launchActionsJSON, LaunchActionDockPaneViewModel launchActionDockPaneViewModel)
    {
      List<AppLaunchActionItem> launchActions = new List<AppLaunchActionItem>();

      try
      {
        // A null or empty string yields an empty list without parsing.
        if (!String.IsNullOrEmpty(launchActionsJSON))
        {
          JObject jsonLaunchActions = JObject.Parse(launchActionsJSON);
          // A missing key gives null and an empty result; a non-array value makes the cast throw,
          // which the catch below handles.
          JArray jsonLaunchActionList = (JArray)jsonLaunchActions["launchActions"];

          if (jsonLaunchActionList != null)
          {
            foreach (var jsonLaunchAction in jsonLaunchActionList)
            {
              var appLaunchActionItem = new AppLaunchActionItem(launchActionDockPaneViewModel);

              // Entries without actionId, label or description are dropped, and each kept item is
              // bound to the dock pane view model for its commands.
              if (appLaunchActionItem.DeserializeJSON(jsonLaunchAction.ToString()))
              {
                launchActions.Add(appLaunchActionItem);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // On any exception the error and the raw JSON are logged, and the items parsed before the
        // failure are still returned.
        Logger.ErrorException("Deserialization error:  " + launchActionsJSON, ex);
      }

      return (launchActions);
    }
    #endregion
  }
}
