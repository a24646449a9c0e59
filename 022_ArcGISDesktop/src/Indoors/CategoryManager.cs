/*
 * Keeps one shared manager that sends indoor group and category edits for the active map through a
 * composite operation manager and on to a native indoors service. Each public edit has a
 * synchronous form, which must run on the worker thread, and a Task form. Both wrap the active
 * map's URI and their arguments in an operation object and pass it to the shared manager's Do or
 * DoAsync. The internal *Native methods are the lower layer: they copy arguments into service
 * contract structs or string arrays, call the service with the current project id, and turn any
 * failure into a generic Exception after tracing it, while the *NativeAsync forms queue the same
 * calls on QueuedTask with a progressor. Undo, redo and removal of service operations go to the
 * same service by id, and static helpers parse category JSON and repair a disconnected category
 * through a layer-picking dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  // Implements the main indoor categories operations
  //
  // Includes:
  // Add, remove, move, rename, search and rescale of categories
  internal class CategoryManager : PropertyChangedBase, IDisposable
  {
    #region Variables
    /// <summary>
    /// The single shared instance. GetCategoryManager creates it on demand, and Dispose sets it
    /// back to null so the next GetCategoryManager call builds and initializes a new one.
    /// </summary>
    static CategoryManager _this = null;

    /// <summary>
    /// Static service reference set in Initialize and set to null in Dispose. Every *Native method
    /// and the undo, redo and remove forwarders read it, so after Dispose they have no service
    /// until a new instance is initialized.
    /// </summary>
    static ServiceContracts.IIndoorsService _indoorsService;

    /// <summary>
    /// One operation manager shared by every public edit method. Initialize creates a new one each
    /// time, and closing the project clears its managers.
    /// </summary>
    static CompositeOperationManager _operationManager;

    /// <summary>
    /// Makes Dispose run its cleanup only once per instance, whether it is reached from Dispose()
    /// or from the finalizer.
    /// </summary>
    private bool _disposed = false;
    #endregion

    #region Construction / Destruction
    /// <summary>
    /// Creates the instance on first use and runs Initialize before returning it, so callers get a
    /// manager whose service, operation manager and event subscriptions are already set up.
    /// </summary>
    public static CategoryManager GetCategoryManager()
    {
      if (_this == null)
      {
        _this = new CategoryManager();
        _this.Initialize();
      }
      return _this;
    }

    /// <summary>
    /// Private so that GetCategoryManager is the only way to get an instance.
    /// </summary>
    private CategoryManager() { }

    /// <summary>
    /// Fetches the service before creating the operation manager and subscribing, so the manager is
    /// fully set up before any event handler can run.
    /// </summary>
    private void Initialize()
    {
      _indoorsService = IndoorsModule.Indoors.Service;

      _operationManager = new CompositeOperationManager(CategoryOperationsRes.IndoorsCategories);

      // A project close then clears the operation history held by the shared manager.
      ProjectClosedEvent.Subscribe(OnProjectClosed, false);

      ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged, false);
    }

    /// <summary>
    /// Explicit path: unsubscribes both events and suppresses finalization, which the finalizer
    /// path does not do.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Finalizer path: Dispose(false) only clears the service, the singleton and the flag, and does
    /// not touch the event subscriptions.
    /// </summary>
    ~CategoryManager()
    {
      Dispose(false);
    }

    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        // Runs on both paths, so once either path has run, the shared static service is null for
        // every instance.
        _indoorsService = null;

        if (disposing)
        {
          ProjectClosedEvent.Unsubscribe(OnProjectClosed);

          ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);

          // Suppressing finalization after explicit cleanup stops the finalizer from running
          // Dispose(false) again.
          GC.SuppressFinalize(this);
        }
        // Clearing the singleton lets a later GetCategoryManager call create and initialize a new
        // instance.
        _this = null;
        _disposed = true;
      }
    }
    #endregion

    #region API
    /// <summary>
    /// Synchronous form. It throws on the wrong thread before building the operation, so nothing
    /// changes when it is called from the wrong thread. The active map's URI is read at call time
    /// and stored in the operation.
    /// </summary>
    public void AddGroup(IndoorsGroup group)
    {
      Interop.ThrowOnWrongThread();
      var op = new AddGroupOperation(MapUtilities.ActiveMap.URI, group);
      DoOperation(op);
    }

    /// <summary>
    /// Task form. It does no thread check itself and returns the task from DoAsync, so the caller
    /// awaits it to see completion or an exception.
    /// </summary>
    public Task AddGroupAsync(IndoorsGroup group)
    {
      var op = new AddGroupOperation(MapUtilities.ActiveMap.URI, group);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// Ids come in as Guids here, and the native layer turns them into strings. The Move methods
    /// below take strings directly.
    /// </summary>
    public void RemoveGroups(List<Guid> groupIds)
    {
      Interop.ThrowOnWrongThread();
      var op = new RemoveGroupsOperation(MapUtilities.ActiveMap.URI, groupIds);
      DoOperation(op);
    }

    public Task RemoveGroupsAsync(List<Guid> groupIds)
    {
      var op = new RemoveGroupsOperation(MapUtilities.ActiveMap.URI, groupIds);
      return DoOperationAsync(op);
    }

    public void RenameGroup(Guid itemId, string name)
    {
      Interop.ThrowOnWrongThread();
      var op = new RenameGroupOperation(MapUtilities.ActiveMap.URI, itemId, name);
      DoOperation(op);
    }

    public Task RenameGroupAsync(Guid itemId, string name)
    {
      var op = new RenameGroupOperation(MapUtilities.ActiveMap.URI, itemId, name);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// Group ids are strings that go unchanged to the service. newIndex is the target position
    /// passed through as given.
    /// </summary>
    public void MoveGroups(List<string> groupIds, int newIndex)
    {
      Interop.ThrowOnWrongThread();
      var op = new MoveGroupsOperation(MapUtilities.ActiveMap.URI, groupIds, newIndex);
      DoOperation(op);
    }

    public Task MoveGroupsAsync(List<string> groupIds, int newIndex)
    {
      var op = new MoveGroupsOperation(MapUtilities.ActiveMap.URI, groupIds, newIndex);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// The native layer sends the category's default info, not its full info, together with the
    /// layer id, layer name and the newGroup flag.
    /// </summary>
    public void AddDefaultCategories(IndoorsGroup group, int layerID, string layerName,
      bool newGroup, IndoorsCategory category)
    {
      Interop.ThrowOnWrongThread();
      var op = new AddDefaultCategoriesOperation(MapUtilities.ActiveMap.URI,
        group, layerID, layerName, newGroup, category);
      DoOperation(op);
    }

    public Task AddDefaultCategoriesAsync(IndoorsGroup group, int layerID, string layerName, bool newGroup,
      IndoorsCategory category)
    {
      var op = new AddDefaultCategoriesOperation(MapUtilities.ActiveMap.URI,
        group, layerID, layerName, newGroup, category);
      return DoOperationAsync(op);
    }

    public void AddCategory(Guid groupId, IndoorsCategory category)
    {
      Interop.ThrowOnWrongThread();
      var op = new AddCategoryOperation(MapUtilities.ActiveMap.URI,
        groupId, category);
      DoOperation(op);
    }

    public Task AddCategoryAsync(Guid groupId, IndoorsCategory category)
    {
      var op = new AddCategoryOperation(MapUtilities.ActiveMap.URI,
        groupId, category);
      return DoOperationAsync(op);
    }

    public void RemoveCategories(List<Guid> categoryIds)
    {
      Interop.ThrowOnWrongThread();
      var op = new RemoveCategoriesOperation(MapUtilities.ActiveMap.URI, categoryIds);
      DoOperation(op);
    }

    public Task RemoveCategoriesAsync(List<Guid> categoryIds)
    {
      var op = new RemoveCategoriesOperation(MapUtilities.ActiveMap.URI, categoryIds);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// Groups and categories are removed through one operation, so the operation manager sees a
    /// single step rather than two.
    /// </summary>
    public void RemoveGroupsAndCategories(List<Guid> groupIds, List<Guid> categoryIds)
    {
      Interop.ThrowOnWrongThread();
      var op = new RemoveGroupsAndCategoriesOperation(
        MapUtilities.ActiveMap.URI, groupIds, categoryIds);
      DoOperation(op);
    }

    public Task RemoveGroupsAndCategoriesAsync(
      List<Guid> groupIds, List<Guid> categoryIds)
    {
      var op = new RemoveGroupsAndCategoriesOperation(
        MapUtilities.ActiveMap.URI, groupIds, categoryIds);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// Takes the categories' current group ids and one target group id with an index, all as
    /// strings passed through to the service.
    /// </summary>
    public Task MoveCategoriesAsync(List<string> categoryIds,
      List<string> oldGroupIds, string newGroupId, int newIndex)
    {
      var op = new MoveCategoriesOperation(MapUtilities.ActiveMap.URI, categoryIds,
        oldGroupIds, newGroupId, newIndex);
      return DoOperationAsync(op);
    }

    public void MoveCategories(List<string> categoryIds,
      List<string> oldGroupIds, string newGroupId, int newIndex)
    {
      Interop.ThrowOnWrongThread();
      var op = new MoveCategoriesOperation(MapUtilities.ActiveMap.URI, categoryIds,
        oldGroupIds, newGroupId, newIndex);
      DoOperation(op);
    }

    /// <summary>
    /// Builds the same group contract as AddGroup and sends it together with the category ids in
    /// one service call.
    /// </summary>
    public Task GroupCategoriesAsync(IndoorsGroup group, List<string> categoryIds)
    {
      var op = new GroupCategoriesOperation(
        MapUtilities.ActiveMap.URI, group, categoryIds);
      return DoOperationAsync(op);
    }

    public void GroupCategories(IndoorsGroup group, List<string> categoryIds)
    {
      Interop.ThrowOnWrongThread();
      var op = new GroupCategoriesOperation(
        MapUtilities.ActiveMap.URI, group, categoryIds);
      DoOperation(op);
    }

    public void RenameCategory(Guid itemId, string name)
    {
      Interop.ThrowOnWrongThread();
      var op = new RenameCategoryOperation(MapUtilities.ActiveMap.URI, itemId, name);
      DoOperation(op);
    }

    public Task RenameCategoryAsync(Guid itemId, string name)
    {
      var op = new RenameCategoryOperation(MapUtilities.ActiveMap.URI, itemId, name);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// The icon info goes as given to the service by reference, keyed by the item id.
    /// </summary>
    public void UpdateIcons(Guid itemId, ServiceContracts.IconInfo iconInfo)
    {
      Interop.ThrowOnWrongThread();
      var op = new UpdateCategoryIconsOperation(MapUtilities.ActiveMap.URI,
        itemId, iconInfo);
      DoOperation(op);
    }

    public Task UpdateIconsAsync(Guid itemId, ServiceContracts.IconInfo iconInfo)
    {
      var op = new UpdateCategoryIconsOperation(
        MapUtilities.ActiveMap.URI, itemId, iconInfo);
      return DoOperationAsync(op);
    }

    public void UpdateExpression(Guid categoryId, string expression)
    {
      Interop.ThrowOnWrongThread();
      var op = new UpdateCategoryExpressionOperation(
        MapUtilities.ActiveMap.URI, categoryId, expression);
      DoOperation(op);
    }

    public Task UpdateExpressionAsync(Guid categoryId, string expression)
    {
      var op = new UpdateCategoryExpressionOperation(
        MapUtilities.ActiveMap.URI, categoryId, expression);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// Takes a complete category info rather than an id and a value, so the caller must fill in the
    /// whole struct.
    /// </summary>
    public void UpdateFieldMappings(ServiceContracts.IndoorsCategoryInfo categoryInfo)
    {
      Interop.ThrowOnWrongThread();
      var op = new UpdateCategoryFieldMappingsOperation(
        MapUtilities.ActiveMap.URI, categoryInfo);
      DoOperation(op);
    }

    public Task UpdateFieldMappingsAsync(ServiceContracts.IndoorsCategoryInfo categoryInfo)
    {
      var op = new UpdateCategoryFieldMappingsOperation(
        MapUtilities.ActiveMap.URI, categoryInfo);
      return DoOperationAsync(op);
    }

    /// <summary>
    /// The search field list is copied to an array only when the native call runs, so changing the
    /// list before then changes what is sent.
    /// </summary>
    public void UpdateSearchFields(Guid categoryId, List<string> searchFields)
    {
      Interop.ThrowOnWrongThread();
      var op = new UpdateCategorySearchFieldsOperation(
        MapUtilities.ActiveMap.URI, categoryId, searchFields);
      DoOperation(op);
    }

    public Task UpdateSearchFieldsAsync(Guid categoryId, List<string> searchFields)
    {
      var op = new UpdateCategorySearchFieldsOperation(
        MapUtilities.ActiveMap.URI, categoryId, searchFields);
      return DoOperationAsync(op);
    }

    public void UpdateSuggestionTemplate(Guid categoryId, string suggestionTemplate)
    {
      Interop.ThrowOnWrongThread();
      var op = new UpdateCategorySuggestionTemplateOperation(
        MapUtilities.ActiveMap.URI, categoryId, suggestionTemplate);
      DoOperation(op);
    }

    public Task UpdateSuggestionTemplateAsync(Guid categoryId, string suggestionTemplate)
    {
      var op = new UpdateCategorySuggestionTemplateOperation(
        MapUtilities.ActiveMap.URI, categoryId, suggestionTemplate);
      return DoOperationAsync(op);
    }

    // Below methods will be called within operations which will bind and unbind the COMException

    internal int AddGroupNative(string mapPath, IndoorsGroup group)
    {
      // Each native method checks the thread itself because it calls the service directly, and the
      // QueuedTask wrappers below satisfy this check.
      Interop.ThrowOnWrongThread();

      // The -1 start value is never returned: either the service call assigns res, or a catch
      // block throws.
      int res = -1;

      try
      {
        // Copies the id as a string, the name, and the large, medium and small icon names and
        // handles into the contract struct. It goes by ref, so the service may write into it, but
        // nothing here reads it afterwards.
        ServiceContracts.IndoorsGroupInfo group_info = new ServiceContracts.IndoorsGroupInfo();
        group_info.id = group.Id.ToString();
        group_info.name = group.Name;
        group_info.largeIconName = group.LargeIconName;
        group_info.hLargeIcon = group.HandleLargeIcon;
        group_info.mediumIconName = group.MediumIconName;
        group_info.hMediumIcon = group.HandleMediumIcon;
        group_info.smallIconName = group.SmallIconName;
        group_info.hSmallIcon = group.HandleSmallIcon;

        // The current project id and the map path together tell the service which map to change.
        // Its integer result is returned unchanged.
        res = _indoorsService.AddGroup(MapUtilities.CurrentProjectId, mapPath, ref group_info);
      }
      catch (COMException comEx)
      {
        // Both catch blocks trace the original exception and throw a new Exception with a fixed
        // message and no inner exception, so callers see only that message and the details exist
        // only in the trace output.
        Trace.WriteLine(comEx);
        throw new Exception("Failed to add category");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to add category");
      }
      return res;
    }

    internal Task<int> AddGroupNativeAsync(string mapPath, IndoorsGroup group,
      Progressor progressor)
    {
      // QueuedTask.Run moves the call onto the worker thread, so the thread check inside
      // AddGroupNative passes, and the progressor is handed to the queued task.
      return QueuedTask.Run(() => AddGroupNative(mapPath, group), progressor);
    }

    internal int RemoveGroupsNative(string mapPath, List<Guid> groupIds)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // Each Guid becomes its default hyphenated string form. An empty list gives an empty
        // array, which still goes to the service. A null list throws inside the try and comes out
        // as the generic failure.
        string[] groupIdsArray = new string[groupIds.Count];
        for (int i = 0; i < groupIds.Count; i++)
        {
          groupIdsArray[i] = groupIds[i].ToString();
        }
        res = _indoorsService.RemoveGroups(MapUtilities.CurrentProjectId, mapPath, groupIdsArray);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to remove groups");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to remove groups");
      }
      return res;
    }

    internal Task<int> RemoveGroupsNativeAsync(string mapPath, List<Guid> groupIds,
      Progressor progressor)
    {
      return QueuedTask.Run(() => RemoveGroupsNative(
        mapPath, groupIds), progressor);
    }

    internal int RenameGroupNative(string mapPath, Guid itemId, string name)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        res = _indoorsService.RenameCategory(MapUtilities.CurrentProjectId,
          mapPath, itemId.ToString(), name);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to rename group");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to rename group");
      }
      return res;
    }

    internal Task<int> RenameGroupNativeAsync(string mapPath, Guid itemId, string name,
      Progressor progressor)
    {
      return QueuedTask.Run(() => RenameGroupNative(mapPath,
        itemId, name), progressor);
    }

    internal int MoveGroupsNative(string mapPath, List<string> groupIds, int newIndex)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // ToArray hands the service a snapshot of the ids at call time.
        res = _indoorsService.MoveGroups(MapUtilities.CurrentProjectId, mapPath,
          groupIds.ToArray(), newIndex);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to move group");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to move group");
      }
      return res;
    }

    internal Task<int> MoveGroupsNativeAsync(
      string mapPath, List<string> groupIds, int newIndex, Progressor progressor)
    {
      return QueuedTask.Run(() => MoveGroupsNative(
        mapPath, groupIds, newIndex), progressor);
    }

    internal int AddDefaultCategoriesNative(string mapPath, IndoorsGroup group,
      int layerId, string layerName, bool newGroup, IndoorsCategory category)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        ServiceContracts.IndoorsGroupInfo group_info = new ServiceContracts.IndoorsGroupInfo();
        group_info.id = group.Id.ToString();
        group_info.name = group.Name;
        group_info.largeIconName = group.LargeIconName;
        group_info.hLargeIcon = group.HandleLargeIcon;
        group_info.mediumIconName = group.MediumIconName;
        group_info.hMediumIcon = group.HandleMediumIcon;
        group_info.smallIconName = group.SmallIconName;
        group_info.hSmallIcon = group.HandleSmallIcon;
        // Uses GetDefaultCategoryInfo here, while AddCategoryNative uses GetCategoryInfo. Both the
        // group and the category contract go by ref.
        ServiceContracts.IndoorsCategoryInfo category_info = category.GetDefaultCategoryInfo();
        res = _indoorsService.AddDefaultCategories(MapUtilities.CurrentProjectId,
          mapPath, ref group_info, layerId, layerName, newGroup, ref category_info);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to add category");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to add category");
      }
      return res;
    }

    internal Task<int> AddDefaultCategoriesNativeAsync(string mapPath, IndoorsGroup group,
      int layerId, string layerName, bool newGroup, IndoorsCategory category, Progressor progressor)
    {
      return QueuedTask.Run(() => AddDefaultCategoriesNative(
        mapPath, group, layerId, layerName, newGroup, category), progressor);
    }

    internal int AddCategoryNative(string mapPath, Guid groupId, IndoorsCategory category)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // The full category info is built from the category just before the call and sent by ref
        // along with the target group id as a string.
        ServiceContracts.IndoorsCategoryInfo category_info = category.GetCategoryInfo();
        res = _indoorsService.AddCategory(MapUtilities.CurrentProjectId,
          mapPath, groupId.ToString(), ref category_info);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to add category");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to add category");
      }
      return res;
    }

    internal Task<int> AddCategoryNativeAsync(string mapPath, Guid groupId,
      IndoorsCategory category, Progressor progressor)
    {
      return QueuedTask.Run(() => AddCategoryNative(mapPath,
        groupId, category), progressor);
    }

    internal int RemoveCategoriesNative(string mapPath, List<Guid> categoryIds)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        string[] categoryIdsArray = new string[categoryIds.Count];
        for(int i = 0; i < categoryIds.Count; i++)
        {
          categoryIdsArray[i] = categoryIds[i].ToString();
        }
        res = _indoorsService.RemoveCategories(MapUtilities.CurrentProjectId,
          mapPath, categoryIdsArray);
      }
      catch(COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to remove categories");
      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to remove categories");
      }
      return res;
    }

    internal Task<int> RemoveCategoriesNativeAsync(
      string mapPath, List<Guid> categoriesIds, Progressor progressor)
    {
      return QueuedTask.Run(() => RemoveCategoriesNative(
        mapPath, categoriesIds), progressor);
    }

    internal int RemoveGroupsAndCategoriesNative(
      string mapPath, List<Guid> groupIds, List<Guid> categoryIds)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // Both arrays are built before one service call, so a null list for either one fails the
        // whole call before the service is reached.
        string[] groupIdsArray = new string[groupIds.Count];
        for(int i = 0; i < groupIds.Count; i++)
        {
          groupIdsArray[i] = groupIds[i].ToString();
        }
        string[] categoryIdsArray = new string[categoryIds.Count];
        for(int i = 0; i < categoryIds.Count; i++)
        {
          categoryIdsArray[i] = categoryIds[i].ToString();
        }
        res = _indoorsService.RemoveGroupsAndCategories(MapUtilities.CurrentProjectId,
          mapPath, groupIdsArray, categoryIdsArray);
      }
      catch(COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to remove groups and categories");
      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to remove groups and categories");
      }
      return res;
    }

    internal Task<int> RemoveGroupsAndCategoriesNativeAsync(
      string mapPath, List<Guid> groupIds, List<Guid> categoriesIds, Progressor progressor)
    {
      return QueuedTask.Run(() => RemoveGroupsAndCategoriesNative(
        mapPath, groupIds, categoriesIds), progressor);
    }

    internal int MoveCategoriesNative(string mapPath,
      List<string> categoryIds, List<string> oldGroupIds, string newGroupId, int newIndex)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // newGroupId is already a string, so ToString returns the same value. A null id throws
        // here and comes out as the generic move failure.
        res = _indoorsService.MoveCategories(MapUtilities.CurrentProjectId, mapPath,
          categoryIds.ToArray(), oldGroupIds.ToArray(), newGroupId.ToString(), newIndex);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to move category");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to move category");
      }
      return res;
    }

    internal Task<int> MoveCategoriesNativeAsync(string mapPath, List<string> categoryIds,
      List<string> oldGroupIds, string newGroupId, int newIndex, 
        Progressor progressor)
    {
      return QueuedTask.Run(() => MoveCategoriesNative(mapPath, categoryIds,
        oldGroupIds, newGroupId, newIndex), progressor);
    }
    
    internal int GroupCategoriesNative(string mapPath, IndoorsGroup group,
      List<string> categoryIds)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // The group contract is filled the same way as in AddGroupNative before it is sent with
        // the category ids.
        ServiceContracts.IndoorsGroupInfo group_info = new ServiceContracts.IndoorsGroupInfo();
        group_info.id = group.Id.ToString();
        group_info.name = group.Name;
        group_info.largeIconName = group.LargeIconName;
        group_info.hLargeIcon = group.HandleLargeIcon;
        group_info.mediumIconName = group.MediumIconName;
        group_info.hMediumIcon = group.HandleMediumIcon;
        group_info.smallIconName = group.SmallIconName;
        group_info.hSmallIcon = group.HandleSmallIcon;
        res = _indoorsService.GroupCategories(MapUtilities.CurrentProjectId,
          mapPath, ref group_info, categoryIds.ToArray());
      }
      catch(COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to group category");
      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to group category");
      }
      return res;
    }

    internal Task<int> GroupCategoriesNativeAsync(string mapPath,
      IndoorsGroup group, List<string> categoryIds, Progressor progressor)
    {
      return QueuedTask.Run(() => GroupCategoriesNative(
        mapPath, group, categoryIds), progressor);
    }

    internal int RenameCategoryNative(string mapPath, Guid itemId, string name)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        res = _indoorsService.RenameCategory(MapUtilities.CurrentProjectId,
          mapPath, itemId.ToString(), name);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to rename category");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to rename category");
      }
      return res;
    }

    internal Task<int> RenameCategoryNativeAsync(string mapPath,
      Guid itemId, string name, Progressor progressor)
    {
      return QueuedTask.Run(() => RenameCategoryNative(
        mapPath, itemId, name), progressor);
    }

    internal int UpdateIconsNative(string mapPath, Guid itemId, ServiceContracts.IconInfo iconInfo)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // The icon info parameter goes by ref, so the service can overwrite it, but the method
        // returns only the integer result.
        res = _indoorsService.UpdateCategoryIcons(MapUtilities.CurrentProjectId,
          mapPath, itemId.ToString(), ref iconInfo);
      }
      catch (COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to update icons");
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to update icons");
      }
      return res;
    }

    internal Task<int> UpdateIconsNativeAsync(string mapPath, Guid itemId,
      ServiceContracts.IconInfo iconInfo, Progressor progressor)
    {
      return QueuedTask.Run(() => UpdateIconsNative(mapPath,
        itemId, iconInfo), progressor);
    }

    internal int UpdateExpressionNative(string mapPath, Guid itemId, string expression)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        res = _indoorsService.UpdateCategoryExpression(MapUtilities.CurrentProjectId,
          mapPath, itemId.ToString(), expression);
      }
      catch(COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to update category expression");
      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to update category expression");
      }
      return res;
    }

    internal Task<int> UpdateExpressionNativeAsync(string mapPath, Guid itemId,
      string expression, Progressor progressor)
    {
      return QueuedTask.Run(() => UpdateExpressionNative(mapPath,
        itemId, expression), progressor);
    }

    internal int UpdateFieldMappingsNative(string mapPath,
      ServiceContracts.IndoorsCategoryInfo categoryInfo)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // The category info goes by ref with no id argument, so the service has to find the
        // category from the info itself.
        res = _indoorsService.UpdateCategoryFieldMappings(
          MapUtilities.CurrentProjectId, mapPath, ref categoryInfo);
      }
      catch(COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to update category field mappings");
      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to update category field mappings");
      }
      return res;
    }

    internal Task<int> UpdateFieldMappingsNativeAsync(
      string mapPath, ServiceContracts.IndoorsCategoryInfo categoryInfo,
        Progressor progressor)
    {
      return QueuedTask.Run(() => UpdateFieldMappingsNative(mapPath, categoryInfo),
        progressor);
    }

    internal int UpdateSearchFieldsNative(string mapPath,
      Guid itemId, List<string> searchFields)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // An empty search field list becomes an empty array and is still sent. A null list fails
        // inside the try and comes out as the generic failure.
        res = _indoorsService.UpdateCategorySearchFields(
          MapUtilities.CurrentProjectId, mapPath, itemId.ToString(), searchFields.ToArray());
      }
      catch(COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to update category search fields");
      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to update category search fields");
      }
      return res;
    }

    internal Task<int> UpdateSearchFieldsNativeAsync(string mapPath,
      Guid itemId, List<string> searchFields, Progressor progressor)
    {
      return QueuedTask.Run(() => UpdateSearchFieldsNative(mapPath, itemId,
        searchFields), progressor);
    }

    internal int UpdateSuggestionTemplateNative(string mapPath,
      Guid itemId, string suggestionTemplate)
    {
      Interop.ThrowOnWrongThread();

      int res = -1;

      try
      {
        // The suggestion template string goes through unchanged, including when it is null or
        // empty.
        res = _indoorsService.UpdateCategorySuggestionTemplate(
          MapUtilities.CurrentProjectId, mapPath, itemId.ToString(), suggestionTemplate);
      }
      catch(COMException comEx)
      {
        Trace.WriteLine(comEx);
        throw new Exception("Failed to update category suggestion template");
      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex);
        throw new Exception("Failed to update category suggestion template");
      }
      return res;
    }

    internal Task<int> UpdateSuggestionTemplateNativeAsync(string mapPath,
      Guid itemId, string suggestionTemplate, Progressor progressor)
    {
      return QueuedTask.Run(() => UpdateSuggestionTemplateNative(mapPath, itemId,
        suggestionTemplate), progressor);
    }
    #endregion

    #region ServiceOperations
    /// <summary>
    /// Runs on the worker thread and passes the id to the service through
    /// IDesktopServiceOperations. Only a COMException becomes the fixed "ReDo Failed." message, and
    /// any other exception reaches the returned task unchanged.
    /// </summary>
    internal Task RedoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          (IndoorsService as IDesktopServiceOperations).ReDo(id);
        }
        catch (COMException)
        {
          throw new Exception("ReDo Failed.");
        }
      });
    }

    /// <summary>
    /// Works like RedoOperation but calls UnDo, with the message "UnDo Failed." for COM failures.
    /// </summary>
    internal Task UndoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          (IndoorsService as IDesktopServiceOperations).UnDo(id);
        }
        catch (COMException)
        {
          throw new Exception("UnDo Failed.");
        }
      });
    }

    /// <summary>
    /// async void, so callers cannot await it or see failures. The empty catch discards every
    /// exception from the queued Remove call.
    /// </summary>
    internal async void RemoveOperation(int id)
    {
      try
      {
        await QueuedTask.Run(() =>
        {
          (IndoorsService as IDesktopServiceOperations).Remove(id);
        });
      }
      catch { }
    }

    /// <summary>
    /// Private accessor over the static field, so every instance reads the same service.
    /// </summary>
    private ServiceContracts.IIndoorsService IndoorsService
    {
      get { return _indoorsService; }
    }
    #endregion

    #region Helper functions
    /// <summary>
    /// Returns the static manager, so every instance and caller shares one operation history.
    /// </summary>
    public CompositeOperationManager CategoriesOperationManager
    {
      get { return _operationManager; }
    }

    /// <summary>
    /// All synchronous edits reach the manager through here, and DoOperationAsync is the single
    /// path for the Task forms.
    /// </summary>
    private void DoOperation(ArcGIS.Desktop.Framework.Contracts.Operation operation)
    {
      CategoriesOperationManager.Do(operation);
    }

    private Task DoOperationAsync(ArcGIS.Desktop.Framework.Contracts.Operation operation)
    {
      return CategoriesOperationManager.DoAsync(operation);
    }

    /// <summary>
    /// Returns an empty list for null or empty input, when there is no "categories" key, or when
    /// parsing throws; the error is logged with the full JSON. Items whose DeserializeJSON returns
    /// false are skipped, so input with two categories where the second is rejected gives a list
    /// with only the first. If an exception is thrown partway through the loop, the categories
    /// added before it are still returned.
    /// </summary>
    public static List<IndoorsCategory> ParseCategoriesJSON(string categoriesJSON)
    {
      List<IndoorsCategory> categories = new List<IndoorsCategory>();
      try
      {
        if (!string.IsNullOrEmpty(categoriesJSON))
        {
          //use JObject to parse this JSON
          JArray jArray = (JArray)JObject.Parse(categoriesJSON)["categories"];
          if (jArray != null)
          {
            foreach (var category in jArray)
            {
              var newCategory = new IndoorsCategory();
              if (newCategory.DeserializeJSON(category.ToString()))
                categories.Add(newCategory);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.ErrorException("Deserialization error:  " + categoriesJSON, ex);
      }

      return categories;
    }

    /// <summary>
    /// Always returns a category object, even when parsing fails, and the result of DeserializeJSON
    /// is ignored, so the caller cannot tell a failed parse from a successful one. Parsing into a
    /// JObject first means input that is not a JSON object throws and is logged before
    /// deserialization.
    /// </summary>
    public static IndoorsCategory ParseCategoyJSON(string categoryJSON)
    {
      IndoorsCategory category  = new IndoorsCategory();
      try
      {
        //use JObject to parse this JSON
        var json = JObject.Parse(categoryJSON);
        category.DeserializeJSON(json.ToString());
      }
      catch (Exception ex)
      {
        Logger.ErrorException("Deserialization error:  " + categoryJSON, ex);
      }
      return category;
    }

    /// <summary>
    /// Dispatcher.Invoke shows the dialog on the UI thread and waits for it to return before the
    /// result is checked. Only a result that is present and true goes on to the repair.
    /// </summary>
    public async Task RepairDisconnectedCategories(Guid categoryId,
      string originalLayerUri)
    {
      RepairDisconnectedCategoryViewModel pickLayerVM =
        new RepairDisconnectedCategoryViewModel();
      Application.Current.Dispatcher.Invoke(() =>
      {
        DialogManager.ShowDialog(pickLayerVM);
      });
      if (pickLayerVM.DialogResult.HasValue)
      {
        if (pickLayerVM.DialogResult.Value == true)
        {
          string uri = pickLayerVM.SelectedLayerUri;

          string url = string.Empty;
          // A service URL is derived only for feature service layers. For other layers url stays
          // empty and the repair still runs with it.
          if (ExtendsLayer.IsFeatureServiceLayer(pickLayerVM.SelectedLayer.Layer))
          {
            await QueuedTask.Run(() =>
            {
              try
              {
                // The datastore is cast to Geodatabase and its connector to
                // ServiceConnectionProperties. A layer whose data does not fit these casts throws,
                // the error is logged, and url keeps whatever value it had.
                using (Geodatabase geodatabase =
                  (Geodatabase)pickLayerVM.SelectedLayer.Layer.GetFeatureClass().GetDatastore())
                {
                  var serviceConnection =
                    (ServiceConnectionProperties)geodatabase.GetConnector();
                  // A null connection URL gives an empty url, which also skips adding the dataset
                  // below.
                  url = serviceConnection.URL != null ? serviceConnection.URL.AbsoluteUri
                    : string.Empty;

                  if (!string.IsNullOrEmpty(url))
                  {
                    var standardDataConnection =
                      pickLayerVM.SelectedLayer.Layer.GetDataConnection()
                        as CIMStandardDataConnection;
                    // The dataset name is added as a path segment: a service URL ending in
                    // FeatureServer with dataset 3 becomes that URL followed by /3.
                    if ((standardDataConnection != null) &&
                      (!string.IsNullOrEmpty(standardDataConnection.Dataset)))
                    {
                      url = url + "/" + standardDataConnection.Dataset;
                    }
                  }
                }
              }
              catch (Exception ex)
              {
                Logger.Error((ex));
              }
            });

          }

          // Sends the category id, the chosen layer URI, the derived url and the selected layer's
          // dynamic map service URL and sublayer id in one repair call.
          await ServiceMethods.RepairDisconnectedLayer(categoryId.ToString(),
            uri, url, pickLayerVM.SelectedLayer.DynamicMapServiceUrl, pickLayerVM.SelectedLayer.DynamicMapServiceSublayerId);
        }
      }
    }

    /// <summary>
    /// Clearing the managers on project close stops operations recorded for the closed project from
    /// being undone or redone later.
    /// </summary>
    private void OnProjectClosed(ProjectEventArgs e)
    {
      _operationManager.ClearOperationManagers();
    }

    private void OnActiveMapChanged(ActiveMapViewChangedEventArgs eventArgs)
    {
    }

    #endregion
  }
}
