namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>A feature layer made for a moment (a transient member) that its map's contents do not hold.</summary>
    internal static bool IsTransientFeatureLayer(Layer layer) =>
      layer is FeatureLayer && (layer.Map == null || layer.Map.FindLayer(layer.URI) == null);
  }
}
