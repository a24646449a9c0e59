using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports;
using Xunit;

namespace Tests.Layouts
{
  // Placement and nesting helpers of the report sections.
  public class ReportUtilitiesTests
  {
    // A section moved down keeps its locked-aspect flags as they were.
    [Fact]
    public void AMovedPlacementKeepsItsLockedAspectFlags()
    {
      var current = new ServiceContracts.Placement { y = 2, bottom = 1, height = 1, lockedAspectChanged = true, lockedAspectDisabled = false };

      var moved = ReportUtilities.GetMovePlacement(current, 0.5);

      Assert.Equal(2.5, moved.y);
      Assert.True(moved.lockedAspectChanged);
      Assert.False(moved.lockedAspectDisabled);
    }

    // A graphic inside a plain group within a section is found in that section.
    [Fact]
    public void AGraphicInAGroupIsFoundInItsSection()
    {
      var graphic = new CIMGraphicElement { Name = "Field" };
      var group = new CIMGroupElement { Name = "Group", Elements = new CIMElement[] { graphic } };
      var details = new CIMReportDetails { Name = "Details", Elements = new CIMElement[] { group } };

      var (section, found) = ReportUtilities.FindContainerCIMReportSectionElement(details, graphic);

      Assert.True(found);
      Assert.Same(details, section);
    }
  }
}
