/*
 * Runs as a lazily created singleton that adds and removes launch actions on the active map
 * through an undoable operation stack. Each public Add or Remove builds an operation holding the
 * active map's URI and hands it to a CompositeOperationManager. That operation then calls back
 * into the Native methods here, which call the Indoors service and get back an integer operation
 * id. The operation keeps that id, and later undo, redo and cleanup pass it back to the service's
 * UnDo, ReDo and Remove. The instance, the service reference and the operation manager are all
 * static, so every caller shares them. ParseLaunchActionsJSON turns the service's JSON list into
 * items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Mapping;
using CancellationTokenSource = System.Threading.CancellationTokenSource;


using Json = Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Indoors
{
  // *****************************************************************
  // ******************* Singleton Class *****************************
  // *****************************************************************
  internal class AppLaunchActionManager : PropertyChangedBase, IDisposable
  {
    /// <summary>
    /// The shared instance; it is set to null on dispose, so the next GetAppLaunchActionManager
    /// call builds and initializes a fresh one.
    /// </summary>
    private static AppLaunchActionManager? _this;
    private static ServiceContracts.IIndoorsService? _indoorsService;
    /// <summary>
    /// Replaced each time a new instance runs Initialize. Dispose does not clear it.
    /// </summary>
    private static CompositeOperationManager? _operationManager = null;
    private bool _disposed = false;

    /// <summary>
    /// Creation is lazy, and Initialize runs right after construction, so the service and operation
    /// manager are set before the instance is returned.
    /// </summary>
    public static AppLaunchActionManager? GetAppLaunchActionManager()
    {
      if (_this == null)
      {
        _this = new AppLaunchActionManager();
        _this.Initialize();
      }
      return _this;
    }

    private void Initialize()
    {
      _indoorsService = IndoorsModule.Indoors.Service;

      _operationManager = new CompositeOperationManager(LaunchActionRes.AppLauchAction);
    }
    private AppLaunchActionManager()
    {
    }

    public void Dispose()
    {
      Dispose(true);
    }

    ~AppLaunchActionManager()
    {
      Dispose(false);
    }

    /// <summary>
    /// The _disposed flag makes repeated calls do nothing. Clearing the statics is what lets a
    /// later lookup rebuild the singleton.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        // Indicate that the instance has been disposed.
        _indoorsService = null;
        _this = null;
        _disposed = true;
      }
    }

    /// <summary>
    /// The synchronous path requires the right thread, because the operation's Do calls
    /// AddAppLauncActionNative, which runs the same check.
    /// </summary>
    public void AddAppLaunchActionItem(AppLaunchActionItem actionItem)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      AddLaunchActionItemOperation operation = new AddLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItem);
      DoOperation(operation);
    }

    /// <summary>
    /// Needs no thread check of its own, because the native call runs inside QueuedTask.Run in
    /// AddAppLauncActionNativeAsync.
    /// </summary>
    public Task AddAppLaunchActionItemAsync(AppLaunchActionItem actionItem)
    {
      AddLaunchActionItemOperation operation = new AddLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItem);
      return DoOperationAsync(operation);
    }

    public void RemoveAppLaunchActionItem(string actionItemId)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      RemoveLaunchActionItemOperation operation = new RemoveLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItemId);
      DoOperation(operation);
    }

    public Task RemoveAppLaunchActionItemAsync(string actionItemId)
    {
      RemoveLaunchActionItemOperation operation = new RemoveLaunchActionItemOperation(MapUtilities.ActiveMap.URI, actionItemId);
      return DoOperationAsync(operation);
    }

    /// <summary>
    /// A COMException from ReDo becomes a plain Exception with no inner exception, so the COM
    /// details are lost. Other exceptions pass through unchanged.
    /// </summary>
    internal Task RedoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          (IndoorsService as IDesktopServiceOperations)!.ReDo(id);
        }
        catch (COMException)
        {
          throw new Exception("ReDo Failed.");
        }
      });
    }

    internal Task UndoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {

          (IndoorsService as IDesktopServiceOperations)!.UnDo(id);
        }
        catch (COMException)
        {
          throw new Exception("UnDo Failed.");
        }

      });
    }

    /// <summary>
    /// Fire-and-forget: callers cannot await it, and every exception from the service's Remove is
    /// discarded.
    /// </summary>
    internal async void RemoveOperation(int id)
    {
      try
      {
        await QueuedTask.Run(() =>
        {
          (IndoorsService as IDesktopServiceOperations)!.Remove(id);
        });
      }
      catch { }
    }

    /// <summary>
    /// Copies the item into the service's info structure and returns the operation id the service
    /// assigns.
    /// </summary>
    internal int AddAppLauncActionNative(string mapPath, AppLaunchActionItem actionItem)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      int iOperationId = -1;
      try
      {

        /// create a new action item instance
        ServiceContracts.AppLaunchActionItemInfo launchActionItemInfo = new ServiceContracts.AppLaunchActionItemInfo();
        launchActionItemInfo.launchActionLabel = actionItem.LaunchActionLabel;
        launchActionItemInfo.launchActionDescription = actionItem.LaunchActionDescription;
        launchActionItemInfo.launchActionId = actionItem.LaunchActionId.ToString();
        launchActionItemInfo.isWebUrlEnabled = actionItem.IsWebUrlEnabled;
        launchActionItemInfo.isMobileUrlEnabled = actionItem.IsMobileUrlEnabled;
        // Null URLs are sent as empty strings.
        launchActionItemInfo.webLayerUrl = (actionItem.WebLayerUrl == null ? "" : actionItem.WebLayerUrl);
        launchActionItemInfo.mobileLayerUrl = (actionItem.MobileLayerUrl == null ? "" : actionItem.MobileLayerUrl);

        // Both lists are copied into arrays. Enumerating a null list throws, and the generic catch
        // below rewraps that exception.
        List<string> tUris = new List<string>();
        foreach (var uri in actionItem.LayerUris)
        {
          tUris.Add(uri);
        }

        launchActionItemInfo.layerURIs = tUris.ToArray();
        List<string> catGUIDStr = new List<string>();
        foreach (LaunchActionCategory category in actionItem.LaunchActionCategories)
        {
          // Categories are sent only as GUID strings; names and group flags do not reach the
          // service.
          catGUIDStr.Add(category.Id.ToString());
        }

        launchActionItemInfo.categoryIds = catGUIDStr.ToArray();

        iOperationId = _indoorsService!.AddLaunchActionItem(MapUtilities.CurrentProjectId!, mapPath, ref launchActionItemInfo);
      }
      catch (COMException comException)
      {
        System.Diagnostics.Trace.WriteLine(comException.ToString());
        // Both catch blocks log the full exception to Trace and then throw a generic message, so
        // callers see only that the add failed.
        throw new Exception("Failed to add launch action item");
      }
      catch (Exception exception)
      {
        System.Diagnostics.Trace.WriteLine(exception.ToString());
        throw new Exception("Failed to add launch action item");
      }

      return iOperationId;
    }

    /// <summary>
    /// Runs the native add on QueuedTask so that AddAppLauncActionNative passes its thread check,
    /// and reports progress to the given progressor.
    /// </summary>
    internal Task<int> AddAppLauncActionNativeAsync(string mapPath, AppLaunchActionItem actionItem, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        return AddAppLauncActionNative(mapPath, actionItem);
      }, progressor);

    }

    internal int RemoveAppLauncActionNative(string mapPath, string actionItemId)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      int iOperationId = -1;
      try
      {
        // The service identifies the item by its id string and returns an operation id that is
        // later used for undo and redo.
        iOperationId = _indoorsService!.RemoveLaunchActionItem(MapUtilities.CurrentProjectId!, mapPath, actionItemId);
      }
      catch (COMException comException)
      {
        Trace.WriteLine(comException.ToString());
        throw new Exception("Failed to add launch action item");
      }
      catch (Exception exception)
      {
        Trace.WriteLine(exception.ToString());
        throw new Exception("Failed to add launch action item");
      }

      return iOperationId;
    }



    internal Task<int> RemoveAppLauncActionNativeAsync(string mapPath, string actionItemId, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        return RemoveAppLauncActionNative(mapPath, actionItemId);
      }, progressor);

    }

    private ServiceContracts.IIndoorsService? IndoorsService
    {
      get { return _indoorsService; }
    }

    /// <summary>
    /// The same operation manager backs the dock pane's undo and redo through its OperationManager
    /// override.
    /// </summary>
    public CompositeOperationManager AppLaunchActionOperationManager
    {
      get
      {
        return _operationManager!;
      }
    }

    private void DoOperation(Operation operation)
    {
      AppLaunchActionOperationManager.Do(operation);
    }

    private Task DoOperationAsync(Operation operation)
    {
      return AppLaunchActionOperationManager.DoAsync(operation);
    }

    /// <summary>
    /// Expects a top-level object with a "launchActions" array. Elements for which DeserializeJSON
    /// returns false are skipped. Any exception ends parsing and is logged, and the items collected
    /// so far are returned. For example, in a three-element array where the second element lacks
    /// "label" and the third has a malformed actionId, the result holds one item.
    /// </summary>
    public static List<AppLaunchActionItem> ParseLaunchActionsJSON(string launchActionsJSON)
    {
      List<AppLaunchActionItem> parsedJSON = new List<AppLaunchActionItem>();
      try
      {
        if (!string.IsNullOrEmpty(launchActionsJSON))
        {
          // The explicit cast throws when "launchActions" is present but not an array, so the
          // result is an empty list.
          JArray? _messagesArray = (Newtonsoft.Json.Linq.JArray?)JObject.Parse(launchActionsJSON)["launchActions"];
          if (_messagesArray != null)
          {
            foreach (var jsonActionItem in _messagesArray)
            {
              AppLaunchActionItem newLaunchAction = new AppLaunchActionItem();
              if (newLaunchAction.DeserializeJSON(jsonActionItem.ToString()))
              {
                parsedJSON.Add(newLaunchAction);
              }
            }
          }
        }
      }
      catch (Exception exception)
      {
        Logger.ErrorException("Deserialization error:  " + launchActionsJSON, exception);
      }
      return parsedJSON;
    }


  }
  #region Operations

  /// <summary>
  /// Base operation for app launch actions.
  /// </summary>
  internal abstract class AppLaunchActionOperation : Operation
  {
    /// <summary>
    /// Set by Dispose so the service Remove for this operation runs at most once.
    /// </summary>
    protected bool _disposed = false;
    protected AppLaunchActionItem? _appLaunchActionItem;

    protected string _mapPath;
    protected Progressor? _progressor;

    private AppLaunchActionOperation()
    {

    }

    public AppLaunchActionOperation(string mapPath, Progressor? progressor)
    {
      _mapPath = mapPath;
      // A null progressor becomes Progressor.None, so the async native calls always receive an
      // instance.
      _progressor = progressor == null ? Progressor.None : progressor;
    }

    /// <summary>
    /// The base dispose runs first, then the service is asked once to drop this operation's record
    /// by id.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      if (!_disposed)
      {
        _disposed = true;
        AppLaunchActionManager? appLaunchActionManager = AppLaunchActionManager.GetAppLaunchActionManager();
        appLaunchActionManager!.RemoveOperation(this._id);
      }
    }

    /// <summary>
    /// An id of -1 means no service operation is recorded, so neither undo nor redo is offered.
    /// </summary>
    public override bool CanUndo
    {
      get
      {
        return this.ID > -1;
      }
    }

    public override bool CanRedo
    {
      get
      {
        return this.ID > -1;
      }
    }

    public override string Category
    {
      get
      {
        return LaunchActionRes.AppLauchAction;
      }
    }

    protected override Task RedoAsync()
    {
      AppLaunchActionManager? appLaunchActionManager = AppLaunchActionManager.GetAppLaunchActionManager();
      return appLaunchActionManager!.RedoOperation(this._id);
    }

    protected override Task UndoAsync()
    {
      AppLaunchActionManager? appLaunchActionManager = AppLaunchActionManager.GetAppLaunchActionManager();
      return appLaunchActionManager!.UndoOperation(this._id);
    }
  }

  internal class AddLaunchActionItemOperation : AppLaunchActionOperation
  {

    /// <summary>
    /// The item is deep-copied, so later edits to the caller's item do not change what this
    /// operation sends to the service.
    /// </summary>
    public AddLaunchActionItemOperation(string mapPath, AppLaunchActionItem actionItem, Progressor? progressor = null)
      : base(mapPath, progressor)
    {
      _appLaunchActionItem = AppLaunchActionItem.DeepCopy(ref actionItem);
    }

    public override string Name
    {
      get
      {
        return LaunchActionRes.AddAppLaunchActionOperation;
      }
    }

    protected override async Task DoAsync()
    {
      // The returned service id becomes this operation's ID, which undo, redo and dispose rely on.
      // The progressor is then released.
      this.ID = await AppLaunchActionManager.GetAppLaunchActionManager()!.AddAppLauncActionNativeAsync(_mapPath, _appLaunchActionItem!, _progressor!);
      _progressor = null;
    }

    protected override bool Do()
    {
      this.ID = AppLaunchActionManager.GetAppLaunchActionManager()!.AddAppLauncActionNative(_mapPath, _appLaunchActionItem!);
      _progressor = null;
      // Success means the service returned an id other than -1. A failure in the native call
      // throws rather than returning false.
      return base.ID != -1;
    }
  }

  internal class RemoveLaunchActionItemOperation : AppLaunchActionOperation
  {
    private string _actionItemId = string.Empty;
    /// <summary>
    /// Stores only the item's id string; the removed item's contents are not kept here.
    /// </summary>
    public RemoveLaunchActionItemOperation(string mapPath, string actionItemId, Progressor? progressor = null)
      : base(mapPath, progressor)
    {
      _actionItemId = actionItemId;
    }

    public override string Name
    {
      get
      {
        return LaunchActionRes.RemoveAppLaunchActionOperation;
      }
    }

    protected override async Task DoAsync()
    {
      this.ID = await AppLaunchActionManager.GetAppLaunchActionManager()!.RemoveAppLauncActionNativeAsync(_mapPath, _actionItemId, _progressor!);
      _progressor = null;
    }

    protected override bool Do()
    {
      this.ID = AppLaunchActionManager.GetAppLaunchActionManager()!.RemoveAppLauncActionNative(_mapPath, _actionItemId);
      _progressor = null;
      return base.ID != -1;
    }
  }
  #endregion
}
