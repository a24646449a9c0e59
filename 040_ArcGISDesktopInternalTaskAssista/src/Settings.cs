/*
 * Snapshots and restores a map's layer and table state together with the wider pane environment.
 * Settings records flags keyed by map member URI and walks into composite layers; its ApplyToMap
 * pushes those flags back in batched updates and rebuilds the table of contents selection.
 * EnvironmentsSettings.CaptureEnvironment records the open and unopened maps and layouts, the
 * active pane, and the active map's selection and Settings. RestoreEnvironment then replays the
 * contents in order, closes the active pane when no active map or layout was captured, and
 * reapplies selections and settings. Until CaptureEnvironment has run, RestoreEnvironment has
 * nothing to replay.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Events;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Each dictionary maps a member URI to one flag. A member appears only in the dictionaries that
  /// fit its type; a standalone table, for example, appears only in editable and highlighted.
  /// </summary>
  internal class Settings
  {
    Dictionary<string, bool> visible;
    Dictionary<string, bool> selectable;
    Dictionary<string, bool> editable;
    Dictionary<string, bool> snappable;
    Dictionary<string, bool> labelled;
    Dictionary<string, bool> highlighted;
    Map map;

    internal Settings(Map map)
    {
      visible = new Dictionary<string, bool>();
      selectable = new Dictionary<string, bool>();
      editable = new Dictionary<string, bool>();
      snappable = new Dictionary<string, bool>();
      labelled = new Dictionary<string, bool>();
      highlighted = new Dictionary<string, bool>();

      this.map = map;
      // With a null map the dictionaries stay empty. ApplyToMap then updates nothing in the map,
      // but its table of contents step still clears the selection.
      if (map == null)
        return;
      // Only top-level layers and tables are listed here. Nested layers are reached through the
      // CompositeLayer recursion in PopulateSettingsFromMapMember.
      foreach (Layer layer in map.Layers)
        PopulateSettingsFromMapMember(layer);
      foreach (StandaloneTable table in map.StandaloneTables)
        PopulateSettingsFromMapMember(table);
    }

    /// <summary>
    /// Adds or overwrites entries for one member, so calling it again for the same URI refreshes
    /// the values instead of throwing on a duplicate key.
    /// </summary>
    internal void PopulateSettingsFromMapMember(MapMember mapMember)
    {
      Layer layer = mapMember as Layer;
      if (layer != null)
      {
        if (!visible.ContainsKey(layer.URI))
          visible.Add(mapMember.URI, layer.IsVisible);
        else
          visible[mapMember.URI] = layer.IsVisible;
        // The FeatureLayer test below is independent of this one, so a layer matching both types
        // gets entries from both blocks.
        var bfl = layer as BasicFeatureLayer;
        if (bfl != null)
        {
          if (!editable.ContainsKey(layer.URI))
            editable.Add(layer.URI, bfl.IsEditable);
          else
            editable[layer.URI] = bfl.IsEditable;
          if (!selectable.ContainsKey(layer.URI))
            selectable.Add(layer.URI, bfl.IsSelectable);
          else
            selectable[layer.URI] = bfl.IsSelectable;
        }
        var fl = layer as FeatureLayer;
        if (fl != null)
        {
          if (!snappable.ContainsKey(layer.URI))
            snappable.Add(layer.URI, fl.IsSnappable);
          else
            snappable[layer.URI] = fl.IsSnappable;
          if (!labelled.ContainsKey(layer.URI))
            labelled.Add(layer.URI, fl.IsLabelVisible);
          else
            labelled[layer.URI] = fl.IsLabelVisible;
        }
      }
      else
      {
        var table = mapMember as StandaloneTable;
        if (table != null)
        {
          if (!editable.ContainsKey(table.URI))
            editable.Add(table.URI, table.IsEditable);
          else
            editable[table.URI] = table.IsEditable;
        }
      }
      // Highlight state is recorded only while a table of contents is active. Otherwise
      // highlighted gets no entry for this member, and ApplyToMap leaves that member's selection
      // as it finds it.
      var myTOC = TaskAssistantModule.MappingInternal.ActiveTOC;
      if (myTOC != null)
      {
        var sl = myTOC.SelectedLayers;
        var st = myTOC.SelectedStandaloneTables;
        var isSelected = sl.Contains(mapMember) || st.Contains(mapMember);
        if (!highlighted.ContainsKey(mapMember.URI))
          highlighted.Add(mapMember.URI, isSelected);
        else
          highlighted[mapMember.URI] = isSelected;
      }
      // Recursion gives every child layer its own entries; the composite itself was recorded
      // above.
      CompositeLayer cl = mapMember as CompositeLayer;
      if (cl != null)
      {
        for (int j = 0; j < cl.Layers.Count; j++)
          PopulateSettingsFromMapMember(cl.Layers[j]);
      }
    }

    /// <summary>
    /// Resolves each recorded URI back to a live member and skips URIs that no longer resolve. It
    /// builds index-aligned member and value lists, so each property is set in one
    /// UpdateMapMemberAsync call: layers[i] gets visibleValues[i].
    /// </summary>
    internal async Task ApplyToMap()
    {
      List<Layer> layers = new List<Layer>();
      List<Layer> snappableLayers = new List<Layer>();
      List<Layer> selectableLayers = new List<Layer>();
      List<MapMember> editableMapMembers = new List<MapMember>();
      List<object> visibleValues = new List<object>();
      List<object> SelectableValues = new List<object>();
      List<object> EditableValues = new List<object>();
      List<object> SnappableValues = new List<object>();
      List<object> LabelValues = new List<object>();

      foreach (var layer in visible)
      {
        Layer lyr = TaskUtil.FindLayerByPath(layer.Key);
        if (lyr == null)
          continue;
        layers.Add(lyr);
        visibleValues.Add(layer.Value);
      }
      foreach (var layer in selectable)
      {
        var bfl = TaskUtil.FindLayerByPath(layer.Key) as BasicFeatureLayer;
        if (bfl == null)
          continue;
        selectableLayers.Add(bfl);
        SelectableValues.Add(layer.Value);
      }
      foreach (var mapMember in editable)
      {
        MapMember mapMember1 = TaskUtil.FindMapMemberByPath(mapMember.Key);
        if (mapMember1 == null)
          continue;
        if ((mapMember1 is StandaloneTable) || (mapMember1 is BasicFeatureLayer))
        {
          editableMapMembers.Add(mapMember1);
          EditableValues.Add(mapMember.Value);
        }
      }
      // Label values are gathered here because PopulateSettingsFromMapMember fills labelled and
      // snappable together for the same FeatureLayer URIs. Every key in snappable is therefore
      // also in labelled.
      foreach (var layer in snappable)
      {
        var fl = TaskUtil.FindLayerByPath(layer.Key) as FeatureLayer;
        if (fl == null)
          continue;
        snappableLayers.Add(fl);
        SnappableValues.Add(layer.Value);
        LabelValues.Add(labelled[layer.Key]);
      }
      var mapInternal = map as IInternalMap;
      if (layers.Count() > 0)
        await mapInternal.UpdateMapMemberAsync(layers.ToArray(), MapMemberEventHint.IsVisible, visibleValues.ToArray(), Progressor.None);
      if (selectableLayers.Count() > 0)
        await mapInternal.UpdateMapMemberAsync(selectableLayers.ToArray(), MapMemberEventHint.IsSelectable, SelectableValues.ToArray(), Progressor.None);
      if (snappableLayers.Count() > 0)
      {
        await mapInternal.UpdateMapMemberAsync(snappableLayers.ToArray(), MapMemberEventHint.IsSnappable, SnappableValues.ToArray(), Progressor.None);
        await mapInternal.UpdateMapMemberAsync(snappableLayers.ToArray(), MapMemberEventHint.IsLabeled, LabelValues.ToArray(), Progressor.None);
      }
      if (editableMapMembers.Count() > 0)
        await mapInternal.UpdateMapMemberAsync(editableMapMembers.ToArray(), MapMemberEventHint.IsEditable, EditableValues.ToArray(), Progressor.None);

      // Starts from the current selection, adds members recorded as highlighted and removes those
      // recorded as not highlighted. For example, a current selection {A} with recorded B=true and
      // A=false becomes {B}.
      var myTOC = TaskAssistantModule.MappingInternal.ActiveTOC;
      if (myTOC != null)
      {
        var selectedLayers = myTOC.SelectedLayers;
        var selectedTables = myTOC.SelectedStandaloneTables;
        var newLayers = new System.Collections.ObjectModel.ObservableCollection<Layer>(selectedLayers.ToList());
        var newTables = new System.Collections.ObjectModel.ObservableCollection<StandaloneTable>(selectedTables.ToList());
        foreach (var hiLight in highlighted)
        {
          var mapChoice = TaskUtil.FindMapMemberByPath(hiLight.Key);
          if (hiLight.Value)
          {
            Layer lyr = mapChoice as Layer;
            if (lyr != null)
            {
              if (!selectedLayers.Contains(mapChoice))
                newLayers.Add(lyr);
            }
            else
            {
              var tbl = mapChoice as StandaloneTable;
              if (tbl != null)
              {
                if (!newTables.Contains(mapChoice))
                  newTables.Add(tbl);
              }
            }
          }
          else if (!hiLight.Value)
          {
            Layer lyr = mapChoice as Layer;
            if (lyr != null)
            {
              if (selectedLayers.Contains(mapChoice))
                newLayers.Remove(lyr);
            }
            else
            {
              var tbl = mapChoice as StandaloneTable;
              if (tbl != null)
              {
                if (newTables.Contains(mapChoice))
                  newTables.Remove(tbl);
              }
            }
          }
        }
        // The selection is cleared first and then the rebuilt collections are selected. When both
        // collections are empty, the selection simply stays cleared.
        myTOC.ClearSelection();
        if (newLayers.Count() > 0)
          myTOC.SelectLayers(newLayers, false);
        if (newTables.Count() > 0)
          myTOC.SelectStandaloneTables(newTables);
      }
    }
  }
  /// <summary>
  /// Each CaptureEnvironment call adds at most one entry to selections and to settings, keyed by
  /// the active map's URI.
  /// </summary>
  internal class EnvironmentsSettings
  {
    Dictionary<string, SelectionSetInternal> selections;
    Dictionary<string, Settings> settings;

    System.Collections.ObjectModel.ObservableCollection<TaskAssistantMapContents> contents;
    /// <summary>
    /// Set when no active map or layout was captured. RestoreEnvironment then closes whatever pane
    /// is active once the contents have been replayed.
    /// </summary>
    bool closeActivePane;

    internal EnvironmentsSettings()
    {
      selections = new Dictionary<string, SelectionSetInternal>();
      settings = new Dictionary<string, Settings>();
      contents = new System.Collections.ObjectModel.ObservableCollection<TaskAssistantMapContents>();
      closeActivePane = false;
    }

    internal async Task CaptureEnvironment()
    {
      // The first list collects keys of map and layout panes that are open. The second collects
      // keys of project maps and layouts that have no open pane.
      List<string> alreadyProcessedMapLayoutKeys = new List<string>();
      List<string> alreadyProcessedKeys = new List<string>();

      // go through the existing panes and add them all
      foreach (var pane in FrameworkApplication.Panes)
      {
        // A pane that is neither a map nor a layout leaves key empty, and the Contains check still
        // lets one empty key into the list.
        string key = "";
        if (pane is IMapPane)
          key = TaskUtil.TranslateURIToKey(pane.ContentID);
        else if (pane is ILayoutPane)
          key = TaskUtil.TranslateURIToKey(pane.ContentID);
        // The Contains check keeps each key once when several panes show the same map or layout.
        if (!alreadyProcessedMapLayoutKeys.Contains(key)) alreadyProcessedMapLayoutKeys.Add(key);
      }

      // go through the project container and add what's left
      foreach (var map in Project.Current.GetMaps().Safe())
      {
        string mapkey = TaskUtil.TranslateURIToKey(map.Path);
        // Only maps without an open pane are added here, since open ones were collected above.
        if (!alreadyProcessedMapLayoutKeys.Contains(mapkey)) alreadyProcessedKeys.Add(mapkey);
      }

      foreach (var layout in Project.Current.GetLayouts().Safe())
      {
        string layoutKey = TaskUtil.TranslateURIToKey(layout.Path);
        if (!alreadyProcessedMapLayoutKeys.Contains(layoutKey)) alreadyProcessedKeys.Add(layoutKey);
      }
      // Open items are passed true and the rest false. An empty list adds no contents entry.
      if (alreadyProcessedMapLayoutKeys.Count > 0)
        contents.Add(new TaskAssistantMapContents(alreadyProcessedMapLayoutKeys, true));
      if (alreadyProcessedKeys.Count > 0)
        contents.Add(new TaskAssistantMapContents(alreadyProcessedKeys, false));

      // Only a map pane's map gets its selection and Settings captured. A layout pane contributes
      // just its URI.
      var activePane = FrameworkApplication.Panes.ActivePane;
      string mapLayoutPaneURI = "";
      if (activePane != null)
      {
        IMapPane asMapPane = activePane as IMapPane;
        if (asMapPane != null)
        {
          // has existing map been saved?
          Map activeMap = asMapPane.MapView?.Map;
          if (activeMap != null)
          {
            mapLayoutPaneURI = activeMap.URI;
            selections[mapLayoutPaneURI] = await SelectionSetInternal.QuerySelection(activeMap, null, "");
            this.settings[mapLayoutPaneURI] = new Settings(activeMap);
          }
        }
        else
        {
          ILayoutPane asLayoutPane = activePane as ILayoutPane;
          if (asLayoutPane!=null)
          {
            // has existing layout been saved?
            var activeLayout = asLayoutPane.LayoutView?.Layout;
            if (activeLayout != null)
            {
              mapLayoutPaneURI = asLayoutPane.LayoutView.Layout.URI;
            }
          }
        }
      }
      // The active map or layout is added last as its own contents entry, so RestoreEnvironment
      // replays it after the others.
      if (!string.IsNullOrEmpty(mapLayoutPaneURI))
      {
        TaskAssistantMap tam = new TaskAssistantMap(TaskUtil.TranslateURIToKey(mapLayoutPaneURI), true);
        TaskAssistantMapContents curTop = new TaskAssistantMapContents();
        curTop.Maps.Add(tam);
        contents.Add(curTop);
      }
      else
        closeActivePane = true;
    }

    /// <summary>
    /// Each contents entry is awaited before the next one starts, so entries run in capture order.
    /// </summary>
    internal async Task RestoreEnvironment()
    {
      foreach (var content in contents)
        await content.Execute();

      // Closing runs after the contents are replayed, so it acts on whichever pane is active once
      // the captured maps and layouts are back.
      if (closeActivePane)
      {
        var activePane = FrameworkApplication.Panes.ActivePane;
        if (activePane != null)
          activePane.Close();
      }
      foreach (var selection in selections)
      {
        var uri = selection.Key;
        var mapSelection = selection.Value;
        // A map that can no longer be found by its URI is skipped, and its selection is not
        // reapplied.
        var map = await TaskAssistantModule.MappingInternal.GetMapAsync(uri);
        if (map != null)
          await mapSelection.Set(false, false);
      }
      foreach (var sett in this.settings)
      {
        var uri = sett.Key;
        var mapSettings = sett.Value;
        // The fetched map serves only as an existence check, because ApplyToMap resolves members
        // by URI through TaskUtil.
        var map = await TaskAssistantModule.MappingInternal.GetMapAsync(uri);
        if (map != null)
          await mapSettings.ApplyToMap();
      }
    }
  }
}
