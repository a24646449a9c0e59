/*
 * Keeps layout data frames in step with the maps, layers, standalone tables and charts they draw
 * from. Connect registers four handlers for removal and chart events, and Disconnect drops them.
 * Each removal handler walks every layout in LayoutsModule.Layouts and collects the chart, table
 * and profile frames that point at the departing item. It groups those frames by layout and passes
 * the whole batch to DeleteElements. A chart event can also add a chart frame through the ribbon's
 * chart gallery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Element = ArcGIS.Desktop.Layouts.Element;
using System.Threading.Tasks;
using Layout = ArcGIS.Desktop.Layouts.Layout;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Holds no state of its own. All work happens in the handlers that Connect registers, so an
  /// instance does nothing until Connect is called.
  /// </summary>
  internal class DataElementUpdater
  {
    internal DataElementUpdater() { }

    #region Subscription
    /// <summary>
    /// Registers the four handlers. Disconnect undoes each registration, so the two are meant to be
    /// called as a pair.
    /// </summary>
    internal void Connect()
    {
      ArcGIS.Desktop.Internal.Mapping.ChartEvent.Subscribe(OnChartEvent, false);
      LayersRemovingEvent.Subscribe(OnRemovingLayers);
      StandaloneTablesRemovingEvent.Subscribe(OnRemovingStandaloneTables);
      MapRemovingEvent.Subscribe(OnRemovingMap);
    }

    internal void Disconnect()
    {
      ChartEvent.Unsubscribe(OnChartEvent);
      LayersRemovingEvent.Unsubscribe(OnRemovingLayers);
      StandaloneTablesRemovingEvent.Unsubscribe(OnRemovingStandaloneTables);
      MapRemovingEvent.Unsubscribe(OnRemovingMap);
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Deletes chart, table and profile frames whose own Map has the URI given by MapPath. Every
    /// path returns an already completed task, because all the scanning before DeleteElements is
    /// synchronous.
    /// </summary>
    private  Task OnRemovingMap(MapRemovingEventArgs obj)
    {
      if (Project.Current == null)
        return System.Threading.Tasks.Task.FromResult(0);

      // Checking for an empty MapPath also means a frame with no Map, whose URI is null, can never
      // match below.
      if (string.IsNullOrEmpty(obj.MapPath))
        return System.Threading.Tasks.Task.FromResult(0);

      // Each entry pairs a layout with the frames to delete from it. Layouts with no matches are
      // left out, so DeleteElements only touches layouts that change.
      var delete = new List<Tuple<Layout, Element[]>>();
      foreach (var layout in LayoutsModule.Layouts)
      {
        List<ArcGIS.Desktop.Layouts.Element> dataGroup = new List<Element>();
        var charts = layout.GetFlattenedElements<ChartFrame>();
        var tables = layout.GetFlattenedElements<TableFrame>();
        var profiles = layout.GetFlattenedElements<ProfileFrame>();

        //Charts
        if (charts != null)
        {
          foreach (var chart in charts)
          {
            if (chart.Map?.URI == obj.MapPath)
            {
              dataGroup.Add(chart);
            }
          }
        }

        //Tables
        if (tables != null)
        {
          foreach (var tab in tables)
          {
            if (tab.Map?.URI == obj.MapPath)
            {
              dataGroup.Add(tab);
            }
          }
        }

        //Profiles
        if (profiles != null)
        {
          foreach (var profile in profiles)
          {
            if (profile.Map?.URI == obj.MapPath)
            {
              dataGroup.Add(profile);
            }
          }
        }

        if (dataGroup.Count > 0)
        {
          delete.Add(new Tuple<Layout, Element[]>(layout, dataGroup.ToArray()));
        }
      }

      if (delete.Count > 0)
      {
        DeleteElements(delete);
      }

      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Does the same scan as OnRemovingMap but matches each removed table by member URI: charts by
    /// MapMemberUri, table frames by their CIM MapMemberURI, and profile frames by OISLayerURI. The
    /// three frame lists are fetched once per layout and reused for every table in obj.Tables.
    /// </summary>
    private Task OnRemovingStandaloneTables(StandaloneTablesRemovingEventArgs obj)
    {
      if (Project.Current == null)
        return System.Threading.Tasks.Task.FromResult(0);

      if (obj.Tables == null)
        return System.Threading.Tasks.Task.FromResult(0);

      var delete = new List<Tuple<Layout, Element[]>>();
      foreach (var layout in LayoutsModule.Layouts)
      {
        List<ArcGIS.Desktop.Layouts.Element> dataGroup = new List<Element>();
        var charts = layout.GetFlattenedElements<ChartFrame>();
        var tables = layout.GetFlattenedElements<TableFrame>();
        var profiles = layout.GetFlattenedElements<ProfileFrame>();

        // remove layout elements associated with these tables
        foreach (var table in obj.Tables)
        {
          //Charts
          if (charts != null)
          {
            foreach (var chart in charts)
            {
              if (chart.MapMemberUri == table?.URI)
              {
                dataGroup.Add(chart);
              }
            }
          }

          //Tables
          if (tables != null)
          {
            foreach (var tab in tables)
            {
              if (tab.CIMTableFrame?.MapMemberURI == table?.URI)
              {
                dataGroup.Add(tab);
              }
            }
          }

          //Profiles
          if (profiles != null)
          {
            foreach (var profile in profiles)
            {
              if (profile.CIMProfileFrame?.OISLayerURI == table?.URI)
              {
                dataGroup.Add(profile);
              }
            }
          }
        }
        if (dataGroup.Count > 0)
        {
          delete.Add(new Tuple<Layout, Element[]>(layout, dataGroup.ToArray()));
        }
      }
      if (delete.Count > 0)
      {
        DeleteElements(delete);
      }

      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Mirrors OnRemovingStandaloneTables for removed layers and uses the same three URI fields. A
    /// frame tied to any layer in obj.Layers is deleted.
    /// </summary>
    private Task OnRemovingLayers(LayersRemovingEventArgs obj)
    {
      if (Project.Current == null)
        return System.Threading.Tasks.Task.FromResult(0);

      if (obj.Layers == null)
        return System.Threading.Tasks.Task.FromResult(0);

      var delete = new List<Tuple<Layout, Element[]>>();
      foreach (var layout in LayoutsModule.Layouts)
      {
        List<Element> dataGroup = new List<Element>();
        var charts = layout.GetFlattenedElements<ChartFrame>();
        var tables = layout.GetFlattenedElements<TableFrame>();
        var profiles = layout.GetFlattenedElements<ProfileFrame>();

        // remove any layout elements associated with any of these map layers
        foreach (var layer in obj.Layers)
        {
          //Charts
          if (charts != null)
          {
            foreach (var chart in charts)
            {
              if (chart.MapMemberUri == layer?.URI)
              {
                dataGroup.Add(chart);
              }
            }
          }

          //Tables
          if (tables != null)
          {
            foreach (var tab in tables)
            {
              if (tab.CIMTableFrame?.MapMemberURI == layer?.URI)
              {
                dataGroup.Add(tab);
              }
            }
          }

          //Profiles
          if (profiles != null)
          {
            foreach (var profile in profiles)
            {
              if (profile.CIMProfileFrame?.OISLayerURI == layer?.URI)
              {
                dataGroup.Add(profile);
              }
            }
          }
        }

        if (dataGroup.Count > 0)
        {
          delete.Add(new Tuple<Layout, Element[]>(layout, dataGroup.ToArray()));
        }
      }

      if (delete.Count > 0)
      {
        DeleteElements(delete);
      }

      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// AddToLayout adds a chart frame through the gallery only when the map member still resolves.
    /// Removed removes frames matching both the member URI and the chart name, so other charts on
    /// the same layer stay.
    /// </summary>
    private async void OnChartEvent(ChartEventArgs e)
    {
      if (e != null && e.Hint == ChartEventArgs.ChartEventHint.AddToLayout)
      {
        //Create new instances of Chart Frame for each Layout
        MapMember layer = await LayoutsModule.MappingInternal.GetMapMemberAsync(e.MapMemberUri);
        if (layer != null)
          await Ribbon.ChartGalleryViewModel.CreateChartAsync(layer, e.ChartName);
      }
      else if (e != null && e.Hint == ChartEventArgs.ChartEventHint.Removed)
      {
        // Unlike AddToLayout, removal needs an open project, because it walks the project's
        // layouts.
        if (Project.Current == null)
          return;

        //Delete chart Frame instances for each layout.
        var deleteGroup = new List<Tuple<Layout, Element[]>>();
        // Each layout gets its own list, so a chart shown on three layouts produces three entries
        // and is removed from all of them.
        foreach (var layout in LayoutsModule.Layouts)
        {
          var dataGroup = new List<ChartFrame>();
          var charts = layout.GetFlattenedElements<ChartFrame>();

          foreach (var chart in charts)
          {
            if (chart.MapMemberUri == e.MapMemberUri && chart.ChartName == e.ChartName)
            {
              dataGroup.Add(chart);
            }
          }

          if (dataGroup.Count > 0)
          {
            deleteGroup.Add(new Tuple<Layout, Element[]>(layout, dataGroup.ToArray()));
          }
        }

        if (deleteGroup.Count > 0)
        {
          DeleteElements(deleteGroup);
        }
      }
    }
    #endregion

    #region Utilities

    /// <summary>
    /// Method to delete the elements in the group
    /// </summary>
    /// <param name="deletions"></param>
    private async void DeleteElements(List<Tuple<Layout, Element[]>> deletions)
    {
      // Null or empty input does nothing.
      if (deletions == null || deletions.Count < 1)
        return;

      // Each layout's frames go to the service in one call, and that call is awaited before the
      // next layout starts. Because the method is async void, the handlers that call it return
      // without waiting for these deletions.
      foreach (var d in deletions)
      {
        await ChartFrame.DeleteChartOrTableFramesAsync(d.Item1, d.Item2);
      }
    }
    #endregion
  }
}
