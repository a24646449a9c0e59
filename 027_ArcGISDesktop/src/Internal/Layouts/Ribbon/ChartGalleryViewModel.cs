/*
 * Builds a ribbon gallery of the charts defined on the layers and standalone tables of the active
 * layout view's default map frame, and turns a click into chart-frame creation. Opening the
 * drop-down records the default map frame in a static field and collects items on the queued task
 * thread. When nothing is found, it marks the load as failed and shows a message. A click stores a
 * ChartFrameInfo in NewChartFrameTool.Info and makes the new chart frame tool current.
 * GetDefaultInfo runs the same search synchronously on its caller's thread and picks the first
 * chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Gallery entry that also carries the map member owning the chart and the chart's name, which
  /// OnClick needs to build the ChartFrameInfo.
  /// </summary>
  internal class ChartGalleryItem : GalleryItem
  {
    internal ChartGalleryItem(string text, ImageSource image, string toolTip, string group,
      MapMember mapMember, string chartName)
      : base(text, image, toolTip, group)
    {
      MapMember = mapMember;
      ChartName = chartName;
    }

    internal MapMember MapMember { get; private set; }
    internal string ChartName { get; private set; }
  }
  internal partial class ChartGalleryViewModel : Gallery
  {
    #region Constructor
    internal ChartGalleryViewModel()
      : base()
    {
      AlwaysFireOnClick = true;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Static, so it is shared by all instances; it is set when the drop-down opens and read by
    /// OnClick for the map frame name.
    /// </summary>
    private static MapFrame _defaultMapFrame = null;
    protected async override void OnDropDownOpened()
    {
      base.OnDropDownOpened();
      _defaultMapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
      await CreateGalleryItemsAsync();
      // With no items, the message tells a layout that has some map frame but no charts apart from
      // a layout with no map frame at all.
      if (ItemCollection == null || ItemCollection.Count < 1)
      {
        HasFailedToLoadItems = true;
        // Comparing with true turns a null from any missing link in the chain into false, which
        // selects ChartsMissingNoMapFrame.
        LoadingMessage = LayoutsModule.ActiveLayoutView?.Layout?.GetFlattenedElements()?.OfType<MapFrame>()?.Any() == true
        ? Resources.ChartsMissing : Resources.ChartsMissingNoMapFrame;
      }
    }

    protected override void OnClick(GalleryItem item)
    {
      // Items of any other gallery item type are ignored.
      if (!(item is ChartGalleryItem chartItem))
        return;
      // If no default map frame was recorded, the map frame name passed is null.
      NewChartFrameTool.Info = new ChartFrameInfo(_defaultMapFrame?.Name, chartItem.MapMember.URI, chartItem.ChartName);
      FrameworkApplication.CurrentTool = @"esri_layouts_newChartFrameTool";
    }
    #endregion

    #region Private Methods 

    private async Task CreateGalleryItemsAsync()
    {
      // Read again here so that the search and OnClick use the current default map frame.
      _defaultMapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
      var galleryItemList = await FindChartsAsync();
      // An empty result clears any items left from an earlier open rather than keeping stale
      // charts.
      if (galleryItemList == null || !galleryItemList.Any())
      {
        Clear();
        return;
      }
      // A gallery that already has items is refreshed with CopyFrom; an empty one is filled item
      // by item.
      if (ItemCollection != null && ItemCollection.Any())
        CopyFrom(galleryItemList);
      else
      {
        foreach (var item in galleryItemList)
          Add(item);
      }
    }

    /// <summary>
    /// Returns the first chart found, paired with the map frame that shows its owner's map on the
    /// active layout. With no charts, it falls back to the default map frame name and null chart
    /// fields.
    /// </summary>
    internal static ChartFrameInfo GetDefaultInfo()
    {
      var galleryItemList = FindCharts();
      if (galleryItemList == null || !galleryItemList.Any())
        return new ChartFrameInfo(LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name, null, null);
      var first = galleryItemList.FirstOrDefault();
      // FindMapFrame may return null, which leaves the map frame name null.
      return new ChartFrameInfo(MapFrame.FindMapFrame(LayoutsModule.ActiveLayoutView?.Layout, first.MapMember?.Map)?.Name, first.MapMember.URI, first.ChartName);
    }

    private static Task<List<ChartGalleryItem>> FindChartsAsync()
    {
      // QueuedTask.Run puts the search on the thread that FindCharts checks for with
      // EnsureCIMThread.
      return QueuedTask.Run<List<ChartGalleryItem>>(() => { return FindCharts(); });
    }

    private static List<ChartGalleryItem> FindCharts()
    {
      LayoutUtil.EnsureCIMThread();
      var list = new List<ChartGalleryItem>();
      var mf = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
      var layers = mf?.Map?.GetLayersAsFlattenedList();
      var tables = mf?.Map?.GetStandaloneTablesAsFlattenedList();

      // With no default map frame or no map, both lists are null and an empty list is returned,
      // never null.
      if (layers == null && tables == null)
        return list;

      if (layers != null)
      {
        foreach (var layer in layers)
        {
          var charts = ChartFrame.GetCIMCharts(layer);
          if (charts != null && charts.Length >= 1)
          {
            foreach (var chart in charts)
            {
              // Each chart becomes one item: its title as text, its image, its name as tooltip,
              // and the layer name as group, so items are grouped by layer.
              list.Add(new ChartGalleryItem(ChartFrame.GetTitle(chart), ChartFrame.GetImageUriPath(chart, false), chart.Name,
                layer.Name, layer, chart.Name));
            }
          }
        }
      }

      if (tables != null)
      {
        foreach (StandaloneTable table in tables)
        {
          var charts = ChartFrame.GetCIMCharts(table);
          if (charts != null && charts.Length >= 1)
          {
            foreach (var chart in charts)
            {
              // Same mapping as for layers, with the table name as the group.
              list.Add(new ChartGalleryItem(ChartFrame.GetTitle(chart), ChartFrame.GetImageUriPath(chart, false), chart.Name,
                table.Name, table, chart.Name));
            }
          }
        }
      }
      return list;
    }
    #endregion
  }
}
