using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The symbology dock pane's contents for a sub layer of a map image service layer.</summary>
  public class MapImageSubLayerSymbologyContentProvider : LayerSymbologyContentProvider
  {
    public MapImageSubLayerSymbologyContentProvider(ServiceSubLayer subLayer) : base(subLayer)
    {
    }
  }
}
