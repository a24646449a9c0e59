namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A scene layer that draws a point cloud (a point cloud scene service or scene layer package).</summary>
  public sealed class PointCloudSceneLayer : Layer
  {
    internal PointCloudSceneLayer() { }
  }
}
