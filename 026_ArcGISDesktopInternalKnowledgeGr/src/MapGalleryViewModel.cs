using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>What a gallery lists, for the entry it shows when it has none to offer.</summary>
  internal enum ItemKind
  {
    LinkChart,
    Map,
    Investigation,
    MapOrLinkChartOrInvestigation
  }

  /// <summary>
  /// An entry of the link chart and map galleries: a create-new entry, a link chart, a map or
  /// scene, an investigation, a message or a separator.
  /// </summary>
  internal class MapGalleryItem : GalleryItem
  {
    internal enum Kind { CreateNewItem, LinkChart, Map, Investigation, Message, Separator }

    internal enum IconType { None, NewLinkChart, NewMap, NewGlobalScene, NewLocalScene, DefaultLinkChartTemplate }

    internal static readonly MapGalleryItem Separator = new MapGalleryItem(Kind.Separator, IconType.None, string.Empty, string.Empty);

    private bool _enabled = true;

    public MapGalleryItem(Kind kind, IconType iconType, string text, string automationName) : base(text)
    {
      EntryKind = kind;
      IconKind = iconType;
      AutomationName = automationName;
    }

    public MapGalleryItem(LinkChart linkChart, string automationName) : this(Kind.LinkChart, IconType.None, linkChart.Name, automationName)
    {
      Path = linkChart.MapPath;
    }

    public MapGalleryItem(MapProjectItem map, string automationName) : this(Kind.Map, IconType.None, map.Name, automationName)
    {
      Path = map.Path;
      MapType = map.MapType;
      ViewingMode = map.ViewingMode;
    }

    public MapGalleryItem(KnowledgeGraphInvestigationProjectItem investigation, string automationName) : this(Kind.Investigation, IconType.None, investigation.Name, automationName)
    {
      Path = investigation.InvestigationCimPath;
    }

    public Kind EntryKind { get; }
    public IconType IconKind { get; }
    public string AutomationName { get; }

    /// <summary>The link chart's map path, the map's path or the investigation's CIM path.</summary>
    public string Path { get; }
    public MapType MapType { get; } = MapType.LinkChart;
    public MapViewingMode ViewingMode { get; } = MapViewingMode.Map;

    public bool Enabled { get => _enabled; set => SetProperty(ref _enabled, value); }

    /// <summary>A hidden entry stays in the list (it can be chosen from code) but is not shown.</summary>
    public bool IsVisible { get; set; } = true;

    /// <summary>The entry targets a map or scene (new or existing) rather than a link chart.</summary>
    public bool IsMapTarget => EntryKind == Kind.Map || IconKind == IconType.NewMap || IconKind == IconType.NewLocalScene || IconKind == IconType.NewGlobalScene;

    public MapType TargetMapType => EntryKind == Kind.Map ? MapType : IconKind == IconType.NewMap ? MapType.Map : IconKind == IconType.NewLinkChart || IconKind == IconType.DefaultLinkChartTemplate ? MapType.LinkChart : MapType.Scene;

    public MapViewingMode TargetViewingMode => EntryKind == Kind.Map ? ViewingMode : IconKind == IconType.NewLocalScene ? MapViewingMode.SceneLocal : IconKind == IconType.NewGlobalScene ? MapViewingMode.SceneGlobal : MapViewingMode.Map;
  }

  /// <summary>
  /// The base of the knowledge graph galleries that add content to, create link charts from, or
  /// propagate selection to link charts, maps and investigations. selType tells which gallery it is
  /// and where it was opened from; choosing an entry runs the module's command for that gallery.
  /// </summary>
  internal abstract class MapGalleryViewModel : Gallery
  {
    protected MapGalleryType selType;

    protected MapGalleryViewModel()
    {
      AlwaysFireOnClick = true;
    }

    protected void ResetGalleryItems()
    {
      Clear();
      HasFailedToLoadItems = false;
    }

    /// <summary>With no entry to choose, the gallery shows a disabled entry saying so.</summary>
    protected void FinalizeDropDown(ItemKind kind, string automationPrefix)
    {
      if (ItemCollection.OfType<MapGalleryItem>().Any(i => i.IsVisible && i.EntryKind != MapGalleryItem.Kind.Separator))
        return;
      var text = kind switch
      {
        ItemKind.LinkChart => MapGalleryRes.NoValid_LinkChart,
        ItemKind.Map => MapGalleryRes.NoValid_Map,
        ItemKind.Investigation => MapGalleryRes.NoValid_Investigation,
        _ => MapGalleryRes.NoValid_Map_Or_LinkChart_Or_Investigation
      };
      Add(new MapGalleryItem(MapGalleryItem.Kind.Message, MapGalleryItem.IconType.None, text, $"{automationPrefix}_0") { Enabled = false });
    }

    /// <summary>The active map or link chart (one of the graph's link charts) goes on the list as the current one.</summary>
    protected bool AddCurrentMapOrLinkChartIfPossible(IReadOnlyList<LinkChart> associatedLinkCharts, string automationName)
    {
      var map = MapView.Active?.Map;
      if (map == null)
        return false;
      var linkChart = associatedLinkCharts?.FirstOrDefault(lc => lc.MapPath == map.URI);
      if (linkChart != null)
      {
        Add(new MapGalleryItem(linkChart, automationName));
        return true;
      }
      var mapItem = map.MapType == MapType.LinkChart ? null : ArcGIS.Desktop.Core.Project.Current?.GetItems<MapProjectItem>().FirstOrDefault(m => m.Path == map.URI);
      if (mapItem == null)
        return false;
      Add(new MapGalleryItem(mapItem, automationName));
      return true;
    }

    /// <summary>The investigation that the search and filter pane's records come from goes on the list (hidden unless showArchived).</summary>
    protected bool AddSAFPSourceIfPossible(IReadOnlyList<LinkChart> associatedLinkCharts, string automationName, bool showArchived)
    {
      var safp = FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM;
      var source = safp?.DatasetManagement.SelectedDisplayDataset;
      var investigation = KnowledgeGraphModule.Current?.GetInvestigationProjectItem(source?.InvestigationCimPath);
      if (investigation == null)
        return false;
      Add(new MapGalleryItem(investigation, automationName) { IsVisible = showArchived });
      return true;
    }

    protected override async void OnClick(object item)
    {
      if (item is not MapGalleryItem galleryItem || !galleryItem.Enabled
        || galleryItem.EntryKind == MapGalleryItem.Kind.Separator || galleryItem.EntryKind == MapGalleryItem.Kind.Message)
        return;
      try
      {
        await OnItemClickAsync(galleryItem);
      }
      catch (Exception ex)
      {
        KnowledgeGraphModule.HandleCommandError(ex, galleryItem.Text, nameof(OnClick));
      }
    }

    /// <summary>Adds the selection to the chosen entry, or creates a link chart with the chosen one as its template.</summary>
    protected virtual async Task OnItemClickAsync(MapGalleryItem item)
    {
      var clickedFrom = selType.GetClickedFromMapGalleryType();
      var context = FrameworkApplication.ContextMenuDataContext;
      var existing = item.EntryKind == MapGalleryItem.Kind.CreateNewItem ? null : item.Path;
      switch (selType)
      {
        case MapGalleryType.AddFromLC:
          if (item.EntryKind == MapGalleryItem.Kind.LinkChart || item.IconKind == MapGalleryItem.IconType.NewLinkChart)
            await KnowledgeGraphModule.AddToLinkChartMapAsync(existing);
          else if (existing != null)
            await KnowledgeGraphModule.AddLinkChartToKGMapAsync(existing);
          else
            await KnowledgeGraphModule.AddLinkChartToNewKGMapAsync(item.TargetViewingMode, item.TargetMapType);
          break;
        case MapGalleryType.CreateLCUsingTemplateFromKGIV:
        case MapGalleryType.CreateLCUsingTemplateFromKGIVContextMenu:
        case MapGalleryType.CreateLCUsingTemplateFromKGMap:
        case MapGalleryType.CreateLCUsingTemplatesFromKGIVRibbon:
          await KnowledgeGraphModule.Current.CreateOrAdd_LinkChartsOrMap(clickedFrom, selType == MapGalleryType.CreateLCUsingTemplateFromKGMap,
            false, null, MapType.LinkChart, MapViewingMode.Map, existing ?? string.Empty, context);
          break;
        default:
          if (item.EntryKind == MapGalleryItem.Kind.Investigation)
          {
            var selection = await KnowledgeGraphModule.GetNamedObjectSelection(clickedFrom, null, esriSelectionType.TypesAndObjects, context);
            await KnowledgeGraphModule.CloneInvestigationAndSetContentsAsync(KnowledgeGraphModule.Current.GetInvestigationProjectItem(item.Path), selection);
          }
          else
            await KnowledgeGraphModule.Current.CreateOrAdd_LinkChartsOrMap(clickedFrom, selType == MapGalleryType.AddFromKGMap,
              item.IsMapTarget, existing, item.TargetMapType, item.TargetViewingMode, null, context);
          break;
      }
    }
  }

  /// <summary>
  /// The galleries that propagate the selection (of a link chart, a knowledge graph map, an
  /// investigation view or the search and filter pane) to the graph's open link charts, maps and
  /// investigations.
  /// </summary>
  internal class PropagateSelectionGalleryViewModel : MapGalleryViewModel
  {
    private readonly string _automationPrefix;

    public PropagateSelectionGalleryViewModel(string automationPrefix)
    {
      _automationPrefix = automationPrefix;
    }

    protected override async void OnDropDownOpened()
    {
      base.OnDropDownOpened();
      try
      {
        ResetGalleryItems();
        var kgServiceURIs = selType == MapGalleryType.PropagateFromKGMap
          ? await KnowledgeGraphModule.GetKGServiceURIsForSelectedKGLs()
          : new HashSet<string> { await KnowledgeGraphModule.GetActiveKnowledgeGraphServiceURI(selType.GetClickedFromMapGalleryType()) };
        var linkCharts = KnowledgeGraphModule.GetAssociatedLinkCharts(kgServiceURIs, true, ArcGIS.Desktop.Internal.Mapping.ItemState.Open) ?? new List<LinkChart>();
        var maps = await KnowledgeGraphModule.GetKnowledgeGraphDisplayedMaps(kgServiceURIs, true);
        await AddItemsAboveFirstEntryAsync(linkCharts, maps);

        long index = 0;
        foreach (var lc in linkCharts)
          Add(new MapGalleryItem(lc, $"{_automationPrefix}_{++index}"));
        foreach (var map in maps)
          Add(new MapGalleryItem(map, $"{_automationPrefix}_{++index}"));
        foreach (var uri in kgServiceURIs)
        {
          foreach (var view in await KnowledgeGraphModule.GetKnowledgeGraphViews(uri))
          {
            var investigation = view == FrameworkApplication.Panes.ActivePane ? null : KnowledgeGraphModule.Current?.GetInvestigationProjectItem(view.InvestigationCimPath);
            if (investigation != null)
              Add(new MapGalleryItem(investigation, $"{_automationPrefix}_{++index}"));
          }
        }
        FinalizeDropDown(ItemKind.MapOrLinkChartOrInvestigation, _automationPrefix);
      }
      catch (Exception)
      {
        HasFailedToLoadItems = true;
      }
    }

    protected virtual Task AddItemsAboveFirstEntryAsync(IReadOnlyList<LinkChart> associatedLinkCharts, IReadOnlyList<MapProjectItem> associatedMaps)
    {
      return Task.CompletedTask;
    }

    protected override async Task OnItemClickAsync(MapGalleryItem item)
    {
      var clickedFrom = selType.GetClickedFromMapGalleryType();
      if (selType == MapGalleryType.PropagateFromSAFPContextMenu)
      {
        var selection = await KnowledgeGraphModule.GetNamedObjectSelection(clickedFrom, null, esriSelectionType.Objects, FrameworkApplication.ContextMenuDataContext);
        if (item.EntryKind == MapGalleryItem.Kind.LinkChart)
          await KnowledgeGraphModule.SetSelectionForLinkChartMapAsync(item.Path, selection, SelectionCombinationMethod.New);
        else if (item.EntryKind == MapGalleryItem.Kind.Map)
          await KnowledgeGraphModule.SetSelectionForMapAsync(item.Path, selection, SelectionCombinationMethod.New);
        else
          await KnowledgeGraphModule.CloneInvestigationAndSetContentsAsync(KnowledgeGraphModule.Current.GetInvestigationProjectItem(item.Path), selection);
        return;
      }
      if (item.EntryKind == MapGalleryItem.Kind.LinkChart)
        await KnowledgeGraphModule.PropagateSelectionToLinkChartMapAsync(item.Path);
      else if (item.EntryKind == MapGalleryItem.Kind.Map)
        await KnowledgeGraphModule.PropagateLinkChartOrKGSelectionToKGMapAsync(clickedFrom,
          selType == MapGalleryType.PropagateFromLC ? KnowledgeGraphModule.Source.LinkChart
          : selType == MapGalleryType.PropagateFromKGMap ? KnowledgeGraphModule.Source.Map : KnowledgeGraphModule.Source.InvestigationView, item.Path);
      else
        await KnowledgeGraphModule.PropagateSelectionToInvestigationAsync(selType == MapGalleryType.PropagateFromLC,
          KnowledgeGraphModule.Current.GetInvestigationProjectItem(item.Path), selType);
    }
  }
}
