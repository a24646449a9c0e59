using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology dock pane's contents for one layer: the layer and renderer target it shows, the
  /// renderer page it shows (SymbolizerBase) and the dock pane contents members. The pages it opens
  /// for each kind of layer are in LayerSymbologyContentProvider.cs.
  /// </summary>
  public partial class LayerSymbologyContentProvider : ViewModelBase, IDockPaneContentsProvider
  {
    private readonly Layer _selectedLayer;
    private RendererTarget _selectedRendererTarget = RendererTarget.Default;
    private SymbolizerViewModelBase _symbolizerBase;
    private bool _loading;
    private bool _disposed;
    private string _captionOverride = string.Empty;

    public LayerSymbologyContentProvider(Layer layer)
    {
      _selectedLayer = layer;
      IsActiveContentProvider = false;
      _pageNavigator = new LayerSymbologyPageNavigator(layer);
    }

    /// <summary>The layer whose symbology is shown.</summary>
    public Layer SelectedLayer => _selectedLayer;

    /// <summary>The renderer of the layer that is shown (the layer's own, its bins' or its clusters').</summary>
    public RendererTarget SelectedRendererTarget
    {
      get => _selectedRendererTarget;
      set => SetProperty(ref _selectedRendererTarget, value);
    }

    /// <summary>The renderer page shown; when it has a tab, its tab is selected.</summary>
    public SymbolizerViewModelBase SymbolizerBase
    {
      get => _symbolizerBase;
      set
      {
        if (SetProperty(ref _symbolizerBase, value))
          SelectSharkFinItemOfPage(value);
      }
    }

    /// <summary>True while a page is being built.</summary>
    public bool Loading
    {
      get => _loading;
      set => SetProperty(ref _loading, value);
    }

    #region IDockPaneContentsProvider

    public string CaptionOverride
    {
      get => _captionOverride;
      set => SetProperty(ref _captionOverride, value);
    }

    public bool IsActiveContentProvider { get; set; }

    public bool Initialized => SymbolizerBase != null && SymbolizerBase.ViewModelInitialized;

    public bool CanShowSymbolPicker => false;

    public DataTemplate ContentPropertiesView => null;

    /// <summary>The undo and redo of the layer's map, else of the active map view's map.</summary>
    public OperationManager OperationManager => _selectedLayer?.Map?.OperationManager ?? MapView.Active?.Map?.OperationManager;

    public Task Initialize() => SymbolizerBase == null ? Task.CompletedTask : SymbolizerBase.InitializeAsync();

    public Task Refresh() => SymbolizerBase == null ? Task.CompletedTask : SymbolizerBase.Refresh(false);

    public Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex = -1, RendererTarget target = RendererTarget.Default) => Task.CompletedTask;

    public Task ShowSymbolPickerParentContent() => Task.CompletedTask;

    /// <summary>The symbol picker page shown; none, as this pane shows no symbol picker (CanShowSymbolPicker).</summary>
    internal object GetSymbolPickerPageViewModel() => null;

    public Task<CIMColorRamp> GetActiveColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass) => Task.FromResult<CIMColorRamp>(null);

    public Task ApplyColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass, CIMColorRamp colorRamp) => Task.CompletedTask;

    /// <summary>Disposes the page shown; repeated calls do nothing.</summary>
    public void Dispose()
    {
      if (_disposed)
        return;
      _symbolizerBase?.Dispose(false);
      _disposed = true;
    }

    public void OnDockPaneHidden()
    {
    }

    #endregion
  }
}
