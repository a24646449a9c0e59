using System;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The base of the symbology pane's renderer pages (unique values, class breaks, proportional
  /// symbols, the extensions' renderers): the layer and renderer target a page symbolizes, its
  /// initialized, loading and error state, and the steps every page takes (initialize, refresh,
  /// update a symbol, dispose). Renderer updates a page makes carry its identifier, so the pane can
  /// tell them from updates made elsewhere.
  /// </summary>
  public abstract partial class SymbolizerViewModelBase : ViewModelBase
  {
    private readonly string _identifier = Guid.NewGuid().ToString();
    private int _busy;
    private bool _viewModelInitialized;
    private bool _showLoadingMessage;
    private bool _dockPaneErrorState;
    private string _dockPaneErrorInfo = string.Empty;

    protected SymbolizerViewModelBase(Layer selectedLayer, RendererTarget rendererTarget)
    {
      SelectedLayer = selectedLayer;
      CurrentRendererTarget = rendererTarget;
    }

    ~SymbolizerViewModelBase()
    {
      Dispose(true);
    }

    #region Properties

    /// <summary>
    /// The layer whose renderer the page edits.
    /// </summary>
    public Layer SelectedLayer { get; set; }

    /// <summary>
    /// The renderer of the layer the page edits (the layer's own, its clusters', ...).
    /// </summary>
    public RendererTarget CurrentRendererTarget { get; }

    /// <summary>
    /// The page was initialized from the layer's renderer; pages ignore edits until it is.
    /// </summary>
    public bool ViewModelInitialized
    {
      get => _viewModelInitialized;
      set => SetProperty(ref _viewModelInitialized, value);
    }

    public bool Disposed { get; protected set; }

    public bool ShowLoadingMessage
    {
      get => _showLoadingMessage;
      set => SetProperty(ref _showLoadingMessage, value);
    }

    /// <summary>
    /// The last renderer operation of the page failed; <see cref="DockPaneErrorInfo"/> says why.
    /// </summary>
    public bool DockPaneErrorState
    {
      get => _dockPaneErrorState;
      set => SetProperty(ref _dockPaneErrorState, value);
    }

    public string DockPaneErrorInfo
    {
      get => _dockPaneErrorInfo;
      set => SetProperty(ref _dockPaneErrorInfo, value);
    }

    /// <summary>
    /// How the symbol picker shows symbols for the layer: as the layer's map is viewed by default
    /// (2D for a map, 3D for a scene).
    /// </summary>
    public MapViewingMode SymbolViewingMode => SelectedLayer?.Map?.DefaultViewingMode ?? MapViewingMode.Map;

    #endregion

    #region Methods

    /// <summary>
    /// The identifier that the page's renderer updates carry.
    /// </summary>
    public string GetIdentifier()
    {
      return _identifier;
    }

    /// <summary>
    /// Marks the page busy; false when it already is, so a second operation does not start while
    /// one runs.
    /// </summary>
    public bool SetBusy()
    {
      return Interlocked.CompareExchange(ref _busy, 1, 0) == 0;
    }

    public void ClearBusy()
    {
      Interlocked.Exchange(ref _busy, 0);
    }

    /// <summary>
    /// The page's layer as the renderer information of a feature layer; throws (naming the caller)
    /// when the layer has none.
    /// </summary>
    internal IInternalFeatureRendererInfo GetFeatureRendererInfo(string caller)
    {
      if (SelectedLayer is not IInternalFeatureRendererInfo rendererInfo)
        throw new Exception(caller + " : SelectedLayer does not implement IInternalFeatureRendererInfo");
      return rendererInfo;
    }

    /// <summary>
    /// Reads the layer's renderer into the page; the pages do their own reading and then call this
    /// to mark the page initialized. The identifier is that of the update that asked for it.
    /// </summary>
    public virtual Task InitializeAsync(string identifier = null)
    {
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }

    /// <summary>
    /// Reads the layer's renderer again after it changed; in the background no busy state shows.
    /// </summary>
    public virtual Task Refresh(bool background = false)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// The layer's transparency changed: the page redraws its symbol previews.
    /// </summary>
    public virtual Task LayerTransparencyUpdated(bool background = false)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Puts a symbol into the renderer at the given group and class.
    /// </summary>
    public virtual Task UpdateSymbolAsync(int groupIndex, int symbolIndex, CIMSymbolReference symbolRef)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Opens the symbol picker on the symbol of the given group and class.
    /// </summary>
    public virtual Task ShowSymbolPickerAsync(int groupIndex, int symbolIndex)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Releases the page; from the finalizer (garbageCollector true) only the state is set, the
    /// pages release their commands and handlers on an explicit call.
    /// </summary>
    public virtual void Dispose(bool garbageCollector)
    {
      Disposed = true;
      if (!garbageCollector)
        GC.SuppressFinalize(this);
    }

    #endregion
  }
}
