using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class SldMoveGroupOperationTests
  {
    // Job: moving a symbol level drawing group of a feature layer to another place is an undoable operation;
    // a move onto its own place, or of a layer that has no symbol level drawing groups, is none.
    [Fact]
    public void OnlyAMoveToAnotherPlaceOfAFeatureLayersGroupCanBeUndone()
    {
      var move = new SldMoveGroupOperation(new FeatureLayer(), "Roads", 0, 2, SldViewType.Basic, "page");
      var noMove = new SldMoveGroupOperation(new FeatureLayer(), "Roads", 1, 1, SldViewType.Basic, "page");
      var otherLayer = new SldMoveGroupOperation(new RasterLayer(), "Roads", 0, 2, SldViewType.Basic, "page");

      Assert.True(move.CanUndo);
      Assert.True(move.CanRedo);
      Assert.False(noMove.CanUndo);
      Assert.False(otherLayer.CanRedo);
    }
  }
}
