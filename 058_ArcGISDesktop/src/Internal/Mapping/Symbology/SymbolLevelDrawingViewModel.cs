using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's symbol level drawing page: the order in which the symbols of a layer, or of
  /// the layers of a group layer, draw.
  /// </summary>
  internal class SymbolLevelDrawingViewModel : SymbolizerViewModelBase
  {
    public SymbolLevelDrawingViewModel(Layer layer, RendererTarget rendererTarget)
      : base(layer, rendererTarget)
    {
      SldGroups = new SymbolLevelPropertiesViewModel(this);
    }

    /// <summary>The page's group tree.</summary>
    internal SymbolLevelPropertiesViewModel SldGroups { get; }

    /// <summary>The view the page shows the drawing order in.</summary>
    public SldViewType SelectedSldViewType { get; set; } = SldViewType.Basic;

    private ISLDLayerInfoInterop _sldLayerInfo;

    /// <summary>
    /// Takes the layer's symbol level drawing groups as the engine generated them (after an operation of
    /// the page was done, undone or redone).
    /// </summary>
    internal void ForceGenerateSldGroups(Layer layer, ISLDLayerInfoInterop layerInterop)
    {
      SelectedLayer = layer;
      _sldLayerInfo = layerInterop;
      SldGroups.GenerateGroups(layerInterop);
      NotifyPropertyChanged(nameof(SelectedLayer));
    }

    /// <summary>Has the engine generate the layer's groups for the view selected, basic or advanced.</summary>
    internal async Task SwitchSldViewTypeAsync()
    {
      var layer = SelectedLayer;
      if (layer?.Map == null)
        return;
      bool advancedView = SelectedSldViewType == SldViewType.Advanced;
      string parentPath = (layer.Parent as Layer)?.URI ?? layer.Map.URI;
      string identifier = GetIdentifier();
      var layerInterop = await QueuedTask.Run(() => MappingModule.Current.RendererService.GenerateSLDInterops(
        layer.ProjectID, layer.Map.URI, layer.URI, parentPath, advancedView, layer.Map.MapType, false, identifier));
      ForceGenerateSldGroups(layer, layerInterop);
    }
  }
}
