using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's page of a WMS sub layer.
  /// </summary>
  internal class WMSSymbolizerViewModel : SymbolizerViewModelBase
  {
    public WMSSymbolizerViewModel(WMSSubLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }
  }
}
