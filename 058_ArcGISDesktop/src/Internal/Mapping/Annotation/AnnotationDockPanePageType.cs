/*
 * Lists three annotation dock pane pages with fixed values zero to two.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  internal enum AnnotationDockPanePageType
  {
    Properties = 0,
    Class = 1,
    Symbol = 2,
  }
}
