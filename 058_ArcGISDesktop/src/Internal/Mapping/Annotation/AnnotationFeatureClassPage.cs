namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// Defines the pages in the annotation dockpane
  /// </summary>
  internal enum AnnotationFeatureClassPage
  {
    Annotation,
    AnnotationClasses
  }
}
