using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's page for a renderer the layer supports but the pane has no page of its own for.
  /// </summary>
  internal class UnSupportedFeatureRendererViewModel : SymbolizerViewModelBase
  {
    public UnSupportedFeatureRendererViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget)
      : base(layer as Layer, rendererTarget)
    {
    }
  }
}
