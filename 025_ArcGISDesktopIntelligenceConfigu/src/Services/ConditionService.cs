using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using ProWindows.Module_ICAP.ProjectSettings;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Configuration.Services
{
  /// <summary>
  /// A service to help manage the collection of Conditions.
  /// </summary>
  internal static class ConditionService
  {
    #region Fields

    /// <summary>
    /// An object used to help us lock down the collection so we (and our background thread) are mutually exclusive when using the collection.
    /// </summary>
    internal static readonly object _lockConditionsCollection = new object();

    //we need this for tests so that tests may properly store to ProjectSettings
    //we cant use ProjectSettings.ConditionsCollection for tests as it will null ref exception
    private static ObservableCollection<ConditionRecord> _conditionRecords;
    #endregion

    #region Properties 
    /// <summary>
    /// The collection of conditions.
    /// </summary>
    internal static ObservableCollection<ConditionRecord> ConditionsCollection
    {
      get
      {
        lock (_lockConditionsCollection)
        {
          if (FrameworkApplication.TestMode)
          {
            // In test mode a local collection is created lazily and reused, so tests keep their
            // records across calls.
            return _conditionRecords ?? (_conditionRecords = new ObservableCollection<ConditionRecord>());
          }

          // Outside test mode the project settings own the collection, so it is re-read on every
          // access. The result may be null when the module or its settings are not loaded, and
          // callers check for that.
          _conditionRecords = ModuleICAP.Instance?.ProjectSettings?.ConditionsCollection;
          return _conditionRecords;
        }
      }
    }

    /// <summary>
    /// Asynchronously invalidates the conditions.
    /// </summary>
    /// <returns>A task.</returns>
    internal static Task InvalidateConditions()
    {
      // The parameters are reset on the UI thread, because changing a value can update bound
      // controls.
      return Utilities.StartOnUIThread(() =>
          {
            lock (_lockConditionsCollection)
            {
              if (ConditionsCollection == null)
              {
                return;
              }

              foreach (var condition in ConditionsCollection)
              {
                var lstProps = condition?.ConditionToolInfo?.parameters?.Where(p => p.eDataType == EnumDataType.FeatureLayer || p.eDataType == EnumDataType.Field) ?? Enumerable.Empty<ScriptToolParameter>();

                foreach (var prop in lstProps)
                {
                  // Clearing and then restoring the value forces the parameter to see a real
                  // change, so validation of the layer or field input reruns against the current
                  // map. Assigning the same value alone might not re-trigger it.
                  string pValue = prop.Value;
                  prop.Value = "";
                  prop.Value = pValue;
                }
              }
            }
          });
    }
    #endregion

    #region methods

    /// <summary>
    /// Gets the duplicate name of a condition
    /// </summary>
    /// <param name="crName">Name of the cr.</param>
    /// <returns>string.</returns>
    private static string GetDuplicateName(string crName)
    {
      int j = 1;
      // The counter starts at 1, so the first candidate uses suffix 1. Each taken name moves to
      // the next number, e.g. suffix 1 and 2 taken gives suffix 3.
      string strDuplicateName = string.Format(AlertsAndConditionsRes.ConditionDuplicateFormat, crName, j++);

      // While there is a duplicate name, keep renaming.
      lock (_lockConditionsCollection)
      {
        // The name check and the loop run under the lock, so the collection cannot change while a
        // free name is being searched for. The name is not reserved once the lock is released.
        while (ConditionService.ConditionsCollection.Any(c => c.Name == strDuplicateName))
        {
          strDuplicateName = string.Format(AlertsAndConditionsRes.ConditionDuplicateFormat, crName, j++);
        }
      }

      return strDuplicateName;
    }

    /// <summary>
    /// Forces validation of all the Conditions in the collection.
    /// </summary>
    internal static void ForceValidationOfConditions()
    {
      lock (_lockConditionsCollection)
      {
        foreach (ConditionRecord objRecord in ConditionsCollection)
        {
          foreach (ScriptToolParameter st in objRecord.ConditionToolInfo.parameters)
          {
            // Self-assignment runs the Value setter so each parameter revalidates. Unlike
            // InvalidateConditions, this touches every parameter type and does not guard against a
            // null collection or null parameters.
            st.Value = st.Value;
          }
        }
      }
    }

    /// <summary>
    /// Unselects all selected Conditions. 
    /// </summary>
    internal static void UnselectConditions()
    {
      // The selected items are copied with ToList before being cleared, so the collection is not
      // filtered while the items change.
      lock (_lockConditionsCollection)
        ConditionsCollection.Where(c => c.IsSelected).ToList().ForEach(c => c.IsSelected = false); // unselect all selected conditions
    }

    /// <summary>
    /// Cancels a Condition (if running) by publishes the cancel event.
    /// </summary>
    internal static void CancelCondition()
    {
      lock (_lockConditionsCollection)
      {
        if (ConditionsCollection == null || !ConditionsCollection.Any(c => c.IsSelected && c.IsRunning)) // if no conditions are running just exit
        {
          return;
        }

        foreach (ConditionRecord objRecord in ConditionsCollection.Where(c => c.IsSelected && c.IsRunning).ToList()) // for all the expressions that are selected and running.
        {
          ConditionEvent.Publish(new ConditionEventArgs(objRecord, ConditionEventType.Cancel));
        }
      }
    }

    /// <summary>
    /// Adds a new Condition.
    /// </summary>
    /// <param name="condition"> The condition that we want to add.</param>
    private static void AddCondition(ConditionRecord condition)
    {
      lock (_lockConditionsCollection)
        ConditionsCollection.Add(condition);
    }

    /// <summary>
    /// Creates a new Condition.
    /// </summary>
    /// <param name="param">The CR whose settings we want to use to create the Condition with.</param>
    /// <param name="clone">Clone indicates whether we should clone the input properties or just assign them</param>
    internal static void NewCondition(object param, bool clone = true)
    {
      if (!(param is ScriptToolInfo _param))
      {
        return;
      }
      // The tool info is serialized up front. When clone is true, deserializing it gives the new
      // condition its own copy of the parameters, so editing it leaves the source definition
      // unchanged.
      var serializerObject = JsonConvert.SerializeObject(_param);

      var tempCondition = new ConditionRecord
      {
        ConditionToolInfo = clone ? JsonConvert.DeserializeObject<ScriptToolInfo>(serializerObject) : _param,
        Name = GetDuplicateName(_param.Label),
      };
      AddCondition(tempCondition);
      ConditionEvent.Publish(new ConditionEventArgs(tempCondition, ConditionEventType.Add));
    }

    /// <summary>
    /// Duplicates the selected Condition.
    /// </summary>
    internal static void DuplicateCondition() // This functions only duplicates options inside the ConditionRecord.
    {
      if (ConditionsCollection == null || !ConditionsCollection.Any(c => c.IsSelected)) // If we dont have anything to duplicate
      {
        return;
      }

      // The selection is copied with ToList, because inserts into the collection during the loop
      // would otherwise break the enumeration.
      foreach (var conditionOld in ConditionsCollection.Where(c => c.IsSelected).ToList()) // Duplicate for all selected Data Conditions.
      {
        // A JSON round trip copies only the serialized state. Running and expanded are then reset,
        // and a new name and GUID are given, so the copy does not share identity with the
        // original.
        var conditionNew = JsonConvert.DeserializeObject<ConditionRecord>(JsonConvert.SerializeObject(conditionOld)); // create deep copy
        conditionNew.IsRunning = false;
        conditionNew.IsExpanded = false;
        conditionNew.Name = GetDuplicateName(conditionOld.Name); // We want a globally unique name
        conditionNew.GUID = Guid.NewGuid().ToString();
        lock (_lockConditionsCollection)
        {
          int index = ConditionsCollection.IndexOf(conditionOld);
          if (index >= 0)
          {
            // The copy is inserted directly after its source, so it appears next to it in the
            // list.
            ConditionsCollection.Insert(++index, conditionNew);     // we want to add the expression right after we found the other one
          }
          else
          {
            ConditionsCollection.Add(conditionNew);
          }
          ConditionEvent.Publish(new ConditionEventArgs(conditionNew, ConditionEventType.Add));
        }
      }
    }

    /// <summary>
    /// Deletes the selected Condition(s).
    /// </summary>
    internal static void DeleteCondition(object obj, IMessageBox messageBox = null)
    {
      if (ConditionsCollection == null || !ConditionsCollection.Any(p => p.IsSelected)) // if not selected
      {
        return;
      }

      var selectedConditionsForRemoval = ConditionsCollection?.Where(p => p.IsSelected).ToList();
      // A stronger warning is chosen when any enabled schedule refers to one of the selected
      // conditions by GUID.
      var confirmDeleteMessage = ScheduleService.ScheduleCollection.Any(p => p.IsEnabled && selectedConditionsForRemoval.Any(s => p.ConditionRecordGuidCollection.Contains(s.GUID)))
                                 ? AlertsAndConditionsRes.MsgConfirmDeleteOfItemActiveRecurrence
                                 : AlertsAndConditionsRes.MsgConfirmDeleteOfItem;
      
      // An injected message box is used when one is given. Otherwise the default answer is No, so
      // dismissing the dialog keeps the conditions.
      messageBox = messageBox ?? new MessageBoxProxy(confirmDeleteMessage, AlertsAndConditionsRes.Delete, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No);
      if (messageBox.Show() != MessageBoxResult.Yes)
      {
        return;
      }

      lock (_lockConditionsCollection)
      {
        foreach (ConditionRecord objRecord in selectedConditionsForRemoval) // for all selected conditions
        {
          if (objRecord.IsRunning)
          {
            // A running condition is sent a cancel before it is removed and a delete is published,
            // so its running work is told to stop first.
            ConditionEvent.Publish(new ConditionEventArgs(objRecord, ConditionEventType.Cancel)); // cancel conditions that are running
          }
          ConditionsCollection?.Remove(objRecord);
          ConditionEvent.Publish(new ConditionEventArgs(objRecord, ConditionEventType.Delete));
        }
      }
    }

    /// <summary>
    /// Runs all the selected Conditions.
    /// </summary>
    internal static void RunAllConditions()
    {
      lock (_lockConditionsCollection)
        foreach (ConditionRecord objRecord in ConditionsCollection.Where(c => c.IsSelected)) // for all selected data conditions
          ConditionEvent.Publish(new ConditionEventArgs(objRecord, ConditionEventType.Run));
    }

    /// <summary>
    /// Layers the removed event handler
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns>Task.</returns>
    internal static async Task<bool> HandleLayersRemovedEvent(LayerEventsArgs obj)
    {
      if (obj.Layers == null)
        return false;

      // Group layers are flattened, so feature layers inside a removed group also count. Removing
      // only non-feature layers leaves the conditions alone.
      var allLayers = ArcGIS.Desktop.Internal.Mapping.Utilities.GetMapMembersAsFlattenedList(obj.Layers).OfType<FeatureLayer>();
      if (!allLayers.Any())
        return false;

      // Returns true only after the revalidation on the UI thread has finished.
      await ConditionService.InvalidateConditions();
      return true;
    }

    /// <summary>
    /// Determines whether the given layer is being used by the condition dialog.
    /// </summary>
    /// <param name="layerUris">The layer uri.</param>
    /// <returns><c>true</c>if the given layer is being used by the condition dialog; otherwise, <c>false</c>.</returns>
    internal static bool HasLayerInCondition(System.Collections.Generic.List<string> layerUris)
    {
      // An empty URI list returns false without taking the lock.
      if (!layerUris.Any())
        return false;
      bool hasLayerInCondition = false;
      lock (ConditionService._lockConditionsCollection)
      {
        foreach (var conditionRecord in ConditionsCollection)
        {
          // Only feature layer parameters that have a selected layer are compared by URI. The loop
          // keeps going after a match, but the result stays true.
          if (conditionRecord.ConditionToolInfo.parameters.Where(p => p.eDataType == EnumDataType.FeatureLayer && p.SelectedLayerItem != null).Select(t => t.SelectedLayerItem).ToArray().Where(x => layerUris.Contains(x.URI)).Any())
            hasLayerInCondition = true;
        }
      }
      return hasLayerInCondition;
    }
}
#endregion
}
