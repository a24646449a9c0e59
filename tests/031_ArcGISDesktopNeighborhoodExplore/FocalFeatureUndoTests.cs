using System.Collections.ObjectModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.NeighborhoodExplorer;
using Xunit;

namespace Tests.NeighborhoodExplorer
{
  public class FocalFeatureUndoTests
  {
    // Editing a neighborhood, the user moves from one focal feature to another; undo goes back to the first,
    // redo to the second again, each keeping the neighbors it was edited with.
    [Fact]
    public void SwitchingTheFocalFeatureIsUndoneAndRedone()
    {
      var first = new Neighbor(1, 10, new Coordinate2D(0, 0), 1);
      var second = new Neighbor(2, 20, new Coordinate2D(1, 1), 1);
      var neighbors = new ObservableCollection<Neighbor> { first, second };
      var editing = new EditingViewModel();

      editing.ChangeFocalFeatureOperation(first, neighbors);
      editing.ChangeFocalFeatureOperation(second, neighbors);
      Assert.Equal(2L, editing.EditSelectedNeighbor.UniqueID);

      editing.UndoOperation();
      Assert.Equal(1L, editing.EditSelectedNeighbor.UniqueID);
      Assert.Equal(2, editing.EditSelectionData.Count);

      editing.RedoOperation();
      Assert.Equal(2L, editing.EditSelectedNeighbor.UniqueID);
    }
  }
}
