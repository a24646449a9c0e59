using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's page of a flood simulation layer.
  /// </summary>
  internal class FloodSimulationSymbolizerViewModel : SymbolizerViewModelBase
  {
    public FloodSimulationSymbolizerViewModel(FloodSimulationLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }
  }
}
