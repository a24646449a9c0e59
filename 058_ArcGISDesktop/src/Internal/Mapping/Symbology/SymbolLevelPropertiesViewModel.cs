using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The group tree of the symbol level drawing page: the layer's symbol level drawing groups as the
  /// engine generated them, each with its rows.
  /// </summary>
  internal class SymbolLevelPropertiesViewModel : TreeViewItemViewModel
  {
    private readonly SymbolLevelDrawingViewModel _page;
    private bool _initialized;

    public SymbolLevelPropertiesViewModel(SymbolLevelDrawingViewModel page)
    {
      _page = page;
    }

    /// <summary>The page's layer.</summary>
    public Layer SelectedLayer => _page?.SelectedLayer;

    /// <summary>True while the groups were generated for a layer that had no symbol level drawing set up before; a change to a group clears it.</summary>
    public bool SldGroupsGeneratedForFirstTime { get; set; }

    public bool IsInitialized() => _initialized;

    /// <summary>The identifier the page's updates carry.</summary>
    public string ParentViewModelIdentifier() => _page?.GetIdentifier();

    public SldViewType GetSldViewType() => _page?.SelectedSldViewType ?? SldViewType.Basic;

    /// <summary>Scale ranges of symbols are shown for the symbols of a feature layer's renderer.</summary>
    public bool DoesRendererSupportScaleBasedSymbols() => SelectedLayer is FeatureLayer;

    /// <summary>Takes the groups of the layer's symbol level drawing, in their drawing order.</summary>
    internal void GenerateGroups(ISLDLayerInfoInterop layerInfo)
    {
      _initialized = false;
      foreach (var group in Children.OfType<SldGroupInfoViewModel>())
        group.InternalDispose(false);
      Children.Clear();
      var groupInfos = layerInfo?.GetSLDGroupInfos();
      if (groupInfos == null)
        return;
      int repositoryID = SelectedLayer?.ProjectID ?? -1;
      var geometryType = (SelectedLayer as BasicFeatureLayer)?.ShapeType ?? ArcGIS.Core.CIM.mitaDorType.mitaDorNull;
      for (int i = 0; i < groupInfos.Length; i++)
      {
        var group = new SldGroupInfoViewModel(this, repositoryID);
        var preview = groupInfos[i].GetBufferSize() > 0
          ? BitmapUtil.CreateBitmapFromBuffer(groupInfos[i].GetBuffer(), groupInfos[i].GetBufferSize()) : null;
        if (group.Initialize(groupInfos[i], preview, i > 0 ? groupInfos[i - 1] : null, i + 1 < groupInfos.Length ? groupInfos[i + 1] : null, geometryType))
          Children.Add(group);
      }
      SldGroupsGeneratedForFirstTime = !layerInfo.DidLayerHaveSldSetupAtAnyTime();
      _initialized = true;
    }

    /// <summary>Expands or collapses every group.</summary>
    public async Task ExpandAllCollapseAllGroups(bool expand)
    {
      foreach (var group in Children.OfType<SldGroupInfoViewModel>().ToList())
        await group.ExpandAsync(expand);
    }
  }
}
