namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A sublayer of a service layer (a layer of a map or image service), drawn by its service.</summary>
  public sealed class ServiceSubLayer : Layer
  {
    internal ServiceSubLayer() { }
  }
}
