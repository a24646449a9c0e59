using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// The symbology provider of a layer type that this module does not symbolize itself: the one
    /// its own part put in the symbology pane for the layer; null when there is none.
    /// </summary>
    internal IDockPaneContentsProvider GetDockPaneProvider(Layer layer) =>
      layer == null ? null : SymbolizerUtils.InstantiateSymbologyDockPane()?.GetLayerContent(new LayerContentIdentifier(layer));
  }
}
