using System.Collections;

namespace ArcGIS.Desktop.Internal.Catalog.Filters
{
  /// <summary>A tree node that dragged nodes can be dropped on or between the children of.</summary>
  internal interface IProjectItemDropTarget
  {
    bool CanDropAtIndex(IList draggedObjects, int index);
    void DropAtIndex(IList draggedObjects, int index);
    bool CanDropOn(IList draggedObjects);
    void DropOn(IList draggedObjects);
  }
}
