using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  #region SAFP Gallery Buttons

  /// <summary>
  /// Gallery button for propagating selection from link charts.
  /// </summary>
  internal class PropagateSelectionFromLCGalleryViewModel : PropagateSelectionGalleryViewModel
  {
    public PropagateSelectionFromLCGalleryViewModel()
      : base("Propagate_From_LC")
    {
      // The gallery type picks which source the base class propagates from; each subclass differs
      // only in this and its ID.
      this.selType = MapGalleryType.PropagateFromLC;
    }
  }

  /// <summary>
  /// Gallery button for propagating selection from knowledge graph maps.
  /// </summary>
  internal class PropagateSelectionFromKGMapGalleryViewModel : PropagateSelectionGalleryViewModel
  {
    public PropagateSelectionFromKGMapGalleryViewModel()
      : base("Propagate_From_KGMap")
    {
      this.selType = MapGalleryType.PropagateFromKGMap;
    }
  }

  /// <summary>
  /// Gallery button for propagating selection from knowledge graph inspector views.
  /// </summary>
  internal class PropagateSelectionFromKGIVGalleryViewModel : PropagateSelectionGalleryViewModel
  {
    public PropagateSelectionFromKGIVGalleryViewModel()
      : base("Propagate_From_KGIV")
    {
      this.selType = MapGalleryType.PropagateFromKGIV;
    }
  }

  #endregion SAFP Gallery Buttons

  #region SAFP Gallery Context Menus

  /// <summary>
  /// Gallery context menu for propagating selection from search and filter pane results.
  /// </summary>
  internal class PropagateSelectionFromSAFPGalleryContextMenuViewModel : PropagateSelectionGalleryViewModel
  {
    public PropagateSelectionFromSAFPGalleryContextMenuViewModel()
      : base("Propagate_From_SAFPContextMenu")
    {
      this.selType = MapGalleryType.PropagateFromSAFPContextMenu;
    }

    protected override void OnUpdate()
    {
      // Disable based on source service.
      var contextMenuDataContext = FrameworkApplication.ContextMenuDataContext;
      var safpVM = FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM;
      // Histogram items only need any selection in the pane; other context items need a selection
      // whose results all come from the same service.
      if (contextMenuDataContext is HistogramItem)
      {
        // A missing pane counts as no selection, so the menu stays disabled.
        this.Enabled = safpVM?.HasSelection() ?? false;
      }
      else
      {
        this.Enabled = safpVM?.ResultsHasSelectionFromSameService() ?? false;
      }

      // Give each submenu item the same enabled state as the gallery.
      foreach (var item in this.ItemCollectionCopy)
      {
        if (item is MapGalleryItem mapGalleryItem)
        {
          mapGalleryItem.Enabled = this.Enabled;
        }
      }

      // Runs after the enabled state is set so the base update sees the final value.
      base.OnUpdate();
    }

    protected override Task AddItemsAboveFirstEntryAsync(IReadOnlyList<LinkChart> associatedLinkCharts, IReadOnlyList<MapProjectItem> associatedMaps)
    {
      // Add separator below the "Source" entry if either were added.
      if (this.AddSAFPSourceIfPossible(associatedLinkCharts, "ApplyToSource", showArchived: true) | this.AddCurrentMapOrLinkChartIfPossible(associatedLinkCharts, "ApplyToCurrent"))
      {
        this.Add(MapGalleryItem.Separator);
      }

      // Base entries follow the source/current items and separator, keeping those first.
      return base.AddItemsAboveFirstEntryAsync(associatedLinkCharts, associatedMaps);
    }
  }

  #endregion SAFP Gallery Context Menus
}
