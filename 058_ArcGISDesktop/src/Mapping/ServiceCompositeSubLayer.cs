namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A sublayer of a service layer that holds sublayers of its own (a group in a map service), drawn by its service.</summary>
  public sealed class ServiceCompositeSubLayer : CompositeLayer
  {
    internal ServiceCompositeSubLayer() { }
  }
}
