using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>Shows or hides the symbology pane's loading message over the layer's contents (nothing when the pane holds none of the layer).</summary>
    internal static void LayerSymbologyContentProviderLoading(Layer layer, bool loading)
    {
      if (layer == null)
        return;
      if (FindSymbologyDockPane()?.GetLayerContent(new LayerContentIdentifier(layer)) is LayerSymbologyContentProvider contentProvider)
        contentProvider.DisplayLoadingMessage(loading);
    }
  }
}
