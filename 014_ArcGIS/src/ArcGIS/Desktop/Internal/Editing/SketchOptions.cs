/*
 * Declares editing option enums for table cell binding targets and for annotation follow and
 * placement modes.
 */
namespace ArcGIS.Desktop.Internal.Editing
{
  public enum TableCellBindingTarget
  {
    Value,
    Row
  }

  public enum AnnotationFollowMode
  {
    Parallel,
    Perpendicular,
    Curved,    
  }

  public enum AnnotationPlacementMode
  {
    SideCursor,
    Left,
    Right,
    OnLine,
  }
}
