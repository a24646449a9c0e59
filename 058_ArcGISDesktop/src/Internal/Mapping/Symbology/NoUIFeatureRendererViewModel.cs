using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's page for a renderer the layer does not support for the renderer target: it offers no editing.
  /// </summary>
  internal class NoUIFeatureRendererViewModel : SymbolizerViewModelBase
  {
    public NoUIFeatureRendererViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget)
      : base(layer as Layer, rendererTarget)
    {
    }
  }
}
