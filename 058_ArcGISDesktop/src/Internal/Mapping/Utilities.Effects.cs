using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>
    /// The layer draws through the blending and display effects: every layer but the annotation and
    /// dimension layers (whose effects the symbology pane disables) and none when there is no layer.
    /// </summary>
    public static bool DoesLayerSupportBlend(Layer layer) =>
      layer != null && layer is not AnnotationLayer && layer is not DimensionLayer;
  }
}
