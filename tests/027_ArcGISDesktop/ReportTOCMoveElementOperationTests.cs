using ArcGIS.Desktop.Internal.Reports;
using Xunit;

namespace Tests.Layouts
{
  // Moving report elements to another section through the contents pane.
  public class ReportTOCMoveElementOperationTests
  {
    // An element moved to another section keeps its own locked-aspect flags.
    [Fact]
    public void AMovedElementKeepsItsLockedAspectFlags()
    {
      var current = new ServiceContracts.Placement { y = 350, height = 20, lockedAspectChanged = false, lockedAspectDisabled = true };
      var oldSection = new ServiceContracts.Placement { y = 0, height = 400 };
      var newSection = new ServiceContracts.Placement { y = 100, height = 200 };

      var moved = ReportTOCMoveElementOperation.GetMoveToPlacement(current, oldSection, newSection);

      Assert.Equal(250, moved.y);
      Assert.False(moved.lockedAspectChanged);
      Assert.True(moved.lockedAspectDisabled);
    }
  }
}
