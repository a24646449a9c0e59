/*
 * Keeps a raster unique value colorizer and this view model's grid of unique value containers in
 * step, in both directions. SyncFromObject reads a colorizer's groups, classes and default color
 * into UniqueValuesCollection, and SyncObject queries the layer's unique values for the selected
 * fields and writes the resulting groups, default label and color, and field name into a
 * colorizer. RefreshUniqueValueCounts runs the same query again and spreads the returned counts
 * over the existing containers, giving unmatched totals to the trailing default row. LegendUpdated
 * and ShowSymbolPickerAsync turn a legend class's group and class index into one selected
 * container through the groups of the collection's default view. Dispose disconnects the commands
 * and empties the collections while holding the two collection locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog.Content;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.PatchShape;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Symbology.Windows;
using ArcGIS.Desktop.Internal.Mapping.Windows.CreateFeatures;
using ArcGIS.Desktop.Internal.Mapping.Windows.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Windows.VectorLayer;
using ArcGIS.Desktop.Internal.Mapping.Windows.VectorLayer.UniqueValue;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  internal partial class UniqueValueColorizerViewModel : ColorizerViewModelBase, ISymbolApply
  {
    /// <summary>
    /// Returns at once if the model is already disposed or was never initialized, and then
    /// base.Dispose is not reached either. Past that check, the command and collection teardown
    /// runs only when garbageCollector is false, and base.Dispose runs last in both cases.
    /// </summary>
    public override void Dispose(bool garbageCollector)
    {
      if (Disposed || !ViewModelInitialized)
        return;

      if (!garbageCollector)
      {
        _addUnlistUniqueValuesCmd.Disconnect();
        _removeUniqueValueCmd.Disconnect();
        _removeAllUniqueValuesCmd.Disconnect();
        _moveSelectedDownCmd.Disconnect();
        _moveSelectedUpCmd.Disconnect();
        _moveSelectedToTopCmd.Disconnect();
        _moveSelectedToBottomCmd.Disconnect();
        _groupValuesCmd.Disconnect();
        _unGroupValuesCmd.Disconnect();
        _symbolPickerCmd.Disconnect();
        _showSymbolSelectorForAllCmd.Disconnect();
        _groupItemHeadingChangedCmd.Disconnect();
        _dataGridSelectedItemsCmd.Disconnect();
        _addValueFieldCmd.Disconnect();
        _moveToExistingHeadingCmd.Disconnect();
        _moveToNewHeadingCmd.Disconnect();
        _advancedPropertiesCmd.Disconnect();
        _flipSymbolCmd.Disconnect();
        _sortValuesCmd.Disconnect();
        _sortLabelsCmd.Disconnect();
        _generateCountCmd.Disconnect();
        _dataGridRowEditingCmd.Disconnect();
        _moveToHeadingDropDownButtonStatusCmd.Disconnect();
        _updateDescriptionCmd.Disconnect();
        _dragDropCmd.Disconnect();
        _editCellLabelCmd.Disconnect();
        _editCellSymbolCmd.Disconnect();
        _showDefaultCmd.Disconnect();
        _showCountColumnCmd.Disconnect();
        _symbolImageClickedCmd.Disconnect();
        _visibilityToggleCmd.Disconnect();
        _visibilityToggleAllCmd.Disconnect();
        _visibilityToggleSelectedCmd.Disconnect();
        _showClassVisibilityInContentsCmd.Disconnect();

        // The single selection is cleared before the collections are emptied, so it never points
        // at a container that has been disposed.
        SelectedUniqueValue = null;

        lock (_selectedValueFieldsCollectionLock)
        {
          // Each field picker is disposed while the lock is held. The Clear of
          // SelectedValueFields, however, is posted to the UI thread and not awaited, so it can
          // run after the lock is released and after the rest of Dispose.
          foreach (UniqueValueFieldPicker item in SelectedValueFields)
            item.Dispose(garbageCollector);

          #region Task - clear SelectedValueFields

          Util.NonAwaitCall(() => Utilities.StartOnUIThread(() =>
          {
            SelectedValueFields.Clear();
          }, DispatcherPriority.Normal), "Dispose");
          #endregion
        }

        lock (_uniqueValueCollectionLock)
        {
          // The CollectionChanged handler is removed before the containers are disposed and
          // cleared, so the handler does not run for every removal made during teardown.
          UniqueValuesCollection.CollectionChanged -= UniqueValuesCollection_CollectionChanged;

          foreach (var value in UniqueValuesCollection)
            value.Dispose(garbageCollector);

          UniqueValuesCollection.Clear();
          SelectedUniqueValues.Clear();
          HeadingsForMove.Clear();
        }

        // These flags go back to their starting values: description and count hidden, default
        // symbol on, sort and flip states unset (null), and the all-other-values count text hidden
        // and empty.
        ShowDescription = false;
        UseDefaultSymbol = true;
        ShowCount = false;
        ValuesColumnSortAscending = null;
        LabelColumnSortAscending = null;
        SymbolColumnFlipped = null;
        ShowAllOtherValuesCountText = false;
        AllOtherValuesCountText = string.Empty;
      }

      base.Dispose(garbageCollector);
    }

    /// <summary>
    /// Returns a completed task on every path. Invalid input makes it return early, and exceptions
    /// are only traced. For example, GroupIndex 1 and ClassIndex 3 select the fourth item of the
    /// second group in the default view.
    /// </summary>
    public override Task LegendUpdated(LegendClass updatedLegendClass, bool background)
    {
      try
      {
        if (updatedLegendClass == null)
          return Task.FromResult(0);

        var uniqueValueView = CollectionViewSource.GetDefaultView(UniqueValuesCollection);
        if (uniqueValueView == null)
          return Task.FromResult(0);

        int groupIndex = updatedLegendClass.GroupIndex;
        int classIndex = updatedLegendClass.ClassIndex;

        // The group index is not range-checked here. An index outside Groups throws, and the catch
        // below only traces it.
        var currentGroup = uniqueValueView.Groups[groupIndex] as CollectionViewGroup;
        if (currentGroup == null)
          return Task.FromResult(0);

        if (classIndex > currentGroup.ItemCount)
          return Task.FromResult(0);

        // The cast gives null for an item that is not a UniqueValueContainer, and the method then
        // returns without changing the selection.
        var thisClass = currentGroup.Items[classIndex] as UniqueValueContainer;
        if (thisClass == null)
          return Task.FromResult(0);

        //deselect the items.  Only the active row should be selected
        foreach (var uniqueValueCtr in SelectedUniqueValues)
          uniqueValueCtr.IsSelected = false;
        SelectedUniqueValues.Clear();

        //now add the item that was updated and selected
        var colorManagementSetting = Utilities.GetColorManagementSettingsFromActiveView(false);
        // The row's image is rebuilt from the legend class with the active view's color management
        // settings.
        thisClass.SymbolImage = updatedLegendClass.GetPatchForColorSettings(colorManagementSetting);
        thisClass.IsSelected = true;
        SelectedUniqueValues.Add(thisClass);

        // SelectedUniqueValue is set after SelectedUniqueValues already holds the row, so both
        // selections refer to the same container.
        SelectedUniqueValue = thisClass;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }

      return Task.FromResult(0);
    }

    /// <summary>
    /// Accepts only a unique value colorizer. Any other colorizer type throws, and the exception's
    /// text is fixed. The returned task is the one from SyncFromObject.
    /// </summary>
    protected override Task RefreshAsync(IInternalBasicRasterLayer layer, CIMRasterColorizer colorizer, bool background = false)
    {
      if (!(colorizer is CIMRasterUniqueValueColorizer))
        throw new Exception(@"StretchColorizerViewModel Refresh failed");
      else
        return SyncFromObject(colorizer as CIMRasterUniqueValueColorizer);
    }
    /// <summary>
    /// Rebuilds the grid from the colorizer in this order: clear, copy the flags and colors, reset
    /// the field picker on the UI thread, add one container per class, then add the default row.
    /// The colorizer passed in can be changed here, because a missing default color or label is
    /// filled in.
    /// </summary>
    private async Task SyncFromObject(CIMRasterUniqueValueColorizer uniqueValueColorizer)
    {
      ICollectionView uniqueValueView = CollectionViewSource.GetDefaultView(UniqueValuesCollection);
      if (uniqueValueView == null)
        throw new Exception("SyncFromObject : CollectionViewSource.GetDefaultView returned null");

      #region clear the container

      SelectedUniqueValue = null;
      UniqueValuesCollection.Clear();
      SelectedUniqueValues.Clear();
      HeadingsForMove.Clear();

      ShowDescription = false;
      UseDefaultSymbol = true;

      #endregion

      // UseDefaultSymbol controls both which group is skipped below and whether a default row is
      // added at the end.
      UseDefaultSymbol = uniqueValueColorizer.UseDefaultColor;
      if (uniqueValueColorizer.ColorRamp != null)
        CurrentColorRamp = new ColorRampItem(uniqueValueColorizer.ColorRamp);

      NoDataColor = uniqueValueColorizer.NoDataColor;

      // Add the first value field
      string label = string.Format(SymbolizerRes.SymbolizerField + " {0}", 1);
      string newValueField = uniqueValueColorizer.FieldName;
      // When the colorizer has no field name, the field comes from SelectUniqueValueField instead.
      if (string.IsNullOrEmpty(newValueField))
        newValueField = await SelectUniqueValueField();

      // The picker list has just been cleared, so SelectedValueFields.Count >= 1 evaluates to
      // false for the one picker added here.
      await Utilities.StartOnUIThread(() =>
      {
        SelectedValueFields.Clear();
        SelectedValueFields.Add(new UniqueValueFieldPicker(SelectedLayer, newValueField, label, this,
            (SelectedValueFields.Count >= 1), true));
      }, DispatcherPriority.Normal);

      var colorManagementSettings = Utilities.GetColorManagementSettingsFromActiveView(false);

      // Load the unique values
      if (uniqueValueColorizer.Groups != null)
      {
        var groupIndex = 0;
        foreach (CIMRasterUniqueValueGroup group in uniqueValueColorizer.Groups)
        {
          // The && short-circuits, so groupIndex only advances while UseDefaultSymbol is true, and
          // that is the only case in which it is read. The post-increment compares the index
          // before adding one. With 3 legend groups, the colorizer group at index 2 is skipped.
          if (UseDefaultSymbol && groupIndex++ == SelectedLayer.LegendGroups.Count - 1)
            continue;

          if (group.Classes != null)
          {
            foreach (CIMRasterUniqueValueClass uniqueValueClass in group.Classes)
            {
              var headings = new ObservableCollection<string>();

              // Each class color is serialized on a QueuedTask and turned into a 20x16 color
              // preview, and that preview becomes the row's 40x40 bitmap.
              var serializedSymbol = await QueuedTask.Run(() => CartoXSerializer.SerializeObject(uniqueValueClass.Color));
              var handle = await MappingModule.Current.GenerateColorPreviewAsync(serializedSymbol, 20, 16);

              // Add to the collection
              var uniqueValue = new UniqueValueContainer(uniqueValueClass.Label,
                  uniqueValueClass.Description,
                  GetUniqueValuesFromCIMRasterUniqueValue(
                      uniqueValueClass),
                  group.Heading,
                  0,
                  BitmapUtil.CreateBitmapFromPatchHandle(handle, false, true, true, 40, 40),
                  null, false, uniqueValueClass.Visible);

              // Rows are added in colorizer order, group by group, and each row carries its
              // group's heading.
              UniqueValuesCollection.Add(uniqueValue);
            }
          }
        }
      }

      // add the default
      if (UseDefaultSymbol)
      {
        // A null default color is replaced on the colorizer itself by black with Alpha 100, so the
        // colorizer object comes back changed.
        if (uniqueValueColorizer.DefaultColor == null)
          uniqueValueColorizer.DefaultColor = new CIMRGBColor
          {
            R = 0,
            G = 0,
            B = 0,
            Alpha = 100
          };

        //Make sure the default label is not null or empty
        if (string.IsNullOrEmpty(uniqueValueColorizer.DefaultLabel))
          uniqueValueColorizer.DefaultLabel = SymbolizerRes.UniqueValueDefaultValue;

        var serializedSymbol = await QueuedTask.Run(() => CartoXSerializer.SerializeObject(uniqueValueColorizer.DefaultColor));
        var handle = await MappingModule.Current.GenerateColorPreviewAsync(serializedSymbol, 20, 16);

        // The default row is added last and flagged Default. Its only FieldValues holds the
        // default label. RefreshUniqueValueCounts expects this row to be the last item of the
        // collection.
        UniqueValuesCollection.Add(new UniqueValueContainer(
            uniqueValueColorizer.DefaultLabel,
            uniqueValueColorizer.DefaultDescription,
            new ObservableCollection<FieldValues>(
                new[] { new FieldValues(new ObservableCollection<string>(new[] { uniqueValueColorizer.DefaultLabel })) }),
            SymbolizerRes.UniqueValueDefaultValue,
            0,
            BitmapUtil.CreateBitmapFromPatchHandle(handle, false, true, true, 40, 40),
            Default: true,
            visible: uniqueValueColorizer.IsDefaultColorVisible));
      }

      ShowClassVisibility = uniqueValueColorizer.ShowClassVisibility;
      // Counts are queried only when the count column is shown. The view is refreshed after that
      // so that grouping and sorting take in the new rows.
      if (ShowCount)
        await RefreshUniqueValueCounts();

      uniqueValueView.Refresh();
    }

    /// <summary>
    /// Writes the unique value query result for the layer into the colorizer passed in. If no field
    /// is selected, it returns after at most setting ColorRamp. Exceptions are traced and
    /// swallowed, so the colorizer can be left partly updated.
    /// </summary>
    private async Task SyncObject(CIMRasterUniqueValueColorizer uniqueValueColorizer)
    {
      try
      {
        if (CurrentColorRamp != null) uniqueValueColorizer.ColorRamp = CurrentColorRamp.ColorRamp;

        var valueFieldsList = new List<string>();

        // The non-empty fields are collected in picker order. All of them go to the query, and
        // only the first becomes FieldName.
        for (int i = 0; i < SelectedValueFields.Count; i++)
        {
          if (!string.IsNullOrEmpty(SelectedValueFields[i].SelectedField))
            valueFieldsList.Add(SelectedValueFields[i].SelectedField);
        }

        if (valueFieldsList.Count == 0) return;
        string selectedField = valueFieldsList[0];

        if (string.IsNullOrEmpty(selectedField))
          return;

        // GenerateAllValues is reset on every sync and becomes true only when the user answers Yes
        // to the prompt. For example, 5000 unique values bring up the prompt, and answering No
        // queries with false.
        GenerateAllValues = false;

        // check ColorRamp for null here

        if (CurrentColorRamp == null)
        {
          // When no ramp is set, the qualitative color ramp from the style resources is loaded and
          // used.
          StyleItemInternal colorRampItem = await ColorHelper.GetColorRampAsync(LocalResources.SymbolRes.ColorRampQualitative);
          CurrentColorRamp = new ColorRampItem(colorRampItem);
        }

        long uniqueValueCount = await MappingModule.QueryLayerUniqueValuesCountAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI,
                                                                                    SelectedLayer.URI, selectedField);
        if (uniqueValueCount > 2048)
        {
          if (DialogManager.ShowMessageBox(SymbolizerRes.UniqueValueColorizer2048LimitWarning,
                                           SymbolizerRes.UniqueValueSymbolizer,
                                           MessageBoxButton.YesNo,
                                           MessageBoxImage.Question) == MessageBoxResult.Yes)
          {
            GenerateAllValues = true;
          }
        }

        var uVResultInt =
            await
                MappingModule.QueryRasterUniqueValuesAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
                                                           CurrentColorRamp.ColorRamp, valueFieldsList.ToArray(), GenerateAllValues);
        if (uVResultInt == null)
          throw new Exception("AddAllUniqueValues : QueryRasterUniqueValuesAsync failed");

        //deselect the items
        foreach (var uvc in SelectedUniqueValues)
          uvc.IsSelected = false;

        // The grid, the selections and the sort states are cleared before the result is parsed.
        // The colorizer's groups are replaced only at the end, once every group has been
        // converted.
        UniqueValuesCollection.Clear();
        SelectedUniqueValues.Clear();
        HeadingsForMove.Clear();

        SelectedUniqueValue = null;
        ValuesColumnSortAscending = null;
        LabelColumnSortAscending = null;
        SymbolColumnFlipped = null;

        var uvGroups = uVResultInt.GetGroups();

        //the number of groups will always be 2.
        if (uvGroups == null || uvGroups.Length != 2)
          throw new Exception("uniqueValueColorizerViewModel Initialize : QueryRasterUniqueValuesAsync failed");

        var uniqueValueList = new List<CIMRasterUniqueValueGroup>();

        foreach (IUniqueValueGroupInterop uvGroup in uvGroups)
        {
          // The single class of the default group does not become a group of its own. Instead it
          // supplies the colorizer's DefaultLabel and DefaultColor.
          if (uvGroup.GetIsDefaultGroup())
          {
            var uvClasses = uvGroup.GetClasses();

            if (uvClasses.Length != 1)
              throw new Exception("uniqueValueColorizerViewModel Initialize : QueryRasterUniqueValuesAsync failed");

            IUniqueValueClassInterop uvClass = uvClasses[0];

            var bitmap = BitmapUtil.CreateBitmapFromBuffer(uvClass.GetBuffer(), uvClass.GetBufferSize());

            uniqueValueColorizer.DefaultLabel = uvClass.GetLabel();
            uniqueValueColorizer.DefaultColor = MappingModule.GetColorFromSymbolXML(uvClass.GetSymbolXML());
          }
          else
          {
            // Each group that is not the default becomes a CIM group with the same heading. Its
            // classes are created visible and editable, each color is parsed from the class's
            // symbol XML, and each value is converted from the interop value.
            var uvGroupCim = new CIMRasterUniqueValueGroup();
            uvGroupCim.Heading = uvGroup.GetHeading();
            var uniqueValueClassList = new List<CIMRasterUniqueValueClass>();

            foreach (IUniqueValueClassInterop uvClass in uvGroup.GetClasses())
            {
              var bitmap = BitmapUtil.CreateBitmapFromBuffer(uvClass.GetBuffer(), uvClass.GetBufferSize());
              var uvClassCim = new CIMRasterUniqueValueClass();
              uvClassCim.Label = uvClass.GetLabel();
              uvClassCim.Color = MappingModule.GetColorFromSymbolXML(uvClass.GetSymbolXML());
              uvClassCim.Visible = true;
              uvClassCim.Editable = true;
              uvClassCim.Values = ColorizerUtils.GetCIMUniqueValueFromUniqueValueInterop(uvClass.GetValue());
              uniqueValueClassList.Add(uvClassCim);
            }

            uvGroupCim.Classes = uniqueValueClassList.ToArray();
            uniqueValueList.Add(uvGroupCim);
          }
        }

        // The groups are copied in query order, and the default group is not among them. FieldName
        // is set last, only after the whole conversion has succeeded.
        uniqueValueColorizer.Groups = new CIMRasterUniqueValueGroup[uniqueValueList.Count];
        for (int i = 0; i < uniqueValueList.Count; i++)
          uniqueValueColorizer.Groups[i] = uniqueValueList[i];

        uniqueValueColorizer.FieldName = selectedField;

      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- SyncObject : SyncObject begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- SyncObject : SyncObject end ---");
      }
    }
    #region external commands

    /// <summary>
    /// Runs the base picker first and then selects the clicked row. Unlike LegendUpdated, invalid
    /// indexes throw here, and the catch only traces them, so the selection can stay cleared.
    /// </summary>
    public override async Task ShowSymbolPickerAsync(LegendClass selectedLegendClass, int symbolIndex = -1)
    {
      await base.ShowSymbolPickerAsync(selectedLegendClass, symbolIndex);

      try
      {
        if (!IsDataGridInitialized())
          return;

        //deselect the items
        foreach (var uvc in SelectedUniqueValues)
          uvc.IsSelected = false;
        SelectedUniqueValues.Clear();

        // Select the item that was clicked - to reset for a write
        int groupIndex = selectedLegendClass.GroupIndex;
        int classIndex = selectedLegendClass.ClassIndex;

        var uniqueValueView = CollectionViewSource.GetDefaultView(UniqueValuesCollection);
        if (uniqueValueView == null)
          throw new Exception("ShowSymbolPickerAsync : CollectionViewSource.GetDefaultView returned null");

        // The group index must be below Groups.Count and the class index below the group's
        // ItemCount. For example, ClassIndex 4 in a group of 4 items throws.
        if (groupIndex >= uniqueValueView.Groups.Count)
          throw new Exception("ShowSymbolPickerAsync : CollectionViewSource invalid index");

        var currentGroup = uniqueValueView.Groups[groupIndex] as CollectionViewGroup;
        if (currentGroup == null)
          throw new Exception("ShowSymbolPickerAsync : CollectionViewSource currentGroup is null");

        if (classIndex >= currentGroup.ItemCount)
          throw new Exception("ShowSymbolPickerAsync : CollectionViewSource invalid index");

        var uniqueValueCR = currentGroup.Items[classIndex] as UniqueValueContainer;

        //now add the item that was updated and selected
        SelectedUniqueValues.Clear();
        uniqueValueCR.IsSelected = true;
        SelectedUniqueValues.Add(uniqueValueCR);

        SelectedUniqueValue = uniqueValueCR;

        #region record the containers to be updated upon return from the style picker pane

        // _updatedUniqueValues is reset so that it holds only this row.
        _updatedUniqueValues.Clear();
        _updatedUniqueValues.Add(uniqueValueCR);
        #endregion
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- ShowSymbolPickerAsync : ShowSymbolPickerAsync begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- ShowSymbolPickerAsync : ShowSymbolPickerAsync end ---");
      }
    }
    #endregion

    #region helper methods

    /// <summary>
    /// Queries the unique values again and writes counts into the containers as text. The loading
    /// flag is turned on before the query and turned off in finally. If any step fails, the content
    /// provider flags are set with the error text, and CountGenerated keeps its old value.
    /// </summary>
    internal async Task RefreshUniqueValueCounts()
    {
      try
      {
        if (!(SelectedLayer is IInternalBasicRasterLayer layer))
          throw new Exception("RefreshUniqueValueCounts : SelectedLayer is not a raster layer");
        if (!(await layer.GetColorizerAsync(false) is CIMRasterUniqueValueColorizer uniqueValueColorizer))
          throw new Exception("RefreshUniqueValueCounts : Unique value symbolizer is null");

        // Clear the group column visibility so it doesn't display as the column resizes
        // Re-show it once refreshes are done
        SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);

        List<string> valueFieldsList = new List<string>();

        for (int i = 0; i < SelectedValueFields.Count; i++)
        {
          if (!string.IsNullOrEmpty(SelectedValueFields[i].SelectedField))
            valueFieldsList.Add(SelectedValueFields[i].SelectedField);
        }

        // No color ramp is passed, because only the counts of the result are read.
        // GenerateAllValues keeps the choice made in SyncObject.
        var uVResultInt = await MappingModule.QueryRasterUniqueValuesAsync(
                                                                           SelectedLayer.ProjectID,
                                                                           SelectedLayer.Map.URI,
                                                                           SelectedLayer.URI,
                                                                           null,
                                                                           valueFieldsList.ToArray(),
                                                                           GenerateAllValues);
        if (uVResultInt == null)
          throw new Exception("RefreshUniqueValueCounts : QueryUniqueValueCountsAsync failed");

        //reset the counts
        foreach (var uvc in UniqueValuesCollection)
          uvc.Count = "?";

        var uvGroups = uVResultInt.GetGroups();

        //the number of groups will always be 2.
        if (uvGroups == null || uvGroups.Length != 2)
          throw new Exception("uniqueValueColorizerViewModel Initialize : QueryRasterUniqueValuesAsync failed");

        // Counts are keyed by the first FieldValues of each result class, and keys are matched by
        // FieldValues equality. Results with the same key are added together, so counts of 10 and
        // 5 give 15.
        var countLookup = new Dictionary<FieldValues, long>();

        // Iterate through all of the results and construct the counts for the classes
        foreach (IUniqueValueGroupInterop uvGroup in uvGroups)
        {
          foreach (IUniqueValueClassInterop uvClass in uvGroup.GetClasses())
          {
            long count = 0;
            var values = SymbolizerUtils.GetUniqueValuesFromUniqueValueInterop(uvClass.GetValue(), null);
            if (countLookup.TryGetValue(values[0], out count))
            {
              countLookup.TryGetValue(values[0], out count);
              countLookup[values[0]] = count + uvClass.GetCount();
            }
            else
              countLookup.Add(values[0], uvClass.GetCount());
          }
        }

        // Add up the counts for any multifield values
        foreach (var val in UniqueValuesCollection)
        {
          if (val.Value != null)
          {
            foreach (FieldValues item in val.Value)
            {
              if (countLookup.ContainsKey(item))
              {
                long count = 0;
                countLookup.TryGetValue(item, out count);
                //if val.Count is "?", no count has been added to the container yet
                if (val.Count == "?")
                  val.Count = Convert.ToString(count);
                else
                {
                  long existingCount = Convert.ToInt64(val.Count);
                  existingCount += count;
                  val.Count = Convert.ToString(existingCount);
                }

                countLookup.Remove(item);
              }
            }
          }
        }

        // The counts still in the lookup matched no row. Their sum goes to the last row when the
        // default symbol is used, and it always goes to the all-other-values text.
        long sum = 0;
        foreach (long count in countLookup.Values)
          sum += count;

        if (UseDefaultSymbol)
          UniqueValuesCollection[UniqueValuesCollection.Count - 1].Count = Convert.ToString(sum);

        UpdateAllOtherValuesCountText(Convert.ToString(sum));

        CountGenerated = true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(@"--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- Symbology dock pane : end ---");

        // A failure sets the content provider flags with the error text for refreshing counts.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, true,
                                                              RasterLayerRes.ErrorRefreshingCounts, false, null);
      }
      finally
      {
        SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, false);
      }
    }

    #endregion
  }
}
