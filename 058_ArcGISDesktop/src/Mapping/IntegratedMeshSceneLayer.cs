namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A scene layer that draws an integrated mesh (a textured surface of a scene service or scene layer package).</summary>
  public sealed class IntegratedMeshSceneLayer : Layer
  {
    internal IntegratedMeshSceneLayer() { }
  }
}
