namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A scene layer that draws the features of a scene service or scene layer package.</summary>
  public sealed class FeatureSceneLayer : Layer
  {
    internal FeatureSceneLayer() { }
  }
}
