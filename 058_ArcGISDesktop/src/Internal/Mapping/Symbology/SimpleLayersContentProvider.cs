using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology dock pane's contents for a feature layer made from a layer template (trees,
  /// icons, thematic shapes): the layer's renderer is the template's and is not edited in pages.
  /// </summary>
  public class SimpleLayersContentProvider : ViewModelBase, IDockPaneContentsProvider
  {
    private readonly Layer _selectedLayer;
    private string _captionOverride = string.Empty;

    public SimpleLayersContentProvider(Layer layer)
    {
      _selectedLayer = layer;
    }

    /// <summary>The layer whose symbology is shown.</summary>
    public Layer SelectedLayer => _selectedLayer;

    public string CaptionOverride
    {
      get => _captionOverride;
      set => SetProperty(ref _captionOverride, value);
    }

    public bool IsActiveContentProvider { get; set; }

    public bool Initialized => true;

    public bool CanShowSymbolPicker => false;

    public DataTemplate ContentPropertiesView => null;

    /// <summary>The undo and redo of the layer's map, else of the active map view's map.</summary>
    public OperationManager OperationManager => _selectedLayer?.Map?.OperationManager ?? MapView.Active?.Map?.OperationManager;

    public Task Initialize() => Task.CompletedTask;

    public Task Refresh() => Task.CompletedTask;

    public Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex = -1, RendererTarget target = RendererTarget.Default) => Task.CompletedTask;

    public Task ShowSymbolPickerParentContent() => Task.CompletedTask;

    public Task<CIMColorRamp> GetActiveColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass) => Task.FromResult<CIMColorRamp>(null);

    public Task ApplyColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass, CIMColorRamp colorRamp) => Task.CompletedTask;

    public void Dispose()
    {
    }

    public void OnDockPaneHidden()
    {
    }
  }
}
