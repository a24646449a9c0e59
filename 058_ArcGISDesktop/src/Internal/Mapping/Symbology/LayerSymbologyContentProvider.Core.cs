using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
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

    /// <summary>The pane shows the symbol picker (as a page of its own) for the layer it shows.</summary>
    public bool CanShowSymbolPicker => _selectedLayer != null;

    public DataTemplate ContentPropertiesView => null;

    /// <summary>The undo and redo of the layer's map, else of the active map view's map.</summary>
    public OperationManager OperationManager => _selectedLayer?.Map?.OperationManager ?? MapView.Active?.Map?.OperationManager;

    public Task Initialize() => SymbolizerBase == null ? Task.CompletedTask : SymbolizerBase.InitializeAsync();

    public Task Refresh() => SymbolizerBase == null ? Task.CompletedTask : SymbolizerBase.Refresh(false);

    /// <summary>
    /// Shows the symbol picker for the renderer target's page: the page takes the legend class (and symbol of it) that
    /// the picked symbol goes to, then, unless it opened its own picker, the picker page starts on the symbols the page
    /// edits and hands the picked ones back to it (ShowSymbolPickerPage).
    /// </summary>
    public async Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex = -1, RendererTarget target = RendererTarget.Default)
    {
      SelectedRendererTarget = target;
      var page = _pageNavigator.GetActivePage(target) ?? SymbolizerBase;
      if (page == null || page is SymbolPickerViewModel)
        return;
      if (selectedLegendClass != null)
        await page.ShowSymbolPickerAsync(selectedLegendClass, symbolIndex);
      if (SymbolizerBase is SymbolPickerViewModel)
        return;
      var symbolsXml = page is ISymbolQuery query ? await query.QuerySelectedSymbolXMLs() : new List<string>();
      var symbol = symbolsXml.Count > 0 ? await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]) : null;
      await ShowSymbolPickerPage(page, SymbolizerUtils.GetStyleItemTypeFromSymbol(symbol), (selectedLayer ?? _selectedLayer)?.Map?.DefaultViewingMode ?? MapViewingMode.Map, symbolsXml);
    }

    /// <summary>Goes back from the symbol picker to the page it was shown for.</summary>
    public Task ShowSymbolPickerParentContent() => ShowPreviousPage();

    /// <summary>The symbol picker page shown; null when the pane shows another page.</summary>
    internal object GetSymbolPickerPageViewModel() => _pageNavigator.GetActivePage(SelectedRendererTarget) as SymbolPickerViewModel;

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
