using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's page of an ENC (electronic navigational chart) layer.
  /// </summary>
  internal class ENCSymbolizerViewModel : SymbolizerViewModelBase
  {
    public ENCSymbolizerViewModel(ENCLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }
  }
}
