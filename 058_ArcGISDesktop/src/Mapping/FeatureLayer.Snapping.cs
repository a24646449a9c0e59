using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>Whether the layer takes part in snapping, as the engine last reported it.</summary>
    public bool IsSnappable => System.Convert.ToBoolean(GetProperty(LayerProperty.Snappability) ?? false);
  }
}
