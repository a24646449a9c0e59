namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A sublayer of an annotation layer: one annotation class of its feature class.</summary>
  public sealed class AnnotationSubLayer : Layer
  {
    internal AnnotationSubLayer() { }
  }
}
