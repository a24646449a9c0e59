using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>Whether the layer draws one subtype of a subtype group layer, as the engine last reported it.</summary>
    public bool IsSubtypeLayer => System.Convert.ToBoolean(GetProperty(LayerProperty.IsSubtypeLayer) ?? false);
  }
}
