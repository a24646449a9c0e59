using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Views;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Gallery for adding results to a link chart; the automation prefix passed to the base names its
  /// entries and selType picks which gallery list it shows.
  /// </summary>
  internal class AddFromLinkChartGalleryViewModel : AddGalleryViewModel
  {

    public AddFromLinkChartGalleryViewModel()
      : base("Add_From_LC")
    {
      selType = MapGalleryType.AddFromLC;
    }
  }

  internal class AddFromKGIVGalleryViewModel : AddGalleryViewModel
  {

    public AddFromKGIVGalleryViewModel()
      : base("Add_From_KGIV")
    {
      selType = MapGalleryType.AddFromKGIV;
    }
  }

  internal class AddFromKGMapGalleryViewModel : AddGalleryViewModel
  {

    public AddFromKGMapGalleryViewModel()
      : base("Add_From_KGMap")
    {
      selType = MapGalleryType.AddFromKGMap;
    }
  }

  /// <summary>
  /// Context-menu variant that can list the current map or link chart above the base entries.
  /// </summary>
  internal class AddFromKGIVGalleryContextMenuViewModel : AddGalleryViewModel
  {

    public AddFromKGIVGalleryContextMenuViewModel() : this("Add_From_KGIV_ContextMenu")
    {
    }

    protected AddFromKGIVGalleryContextMenuViewModel(string automationPrefix) : base(automationPrefix)
    {
      selType = MapGalleryType.AddFromKGIVContextMenu;
    }

    /// <summary>
    /// When the current map or link chart can be added it goes first, with a separator before the
    /// base entries; otherwise the base entries start the list with no separator.
    /// </summary>
    protected override async Task AddItemsAboveFirstEntryAsync(IReadOnlyList<LinkChart> associatedLinkCharts)
    {
      if (AddCurrentMapOrLinkChartIfPossible(associatedLinkCharts, "AddToCurent"))
      {
        Add(MapGalleryItem.Separator);
      }
      await base.AddItemsAboveFirstEntryAsync(associatedLinkCharts);
    }
  }
  /// <summary>
  /// In search and filter pane, we can ahve a histogram item, which is query on type and count value or a ResultItem representing search result.
  /// When a histogram item is right-clicked, we specifically want to ignore selection, and work with just the single result item.
  /// In the default case, when a result in the table is selected, then block layers/maps cannot be created unless the result has all columns
  /// related to the outgoing object. In this case, we want to instead create a KGIV, and set all results in the filter/search pane as its source results.
  /// </summary>
  internal class AddFromSAFPGalleryContextMenuViewModel : AddFromKGIVGalleryContextMenuViewModel
  {
    public AddFromSAFPGalleryContextMenuViewModel() : base("Add_From_SAFP_ContextMenu")
    {
    }

    /// <summary>
    /// Runs the same enable check as
    /// CreateLCUsingTemplateFromSAFPContextMenuGalleryContextViewModel; a change to either rule
    /// needs the same change in the other.
    /// </summary>
    protected override void OnUpdate()
    {
      var context = FrameworkApplication.ContextMenuDataContext;
      if (context is HistogramItem)
      {
        Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanUse() ?? false;
      }
      else
      {
        Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.ResultsHasSelectionFromSameService() ?? false;
      }
      // Each gallery item is set to the gallery's own Enabled so no entry stays clickable while
      // the menu is disabled.
      foreach (var item in ItemCollectionCopy)
      {
        if (item is MapGalleryItem mgItem)
        {
          mgItem.Enabled = Enabled;
        }
      }
      base.OnUpdate();
    }

    /// <summary>
    /// Just prepend them before the first result item, but it will be hidden! We want to invisibly add source.
    /// </summary>
    protected override async Task AddItemsAboveFirstEntryAsync(IReadOnlyList<LinkChart> associatedLinkCharts)
    {
      // The false argument keeps the source entry out of view while it is still added ahead of the
      // base entries.
      AddSAFPSourceIfPossible(associatedLinkCharts, "AddToSource", false);
      await base.AddItemsAboveFirstEntryAsync(associatedLinkCharts);
    }
  }

  internal class CreateLCUsingTemplateFromKGIVGalleryViewModel : CreateLCUsingTemplateGalleryViewModel
  {
    public CreateLCUsingTemplateFromKGIVGalleryViewModel()
      : base("Create_LC_From_KGIV")
    {
      selType = MapGalleryType.CreateLCUsingTemplateFromKGIV;
    }
  }

  internal class CreateLCUsingTemplateFromKGIVGalleryContextViewModel : CreateLCUsingTemplateGalleryViewModel
  {
    public CreateLCUsingTemplateFromKGIVGalleryContextViewModel()
      : base("Create_LC_From_KGIV_Context")
    {
      selType = MapGalleryType.CreateLCUsingTemplateFromKGIVContextMenu;
    }
  }

  /// <summary>
  /// Takes its automation prefix and selType from the KGIV context gallery and only changes when it
  /// is enabled.
  /// </summary>
  internal class CreateLCUsingTemplateFromSAFPContextMenuGalleryContextViewModel : CreateLCUsingTemplateFromKGIVGalleryContextViewModel
  {
    public CreateLCUsingTemplateFromSAFPContextMenuGalleryContextViewModel()
    {
    }

    /// <summary>
    /// With no search and filter pane open, Find returns nothing and the gallery stays disabled.
    /// </summary>
    protected override void OnUpdate()
    {
      var context = FrameworkApplication.ContextMenuDataContext;
      if (context is HistogramItem)
      {
        Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanUse() ?? false;
      }
      else
      {
        Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.ResultsHasSelectionFromSameService() ?? false;
      }
      foreach (var item in ItemCollectionCopy)
      {
        if (item is MapGalleryItem mgItem)
        {
          mgItem.Enabled = Enabled;
        }
      }
      base.OnUpdate();
    }
  }

  internal class CreateLCUsingTemplateFromKGMapGalleryViewModel : CreateLCUsingTemplateGalleryViewModel
  {
    public CreateLCUsingTemplateFromKGMapGalleryViewModel()
      : base("Create_LC_From_KGMap")
    {
      selType = MapGalleryType.CreateLCUsingTemplateFromKGMap;
    }
  }
}
