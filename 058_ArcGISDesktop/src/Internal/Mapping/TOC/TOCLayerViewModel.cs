using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// The node of a layer in a map's contents: it shows the layer's name and follows the layer's
  /// expansion, which is kept with the map; its children are what its view loads for the layer.
  /// </summary>
  public partial class TOCLayerViewModel : TOCMapMemberViewModel
  {
    protected Layer _layer;
    private bool _isLoading;
    private bool _isVisibleInView = true;

    public TOCLayerViewModel(Layer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
      : base(layer, control, root, parent)
    {
      Layer = layer;
      _contextMenuID = "esri_mapping_layerContextMenu";
      _canRename = true;
      if (layer.IsExpanded)
      {
        _isExpanded = true;
        _ = EnsureLoaded();
      }
    }

    /// <summary>The layer the node stands for.</summary>
    public virtual Layer Layer
    {
      get { return _layer; }
      protected set { _layer = value; }
    }

    /// <summary>The layer's name.</summary>
    public string Name => _layer?.Name;

    public override string[] LabelsForKeySearch => new string[] { Name };

    /// <summary>True while the node loads its children (set before the layer's expansion is written, so that the sync knows).</summary>
    public bool IsLoading
    {
      get { return _isLoading; }
      set { SetProperty(ref _isLoading, value, () => IsLoading); }
    }

    internal override void LoadChildren()
    {
      IsLoading = true;
      _tocView?.LoadMapMemberChildren(this);
      IsLoaded = true;
      IsLoading = false;
    }

    protected override Task LoadChildrenAsync()
    {
      LoadChildren();
      return Task.CompletedTask;
    }

    /// <summary>Whether the layer draws at the view's scale (in a map) or is drawn (in a scene); the node dims when not.</summary>
    public bool IsVisibleInView
    {
      get { return _isVisibleInView; }
      set { SetProperty(ref _isVisibleInView, value, () => IsVisibleInView); }
    }

    /// <summary>
    /// Whether the node's check box shows as a radio button: the layer is a sublayer of a group
    /// layer whose sublayers are shown one at a time.
    /// </summary>
    public bool UseRadioButtonStyle
    {
      get
      {
        var mode = (_layer?.Parent as GroupLayer)?.GetProperty(LayerProperty.GroupLayerProperty_SublayerVisibilityMode);
        return mode != null && System.Convert.ToInt32(mode) == (int)SublayerVisibilityMode.Exclusive;
      }
    }

    internal void NotifyRadioButtonStyleChanged()
    {
      NotifyPropertyChanged(nameof(UseRadioButtonStyle));
    }

    /// <summary>Marks the layer nodes below this one as drawing or not at the scale of the contents' map view.</summary>
    internal void UpdateScaleVisibility()
    {
      var mapView = TOCControlViewModel?.TOCMapViewModel?.MapView;
      if (mapView == null)
        return;
      double scale = mapView.Camera.Scale;
      foreach (var child in Children.OfType<TOCLayerViewModel>())
        child.IsVisibleInView = TOCUtils.IsInScaleRange(child.Layer, scale);
    }

    protected override void MapMember_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.MapMember_PropertyChanged(sender, e);
      if (e.PropertyName == nameof(MapMember.Name))
        NotifyPropertyChanged(nameof(Name));
      else if (e.PropertyName == nameof(Layer.IsExpanded) && _layer != null)
        IsExpanded = _layer.IsExpanded;
    }
  }
}
