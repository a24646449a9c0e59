using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Wizard;
using ArcGIS.Desktop.Reports;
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

    // Template tokens sorted by field index put the ones that refer to the last field (-1) after all others.
    [Fact]
    public void TokensOfTheLastFieldSortAfterTheNumberedOnes()
    {
      var tokens = new List<TemplateTokenFieldInfo>
      {
        new TemplateTokenFieldInfo { FieldIndex = 2 }, new TemplateTokenFieldInfo { FieldIndex = -1 }, new TemplateTokenFieldInfo { FieldIndex = 1 }
      };

      tokens.Sort(new TemplateTokenFieldIndexComparer());

      Assert.Equal(new long[] { 1, 2, -1 }, tokens.Select(t => t.FieldIndex));
    }
  }
}
