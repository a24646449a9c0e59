using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// An elevation surface layer in the layer tree of the pickers (an item of
  /// <see cref="ElevationSurfaceLayerContainer"/>).
  /// </summary>
  public class ElevationSurfaceLayerVM : PropertyChangedBase, ILayerTreeViewItem
  {
    private bool _isSelected;

    public ElevationSurfaceLayerVM(ElevationSurfaceLayer layer)
    {
      Layer = layer;
    }

    public ElevationSurfaceLayer Layer { get; }

    public string Name => Layer.Name;

    public string AutomationId => ILayerTreeViewItemHelpers.GetAutomationIdFromName(Name);

    public bool IsExpanded { get; set; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }
  }
}
