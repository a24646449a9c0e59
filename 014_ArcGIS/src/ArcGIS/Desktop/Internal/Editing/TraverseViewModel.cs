using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Editing.COGO;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The traverse pane's view model: the traverse entered in the pane, the course selected in its list
  /// and where the traverse closes. The one made last is the one the traverse commands act on.
  /// </summary>
  internal class TraverseViewModel
  {
    internal TraverseViewModel(Traverse traverse)
    {
      Traverse = traverse;
      TraverseCommand.LastTraverseViewModel = this;
    }

    internal Traverse Traverse { get; }

    /// <summary>The index of the course selected in the list; -1 while none is.</summary>
    public int SelectedItemIndex { get; set; } = -1;

    /// <summary>
    /// Closes the traverse at one of its ends (<paramref name="wholeTraverse"/>): its start point
    /// (<paramref name="before"/>) or the end of its last course; else as for the selected course.
    /// </summary>
    internal void SetClosingLocation(bool before, bool wholeTraverse) =>
      SetClosingLocation(before, !wholeTraverse ? SelectedItemIndex : before ? 0 : Traverse.CourseCount - 1);

    /// <summary>
    /// Closes the traverse where the course at the index starts (<paramref name="before"/>) or ends: the
    /// start point for the first course, else the course's point as the last adjustment placed it.
    /// </summary>
    internal void SetClosingLocation(bool before, int index)
    {
      // The traverse's points: its start point, then the end of each course.
      int point = before ? index : index + 1;
      if (point == 0)
      {
        Traverse.ClosingPoint = Traverse.StartPoint;
        return;
      }
      var coordinates = Traverse.TraverseAdjustmentResults?.AdjustedCoordinates;
      if (coordinates != null && point > 0 && point < coordinates.Count)
        Traverse.ClosingPoint = MapPointBuilderEx.CreateMapPoint(coordinates[point], Traverse.StartPoint?.SpatialReference);
    }
  }

  /// <summary>The traverse commands' way to the traverse pane opened last.</summary>
  internal static class TraverseCommand
  {
    /// <summary>The view model of the traverse pane made last; null before one is.</summary>
    internal static TraverseViewModel LastTraverseViewModel { get; set; }

    internal static TraverseViewModel GetLastTraverseViewModel() => LastTraverseViewModel;
  }
}
