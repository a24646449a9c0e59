using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's layer effects page: the display effects the layer draws with. Its
  /// effects list (LayerEffects) reads the layer's effects and writes them back through the page's
  /// state: whether effects are on, whether edits apply at once, and the scale sizes lock to.
  /// </summary>
  public class LayerFeatureEffectsViewModel : SymbolizerViewModelBase
  {
    private bool _layerEffectsEnabled;
    private bool _autoApplyEnabled = true;
    private bool _modified;
    private bool _lockSizesAtSpecifiedScale;
    private double? _referenceScale;
    private bool _areThereAnyRasterDisplayEffects;

    public LayerFeatureEffectsViewModel(Layer layer, RendererTarget rendererTarget)
      : base(layer, rendererTarget)
    {
      LayerEffects = new LayerEffectPropertiesViewModel(this);
    }

    /// <summary>The page's list of the layer's display effects.</summary>
    public LayerEffectPropertiesViewModel LayerEffects { get; }

    /// <summary>The layer draws its effects; switching it once the page is read tells the engine.</summary>
    public bool LayerEffectsEnabled
    {
      get => _layerEffectsEnabled;
      set
      {
        if (SetProperty(ref _layerEffectsEnabled, value) && ViewModelInitialized && SelectedLayer != null)
        {
          var layer = SelectedLayer;
          QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateLayerEffectsEnabled(layer.ProjectID, layer.Map.URI, layer.URI, value, GetIdentifier()));
        }
      }
    }

    /// <summary>Edits of the effects go to the layer at once; when off they only mark the page modified.</summary>
    public bool AutoApplyEnabled
    {
      get => _autoApplyEnabled;
      set => SetProperty(ref _autoApplyEnabled, value);
    }

    /// <summary>Edits wait to be applied (auto apply is off).</summary>
    public bool Modified
    {
      get => _modified;
      set => SetProperty(ref _modified, value);
    }

    /// <summary>The effects' sizes hold at the reference scale: they are kept as three scale dependent sets around it.</summary>
    public bool LockSizesAtSpecifiedScale
    {
      get => _lockSizesAtSpecifiedScale;
      set => SetProperty(ref _lockSizesAtSpecifiedScale, value);
    }

    /// <summary>The scale the effects' sizes lock to; unset until the page is read (then the map's reference scale).</summary>
    public double? ReferenceScale
    {
      get => _referenceScale;
      set => SetProperty(ref _referenceScale, value);
    }

    /// <summary>The effects include a rasterized one (blur, bloom, drop shadow).</summary>
    public bool AreThereAnyRasterDisplayEffects
    {
      get => _areThereAnyRasterDisplayEffects;
      set => SetProperty(ref _areThereAnyRasterDisplayEffects, value);
    }

    public override async Task InitializeAsync(string identifier = null)
    {
      var map = SelectedLayer?.Map;
      ReferenceScale ??= map == null ? 0 : await QueuedTask.Run(() => map.GetDefinition()?.ReferenceScale ?? 0);
      await LayerEffects.InitializeLayerEffects(true);
      await base.InitializeAsync(identifier);
    }

    public override async Task Refresh(bool background = false)
    {
      ViewModelInitialized = false;
      await LayerEffects.InitializeLayerEffects(true);
      ViewModelInitialized = true;
    }

    public override void Dispose(bool garbageCollector)
    {
      LayerEffects.Dispose(garbageCollector);
      base.Dispose(garbageCollector);
    }
  }
}
