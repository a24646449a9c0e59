/*
 * Three ribbon combo boxes drive range filtering and symbol sizing for the space-time cube of the
 * most recently selected feature layer. Each resolves that layer's view model from the module
 * cache by layer URI, builds and caches it with STCUtilities.GetCurrentCubeVM when absent, and
 * pushes user selections back into it. The range variable list is refilled from the view model's
 * RangeItems, while the range extent and symbol size lists hold two fixed entries addressed by
 * index. Refreshes come from layer selection changes, UpdateValues calls, and OnUpdate polling,
 * which also sets each control's enabled state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Animation;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using Geodatabase = ArcGIS.Core.Data.Geodatabase;

namespace ArcGIS.Desktop.SpaceTimeCube
{
  internal class STCComboboxRange : ComboBox, ISTCControlInformation
  {

    /// <summary>
    /// Last resolved view model; OnUpdate keeps the old one when the current layer has no cached
    /// entry.
    /// </summary>
    private SpaceTimeCubeViewModel _stcVM;


    public STCComboboxRange()
    {
      SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayers_CollectionChanged;
      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
      SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
      UpdateValues();
    }
    private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
    {

    }


    /// <summary>
    /// UpdateVariables is async void, so the queued task finishes at its first await and does not
    /// wait for the list to be refilled.
    /// </summary>
    private async void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var layer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;

      var feaLayer = layer as FeatureLayer;
      if (feaLayer == null) return;
      await QueuedTask.Run(() =>
      {
        {
          UpdateVariables(feaLayer);
        }
        ;
      }
        );
    }

    private async void UpdateVariables(FeatureLayer feaLayer)
    {
      // On a cache miss a new view model is built and cached only when one is produced; _stcVM
      // takes the result even when it is null.
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM == null)
      {
        var stcVM1 = await STCUtilities.GetCurrentCubeVM(feaLayer);
        if (stcVM1 != null)
        {
          SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcVM1);
        }
        _stcVM = stcVM1;
      }
      else
      {
        _stcVM = stcVM;
      }
      if (_stcVM != null)
      {
        Enabled = true;

        // The list is cleared before UpdateRangeItems completes, so it stays empty while the items
        // are recomputed.
        Clear();
        await _stcVM.UpdateRangeItems();
        RangeItem selecteditem = null;
        try
        {
          // Items are matched to the view model's current range item by field name, so a different
          // RangeItem instance for the same field still counts as current. An exception in the
          // loop is swallowed and keeps the items already added.
          foreach (var item in _stcVM.RangeItems)
          {
            Add(item);
            if (_stcVM.SelectedRangeItem != null && _stcVM.SelectedRangeItem.Field.Name == item.Field.Name)
              selecteditem = item;
          }
        }
        catch { }
        // If setting SelectedItem raises OnSelectionChange, a reselected field X leaves the view
        // model alone, while with no previous selection the first item is stored and SetRange
        // runs.
        if (selecteditem != null)
        {
          SelectedItem = selecteditem;
        }
        else if (this.ItemCollection.Any())
        {
          this.SelectedItem = this.ItemCollection[0];
        }
      }

    }

    protected override void OnDropDownOpened()
    {
      // The list is rebuilt from the view model each time the drop-down opens.
      UpdateValues();
    }

    public string GetRefenceName()
    {
      return "esri_spacetimecube_rangeVariable";
    }

    public void UpdateValues()
    {

      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      UpdateVariables(feaLayer);
    }

    protected override void OnSelectionChange(object item)
    {
      if (item == null)
        return;

      var t = (RangeItem)item;
      if (t == null) return;

      // Field names are compared through null propagation, so two items without a field count as
      // equal and cause no SetRange.
      if (t.Field?.Name != _stcVM.SelectedRangeItem?.Field?.Name)
      {
        _stcVM.SelectedRangeItem = t;
        _stcVM.SetRange();
      }
    }

    protected override void OnUpdate()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM != null)
      {
        _stcVM = stcVM;
      }
      if (_stcVM != null)
      {
        Enabled = false;
        // Enabled only while EnabledRange is true; a null value counts as off.
        if (_stcVM.EnabledRange.GetValueOrDefault())
        {
          Enabled = true;
        }
      }
      else
      {
        Enabled = false;
      }
      base.OnUpdate();
    }

  }

  internal class STCComboboxRangeExtent : ComboBox, ISTCControlInformation
  {
    private SpaceTimeCubeViewModel _stcVM;


    public STCComboboxRangeExtent()
    {
      SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayers_CollectionChanged;
      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
      SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
      // Entry order is fixed: ThisLayer is index 0 and Allvisiblerangeenableddata index 1,
      // matching the numbers written to RangeExtentSelectedIndex in OnSelectionChange and read
      // back in OnUpdate.
      Add(new GenericItem(GenericOptions.ThisLayer, null, "", ""));
      Add(new GenericItem(GenericOptions.Allvisiblerangeenableddata, null, "", ""));
      UpdateValues();
    }
    private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
    {

    }


    /// <summary>
    /// Unlike the range variable list, this calls UpdateVariables directly, not through
    /// QueuedTask.Run.
    /// </summary>
    private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null) return;
      UpdateVariables(feaLayer);

    }

    private async void UpdateVariables(FeatureLayer feaLayer)
    {
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM == null)
      {
        var stcVM1 = await STCUtilities.GetCurrentCubeVM(feaLayer);
        if (stcVM1 != null)
        {
          SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcVM1);
        }
        _stcVM = stcVM1;
        // The stored extent choice is restored only for a newly built view model and only when it
        // is not -1; a cached view model's index is applied by OnUpdate.
        if (stcVM1 != null && stcVM1.RangeExtentSelectedIndex != -1)
        {
          SelectedIndex = stcVM1.RangeExtentSelectedIndex;
        }

      }
      else
      {
        _stcVM = stcVM;
      }

    }
    protected override void OnSelectionChange(object item)
    {
      if (item == null)
        return;

      var t = (GenericItem)item;
      if (t != null)
      {
        var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
        if (feaLayer == null) return;
        // The view model is looked up again from the cache rather than taken from _stcVM, so a
        // choice is stored only for a cube already cached for the current layer.
        var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
        if (stcVM == null)
          return;
        if (t.Option == GenericOptions.ThisLayer)
        {
          stcVM.RangeExtentSelectedIndex = 0;
        }
        if (t.Option == GenericOptions.Allvisiblerangeenableddata)
        {
          stcVM.RangeExtentSelectedIndex = 1;
        }
      }

    }


    public string GetRefenceName()
    {
      return "esri_spacetimecube_rangeExtent";
    }

    public void UpdateValues()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      UpdateVariables(feaLayer);
    }

    protected override void OnUpdate()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM != null)
      {
        _stcVM = stcVM;
      }
      if (stcVM != null)
      {
        Enabled = false;
        // While the range is enabled, each poll reapplies the view model's stored index, so the
        // shown entry follows the view model.
        if (stcVM.EnabledRange.GetValueOrDefault())
        {
          SelectedIndex = stcVM.RangeExtentSelectedIndex;
          Enabled = true;
        }
      }
      else
      {
        Enabled = false;
      }
      base.OnUpdate();
    }

  }

  internal class STCComboboxSymbolSize : ComboBox, ISTCControlInformation
  {
    private SpaceTimeCubeViewModel _stcVM;

    public STCComboboxSymbolSize()
    {
      SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayers_CollectionChanged;
      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);

      // ScreenSpace is index 0 and RealWorld index 1; SymboSizeSelectedIndex is an index into this
      // order.
      Add(new GenericItem(GenericOptions.ScreenSpace, null, "", ""));
      Add(new GenericItem(GenericOptions.RealWorld, null, "", ""));
      UpdateCombo();

      SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);

    }

    private async void UpdateVariables(FeatureLayer feaLayer)
    {
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM == null)
      {
        stcVM = await STCUtilities.GetCurrentCubeVM(feaLayer);
        if (stcVM != null)
        {
          SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcVM);
        }
      }
      // If no view model is found, the control keeps its enabled state and selection, and _stcVM
      // becomes null.
      if (stcVM != null)
      {
        // Symbol size applies only to point layers whose view model is a CubeViewModel. The stored
        // index is used only when it lies from 0 to Count-1; for example, a stored 2 with two
        // entries gives -1, an empty selection.
        if (feaLayer.ShapeType == mitaDorType.mitaDorPoint && stcVM is CubeViewModel)
        {
          Enabled = true;
          if (stcVM.SymboSizeSelectedIndex >= 0 && stcVM.SymboSizeSelectedIndex < this.ItemCollection.Count())
            SelectedIndex = stcVM.SymboSizeSelectedIndex;
          else
            SelectedIndex = -1;
        }
        else
        {
          SelectedIndex = -1;
          Enabled = false;
        }
      }
      _stcVM = stcVM;

    }
    protected override void OnSelectionChange(object item)
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      { return; }
      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);

      if (item == null || stcVM == null)
        return;

      var t = (GenericItem)item;
      // Only a changed index is stored and triggers RenderThematicMap(false), so reapplying the
      // same index from UpdateVariables causes no redraw.
      if (stcVM.SymboSizeSelectedIndex != SelectedIndex)
      {
        stcVM.SymboSizeSelectedIndex = SelectedIndex;
        stcVM.RenderThematicMap(false);
      }
    }

    private void UpdateCombo(bool force = false)
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      // Non-point layers are disabled here without resolving a view model.
      if (feaLayer.ShapeType != mitaDorType.mitaDorPoint)
      {
        this.SelectedIndex = -1;
        Enabled = false;
        return;
      }
      UpdateVariables(feaLayer);
    }


    private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
    {

    }


    private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      UpdateCombo();
    }

    public string GetRefenceName()
    {
      return "esri_spacetimecube_symbolSize";
    }

    public void UpdateValues()
    {
      UpdateCombo(true);
    }


  }
}
