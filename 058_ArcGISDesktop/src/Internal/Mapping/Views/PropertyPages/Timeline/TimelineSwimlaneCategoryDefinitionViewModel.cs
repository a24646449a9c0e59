/*
 * Backs the property-page section that picks a category field for one timeline swimlane and turns
 * the checked values of that field into one lane layer per value. Initialization reads the
 * swimlanes passed in Data[1] and matches them by ID against the CIM swimlanes from
 * SwimlanePropertyManager. It then builds a FieldsAndUniqueValuesViewModel for a lane drawn from a
 * single map member. Changes in that view model recompute IsModified through a PropertyChanged
 * handler. Commit rewrites the matched lane's Layers from the current selection. Dispose detaches
 * the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  internal class TimelineSwimlaneCategoryDefinitionViewModel : TimelineSwimlanePropertyPage, IDisposable
  {
    /// <summary>
    /// Guards Dispose(bool), so repeated calls detach the handler only once.
    /// </summary>
    bool _disposed = false;

    /// <summary>
    /// Each entry is matched by ID, ignoring case, against the CIM swimlanes from the property
    /// manager, both when initializing and when committing.
    /// </summary>
    List<TimelineSwimlane> _timelineSwimlanesFromPageData;

    private FieldsAndUniqueValuesViewModel _fieldAndUniqueValuesVm;

    /// <summary>
    /// Runs only if Dispose was never called, because Dispose suppresses finalization; it takes the
    /// same path that detaches the handler.
    /// </summary>
    ~TimelineSwimlaneCategoryDefinitionViewModel()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (_disposed)
        return;

      if (FieldAndUniqueValuesVm != null)
        FieldAndUniqueValuesVm.PropertyChanged -= FieldAndUniqueValuesVmPropertyChanged;

      _disposed = true;
    }

    public FieldsAndUniqueValuesViewModel FieldAndUniqueValuesVm
    {
      get => _fieldAndUniqueValuesVm;
      set => SetProperty(ref _fieldAndUniqueValuesVm, value, () => FieldAndUniqueValuesVm);
    }

    /// <summary>
    /// Only a new selected field or a change in the checkbox-state flag can change IsModified, so
    /// every other notification is ignored.
    /// </summary>
    void FieldAndUniqueValuesVmPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      if (!string.Equals(args.PropertyName, "CurrentlySelectedField") && !string.Equals(args.PropertyName, "CheckboxesAreDifferentState"))
        return;

      UpdateIsModified();
    }

    /// <summary>
    /// The page is modified when the selected field's name differs from the original, or when the
    /// checkboxes differ from their original state. A null current field counts as a null name, so
    /// an original of "TYPE" with nothing selected counts as modified.
    /// </summary>
    private void UpdateIsModified()
    {
      if (FieldAndUniqueValuesVm == null)
        return;

      if (!string.Equals(FieldAndUniqueValuesVm.OriginallySelectedField, FieldAndUniqueValuesVm.CurrentlySelectedField?.FieldName))
      {
        IsModified = true;
        return;
      }

      if (FieldAndUniqueValuesVm.ValuesDisplaying.CheckboxesAreDifferentState) 
      {
        IsModified = true;
        return;
      }

      IsModified = false;
    }

    /// <summary>
    /// Stores the manager first, because the override below reads SwimlanePropertyManager straight
    /// away.
    /// </summary>
    internal Task InitializeAsync(TimelineSwimlanePropertyManager timelineSwimlanePropertiesManager)
    {
      SwimlanePropertyManager = timelineSwimlanePropertiesManager;
      return InitializeAsync();
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      //Return if no data
      if (SwimlanePropertyManager?.Swimlanes == null || SwimlanePropertyManager.Swimlanes.Count == 0)
        return;

      //Get Swimlane List from passed in data
      if (Data is not { Length: > 1 })
        return;

      if (Data[1] is List<TimelineSwimlane>)
      {
        _timelineSwimlanesFromPageData = Data[1] as List<TimelineSwimlane>;
      }

      if (_timelineSwimlanesFromPageData == null)
        return;

      // Stays false on every early return below, so the page counts as initialized only once the
      // field view model is wired up.
      IsInitialized = false;

      // Category editing is offered only for a single swimlane; for several, IsEnabled is never
      // set here.
      if (!IsSingleSwimlane)
        return;

      //Sync all the map timelines
      var firstTimeline = SwimlanePropertyManager.Timelines[0];
      // The first timeline's map definition must be loadable; a null result throws instead of
      // leaving the page half set up.
      if (await MappingModule.Current.QueryMapDefinitionAsync(firstTimeline.ProjectID, firstTimeline.Map.URI, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None) == null)
        throw new Exception(@"TimelineSwimlaneCategoryDefinitionViewModel - Initialize failed");

      var cimSwimlanes = SwimlanePropertyManager.GetSwimlanesToModify();
      if (cimSwimlanes == null)
        return;

      foreach (var timelineSwimlane in _timelineSwimlanesFromPageData)
      {
        foreach (var cimTimelineSwimlane in cimSwimlanes)
        {
          if (!string.Equals(timelineSwimlane.Id, cimTimelineSwimlane.ID, StringComparison.OrdinalIgnoreCase))
            continue;

          // Get data sources of map member type
          HashSet<string> uris = new HashSet<string>();
          // Collects the distinct map member URIs across all of the lane's layers, so three layers
          // on one map member give a single URI.
          foreach (var layer in cimTimelineSwimlane.Layers)
          {
            foreach (CIMTimelineLaneDataSource ds in layer.DataSources)
            {
              if (ds is CIMTimelineLaneMapMemberDataSource mmds)
                uris.Add(mmds.MapMemberURI);
            }
          }

          var urisList = uris.ToList();

          string dataSource;
          // Only a lane fed by exactly one map member can be edited; a lane with zero or two
          // different members is skipped.
          if (urisList.Count == 1)
            dataSource = urisList[0];
          else
            continue;

          // Each eligible match replaces the view model, so if several lanes qualify, the last
          // one's is kept. Its initialization runs on the QueuedTask thread.
          FieldAndUniqueValuesVm = new FieldsAndUniqueValuesViewModel(dataSource, cimTimelineSwimlane.Layers);
          await QueuedTask.Run(async () =>
          {
            await FieldAndUniqueValuesVm.InitializeAsync();
          });
        }
      }

      // No lane had exactly one map member source, so the page stays disabled.
      if (FieldAndUniqueValuesVm == null)
        return;

      // Subscribed only after the view model has finished initializing; Dispose removes this
      // handler.
      FieldAndUniqueValuesVm.PropertyChanged += FieldAndUniqueValuesVmPropertyChanged;

      IsEnabled = true;
      IsInitialized = true;
    }

    internal Task CommitAsyncInternal()
    {
      return CommitAsync();
    }

    /// <summary>
    /// Only a single swimlane is committed, and only when the field or the checkbox states changed.
    /// Choosing no field leaves just the Leftover layer. A new field rebuilds the layers from the
    /// checked values. The same field applies a diff of additions and removals.
    /// </summary>
    protected override Task CommitAsync()
    {
      if (!IsSingleSwimlane)
        return Task.CompletedTask;

      var cisSwimlanes = SwimlanePropertyManager.GetSwimlanesToModify();
      if (cisSwimlanes == null)
        return Task.CompletedTask;

      foreach (var timelineSwimlane in _timelineSwimlanesFromPageData)
      {
        foreach (var cimTimelineSwimlane in cisSwimlanes)
        {
          if (cimTimelineSwimlane == null || !string.Equals(timelineSwimlane.Id, cimTimelineSwimlane.ID, StringComparison.OrdinalIgnoreCase))
            continue;

          //If there were no changes, continue.
          if (string.Equals(FieldAndUniqueValuesVm.OriginallySelectedField, FieldAndUniqueValuesVm.CurrentlySelectedField?.FieldName) &&
            !(FieldAndUniqueValuesVm.ValuesDisplaying?.CheckboxesAreDifferentState ?? false))
            continue;

          //Get all needed properties
          string dataSource = FieldAndUniqueValuesVm.MapMemberUri;
          // Reuses the lane's Leftover layer if it has one; otherwise it builds one on the view
          // model's map member URI, with the default name and string type.
          var leftoverLane = cimTimelineSwimlane.Layers.FirstOrDefault(x => x.LayerType == TimelineLayerType.Leftover);
          leftoverLane ??= CIMCreationHelpers.GetCIMTimelineLayer(dataSource,
            TimelineLayerType.Leftover, TimelineRes.DefaultLeftoverLaneName, null, esriFieldType.esriFieldTypeString, null);

          //Make Leftover-only layer if none is selected for the category field
          if (FieldAndUniqueValuesVm.CurrentlySelectedField == null || string.Equals(FieldAndUniqueValuesVm.CurrentlySelectedField.FieldName, "<None>"))
          {
            FieldAndUniqueValuesVm.ResetOriginalFieldsAndValues();

            foreach (var dataSourceObject in leftoverLane.DataSources)
            {
              if (dataSourceObject is CIMTimelineLaneMapMemberDataSource mapMemberDataSource)
                mapMemberDataSource.CategoryField = null;
            }

            // Drops every category layer, so the lane keeps only its Leftover layer; the method
            // returns after this first matched lane.
            cimTimelineSwimlane.Layers = new []
            {
              leftoverLane
            };

            SwimlaneModified = true;
            return Task.CompletedTask;
          }

          //Get all of the values
          var categoryField = FieldAndUniqueValuesVm.CurrentlySelectedField.FieldName;
          // Takes every value row in the collection's source, checked or not; the steps below
          // filter on IsChecked, IsInCimLayer and IsInMapMember.
          var valuesVm = FieldAndUniqueValuesVm.ValuesDisplaying.ValuesCollectionView.SourceCollection.Cast<CategoryValueViewModel>().ToList();

          //Set the category field to the Leftover Layer
          if (leftoverLane != null)
          {
            foreach (var dataSourceObject in leftoverLane.DataSources)
            {
              if (dataSourceObject is CIMTimelineLaneMapMemberDataSource mapMemberDataSource)
                mapMemberDataSource.CategoryField = categoryField;
            }
          }

          // Starts from the Leftover layer alone, so in the new-field branch all earlier category
          // layers are discarded.
          List<CIMTimelineLayer> layers = new List<CIMTimelineLayer> { leftoverLane };

          //Adding new category layers
          //All new category layers are added without checking for overlap in cases when the
          //category field is not the originally selected field. (When a new field is selected).
          if (!String.Equals(categoryField, FieldAndUniqueValuesVm.OriginallySelectedField))
          {
            // Each checked value gets a fresh CategoryValue layer, and its ID is stored in LayerId
            // so a later commit can find and remove it.
            foreach (var value in valuesVm.Where(x => x.IsChecked))
            {
              var newLayer = CIMCreationHelpers.GetCIMTimelineLayer(dataSource,
                TimelineLayerType.CategoryValue, value.Name, categoryField, value.FieldType, value.Value);

              layers.Add(newLayer);
              value.IsInCimLayer = true;
              value.LayerId = newLayer.ID;
            }
          }
          else
          {
            // Same field, so only the differences are applied. For example, A checked and already
            // in the CIM stays. B checked, not yet in the CIM but present in the map member, is
            // added. C unchecked but in the CIM is removed by its LayerId.
            List<CategoryValueViewModel> layersToAdd = valuesVm.Where(v => v.IsChecked && !v.IsInCimLayer && v.IsInMapMember).ToList();
            List<CategoryValueViewModel> layersToRemove = valuesVm.Where(v => !v.IsChecked && v.IsInCimLayer).ToList();
            // Starts from the lane's existing layers, so untouched category layers and the
            // existing Leftover layer are kept.
            layers = cimTimelineSwimlane.Layers.ToList();

            foreach (var value in layersToAdd)
            {
              var newLayer = CIMCreationHelpers.GetCIMTimelineLayer(dataSource, 
                TimelineLayerType.CategoryValue, value.Name, categoryField, value.FieldType, value.Value);

              layers.Add(newLayer);
              value.IsInCimLayer = true;
              value.LayerId = newLayer.ID;
            }

            foreach (var uncheckedValue in layersToRemove)
            {
              layers.RemoveAll(x => string.Equals(x.ID, uncheckedValue.LayerId));
              uncheckedValue.IsInCimLayer = false;
            }
          }

          cimTimelineSwimlane.Layers = layers.ToArray();

          SwimlaneModified = true;

          FieldAndUniqueValuesVm.ResetOriginalFieldsAndValues();
        }
      }

      return Task.CompletedTask;
    }
  }
}
