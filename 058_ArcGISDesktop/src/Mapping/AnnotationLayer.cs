namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws the features of an annotation feature class.</summary>
  public sealed partial class AnnotationLayer : BasicFeatureLayer
  {
    internal AnnotationLayer() { }
  }
}
