/*
 * Forwards indoors category, group, launch-action, licensing and layer requests to
 * IndoorsModule.Indoors.Service, mostly on the QueuedTask worker thread and mostly tagged with the
 * current project id and the active map view's map URI. Most methods are thin wrappers that return
 * a Task carrying the service's integer, boolean or JSON string result. Failure handling differs
 * per method: some turn a COMException into a plain Exception with a fixed message, some return
 * empty or null, and some log, show a message box or drop the error. GetRootCategoryIds also
 * parses the service's JSON into display objects.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using IndoorsModule = ArcGIS.Desktop.Indoors.IndoorsModule;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Project id and map URI are read inside each queued lambda, so they reflect the project and
  /// active map view when the worker thread runs the call, not when the method was invoked.
  /// </summary>
  internal static class ServiceMethods
  {
    internal static Task<int> AddDefaultCategories(ref ServiceContracts.IndoorsGroupInfo groupInfo, int layerId, string layerName,
      bool newGroup, ref ServiceContracts.IndoorsCategoryInfo categoryInfo)
    {
      // C# lambdas cannot capture ref parameters, so each ref argument is copied into a local that
      // the lambda passes by ref. A reassignment the service makes to that local is not written
      // back to the caller's variable.
      var localCategoryInfo = categoryInfo;
      var localGroupInfo = groupInfo;
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.AddDefaultCategories(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, ref localGroupInfo, layerId,
        layerName, newGroup, ref localCategoryInfo));
    }

    internal static Task<int> AddCategory(string parentGroupId, ref IndoorsCategoryInfo categoryInfo)
    {
      // Same copy-to-local pattern as AddDefaultCategories: the caller's categoryInfo variable is
      // never reassigned from the service's result.
      var localCategoryInfo = categoryInfo;
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.AddCategory(MapUtilities.CurrentProjectId,MapUtilities.ActiveMapViewInternal.MapURI, parentGroupId, ref localCategoryInfo)); 
    }

    internal static Task<int> AddGroup(ref IndoorsGroupInfo groupInfo)
    {
      var localGroupInfo = groupInfo;
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.AddGroup(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, ref localGroupInfo));
    }

    internal static Task<int> MoveGroups(List<string> groupIds, int newIndex)
    {
      // ToArray runs inside the lambda, so the list is copied only when the worker thread
      // executes. A null list faults the returned task instead of throwing at the call site.
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.MoveGroups(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, groupIds.ToArray(), newIndex));
    }

    internal static Task<int> MoveCategories(List<string> categoryIds, List<string> oldGroupIds, string newGroupId, int newIndex)
    {
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.MoveCategories(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, categoryIds.ToArray(), oldGroupIds.ToArray(), newGroupId, newIndex));
    }

    internal static Task<int> GroupCategories(ref IndoorsGroupInfo groupInfo, List<string> categoryIds)
    {
      var localGroupInfo = groupInfo;
      // There is no try/catch here, so a COMException from the service surfaces unchanged through
      // the awaited task.
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.GroupCategories(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, ref localGroupInfo, categoryIds.ToArray()));
    }

    /// <summary>
    /// Returns one CategorySelectorDisplayBasics per entry in the "categories" array of the
    /// service's root-category JSON. Every failure path yields an empty or partial list rather than
    /// an exception.
    /// </summary>
    internal static async Task<List<CategorySelectorDisplayBasics>> GetRootCategoryIds()
    {
      var info = new List<CategorySelectorDisplayBasics>();
      var json = await QueuedTask.Run(() =>
      {
        try
        {
          // With no active map view the JSON is empty, and the IsNullOrEmpty check below turns
          // that into an empty list.
          if (MapUtilities.ActiveMapViewInternal != null)
            return IndoorsModule.Indoors.Service.GetRootCategoryIdsJSON(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI);
          else
            return string.Empty;
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          // A COM failure becomes null, which also ends as an empty list. Unlike parse errors,
          // this case is not logged.
          return null;
        }
      });
      JObject jObject = null;
      try
      {
        if (!string.IsNullOrEmpty(json))
        {
          jObject = JObject.Parse(json);
          // A missing "categories" key gives null and is skipped. A value that is not an array
          // throws InvalidCastException, which the catch below logs.
          JArray jCategories = (JArray)jObject["categories"];
          if (jCategories != null)
          {
            foreach (var category in jCategories)
            {
              var cat = new CategorySelectorDisplayBasics();
              // Each element is turned back into JSON text for DeserializeJSON. Entries that
              // return false are dropped silently, so the list can be shorter than the array.
              if (cat.DeserializeJSON(category.ToString()))
              {
                info.Add(cat);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Items added before the failure are kept. For example, if the second of three entries
        // makes DeserializeJSON throw, the list returned holds only the first.
        Logger.ErrorException("Deserialization error:  " + json, ex);
      }
      return info;
    }

    /// <summary>
    /// With no active map view this returns an empty string, and the service is not called.
    /// </summary>
    internal static async Task<string> GetCategoriesJSON(string groupId)
    {
      return await QueuedTask.Run(() =>
      {
        try
        {
          if (MapUtilities.ActiveMapViewInternal != null)
            return IndoorsModule.Indoors.Service.GetCategoriesJSON(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, groupId);
          else
            return string.Empty;
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          // The new Exception carries only this message and the group id, without the COM error
          // code or inner exception.
          throw new Exception("Unable to get indoors categories for groupId='" + groupId + "'");
        }
      });
    }

    internal static Task<string> GetCategoryJSON(string categoryId)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // Unlike GetCategoriesJSON, this reads ActiveMapViewInternal without a null check, so an
          // active map view must exist when the task runs. The same holds for the methods below
          // that lack the check.
          return IndoorsModule.Indoors.Service.GetCategoryJSON(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, categoryId);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to get category JSON.");
        }
      });
    }

    internal static Task<string> GetCategoryBaseJSON(string itemId)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return IndoorsModule.Indoors.Service.GetCategoryBaseJSON(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, itemId);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to get base class JSON for the given id.");
        }
      });
    }

    internal static Task<bool> DisconnectCategories(string layerURI, bool disconnect)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // Without an active map view the result is false rather than an exception.
          if (MapUtilities.ActiveMapViewInternal == null)
            return false;
          return IndoorsModule.Indoors.Service.DisconnectCategories(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, layerURI, disconnect);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to disconnect indoors categories for layer='" + layerURI + "'");
        }
      });
    }

    internal static Task<bool> DoesCategoryNameExist(string name)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // The result comes straight from the service for the active map. A COM failure reaches
          // the caller as a generic Exception.
          return IndoorsModule.Indoors.Service.DoesCategoryNameExist(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, name);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to determine if given name exists.");
        }
      });
    }

    internal static Task<int> RenameCategory(string itemId, string newName)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return IndoorsModule.Indoors.Service.RenameCategory(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, itemId, newName);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to rename category.");
        }
      });
    }

    internal static Task<int> RemoveCategories(List<string> categoryIds)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // The count returned is whatever the service reports for the given ids.
          return IndoorsModule.Indoors.Service.RemoveCategories(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, categoryIds.ToArray());
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to remove categories.");
        }
      });
    }

    internal static Task<int> RemoveGroups(List<string> groupIds)
    {
      // Unlike RemoveCategories, this has no COMException conversion, so service errors propagate
      // as thrown.
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.RemoveGroups(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, groupIds.ToArray()));
    }

    internal static Task<int> RemoveGroupsAndCategories(List<string> groupIds, List<string> categoryIds)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return IndoorsModule.Indoors.Service.RemoveGroupsAndCategories(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, groupIds.ToArray(), categoryIds.ToArray());
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to remove groups and categories.");
        }
      });
    }

    internal static Task<int> UpdateIcons(string itemId, ref ServiceContracts.IconInfo iconInfo)
    {
      var localIconInfo = iconInfo;
      // The icon data is copied to a local as in the other ref wrappers. The service's changes do
      // not reassign the caller's iconInfo.
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.UpdateCategoryIcons(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, itemId, ref localIconInfo));
    }

    internal static Task<int> UpdateCategoryExpression(string categoryId, string expression)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return IndoorsModule.Indoors.Service.UpdateCategoryExpression(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, categoryId, expression);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to update category expression.");
        }
      });
    }

    internal static Task<int> UpdateCategoryFieldMappings(ref ServiceContracts.IndoorsCategoryInfo categoryInfo)
    {
      var localCategoryInfo = categoryInfo;
      return QueuedTask.Run(() =>
      {
        try
        {
          // Field mappings travel inside categoryInfo itself, passed by ref to the service through
          // the local copy.
          return IndoorsModule.Indoors.Service.UpdateCategoryFieldMappings(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, ref localCategoryInfo);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to update category field mappings.");
        }
      });
    }

    internal static Task<int> UpdateCategorySearchFields(string categoryId, List<string> searchFields)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // The search field list is copied to an array on the worker thread when the task runs.
          return IndoorsModule.Indoors.Service.UpdateCategorySearchFields(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, categoryId, searchFields.ToArray());
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to update category search fields.");
        }
      });
    }

    internal static Task<int> UpdateCategorySuggestionTemplate(string categoryId, string suggestionTemplate)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return IndoorsModule.Indoors.Service.UpdateCategorySuggestionTemplate(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, categoryId, suggestionTemplate);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to update category suggestion template.");
        }
      });
    }

    /// <summary>
    /// Reports failures to the user instead of to the caller. The returned task completes normally
    /// even when the repair fails.
    /// </summary>
    internal static Task RepairDisconnectedLayer(string selectedCategoryId, string newLayerUri, string newFeatureServiceLayerUrl, string newDynamicMapServiceUrl, int newDynamicMapServiceSublayerId)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          IndoorsModule.Indoors.Service.RepairDisconnectedLayer(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, selectedCategoryId, newLayerUri, newFeatureServiceLayerUrl, newDynamicMapServiceUrl, newDynamicMapServiceSublayerId);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          // The COM error code is mapped to a readable message through IndoorsServiceErrors and
          // shown under the RepairCategory title. The exception is then logged.
          MapUtilities.ShowMessageBox(IndoorsServiceErrors.GetErrorMessage(ex.ErrorCode), ConfigureCategoriesRes.RepairCategory, MessageBoxButton.OK, MessageBoxImage.Error);
          Logger.Error(ex);
        }
        catch (Exception ex)
        {
          // Non-COM failures are only logged, with no message box.
          Logger.Error(ex);
        }
      });
    }

    /// <summary>
    /// Runs synchronously on the calling thread, not through QueuedTask, and uses the layer id
    /// without any map URI.
    /// </summary>
    internal static string GetFeatureServiceSpacePlannerReadiness(int layerId)
    {
      return IndoorsModule.Indoors.Service.GetFeatureServiceSpacePlannerReadiness(MapUtilities.CurrentProjectId, layerId);
    }

    internal static Task<int> AddLaunchActionItem(ref AppLaunchActionItemInfo actionItemInfo)
    {
      var localActionItemInfo = actionItemInfo;
      // Uses the same ref copy pattern as the category wrappers, and has no error conversion.
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.AddLaunchActionItem(MapUtilities.CurrentProjectId,MapUtilities.ActiveMapViewInternal.MapURI, ref localActionItemInfo));
    }

    internal static async Task<string> GetActionItemsJSON()
    { 
      return await QueuedTask.Run(() =>
      {
        try
        {
          // Returns an empty string when no map view is active, matching GetCategoriesJSON.
          if (MapUtilities.ActiveMapViewInternal != null)
            return IndoorsModule.Indoors.Service.GetActionItemsJSON(MapUtilities.CurrentProjectId,MapUtilities.ActiveMapViewInternal.MapURI);
          else
            return string.Empty;
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw new Exception("Unable to get indoors launch actions");
        }
      });
    }

    internal static Task<int> RemoveLaunchActionItem(string actionItemId)
    {
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.RemoveLaunchActionItem(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, actionItemId));
    }
    
    internal static Task<int> EditLaunchActionItem(ref AppLaunchActionItemInfo actionItemInfo)
    {
      var localActionItemInfo = actionItemInfo;
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.EditLaunchActionItem(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, ref localActionItemInfo));
    }

    internal static Task<bool> IsCategoryLaunchActionTarget(string categoryId)
    {
      // Answers for the active map. COM errors are not converted here.
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.IsCategoryLaunchActionTarget(MapUtilities.CurrentProjectId, MapUtilities.ActiveMapViewInternal.MapURI, categoryId));

    }

    internal static Task<bool> IsLicensed(bool bPortalStateChanged)
    {
      return QueuedTask.Run(() => {
        try
        {
          // bPortalStateChanged is passed through to the service unchanged.
          return IndoorsModule.Indoors.Service.IsLicensed(bPortalStateChanged);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          // Unlike the other wrappers, the original COM message is appended to the new exception's
          // text.
          throw new Exception("Error validating Indoors license: " + ex.Message);
        }
      });
    }

    internal static Task<string> GetInstallDir()
    {
      // Needs no project or map, only the service itself.
      return QueuedTask.Run(() => IndoorsModule.Indoors.Service.GetInstallDir());
    }

    internal static void UpdateLayer(int layerId, ServiceContracts.esriLayerUpdateHint hint)
    {
      try
      {
        // Runs synchronously on the caller's thread. Any exception, COM or otherwise, is
        // swallowed, so callers get no sign of failure.
        IndoorsModule.Indoors.Service.UpdateLayer(MapUtilities.CurrentProjectId, layerId, hint);
      }
      catch
      {
      }
    }

    internal static Task RemoveTransientMapFromRepositoryDatasets(string transientMapURI)
    {
      return QueuedTask.Run(() => {
        try
        {
          // Targets the given transient map URI rather than the active map view. Errors are logged
          // and the task still completes.
          IndoorsModule.Indoors.Service.RemoveTransientMapFromRepositoryDatasets(MapUtilities.CurrentProjectId, transientMapURI);
        }
        catch (Exception ex)
        {
          Logger.Error(ex);
        }
      });
    }
    internal static void EncodeBitmap(System.IntPtr hPNG)
    {
      // The queued Task is discarded, so callers cannot await completion. hPNG must stay valid
      // until the worker thread runs the call, and any exception from encoding is swallowed.
      QueuedTask.Run(() => {
        try
        {
          IndoorsModule.Indoors.Service.EncodeBitmap(hPNG);
        }
        catch
        {
        }
      });
    }
  }
}
