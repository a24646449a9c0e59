using System;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class CommonDataHelperTests
  {
    // Job: a grid cell's label in the custom format (# a digit) gives back its number, a label of another shape is refused.
    [Fact]
    public void ALabelInTheCustomFormatGivesItsNumberAndAnotherShapeIsRefused()
    {
      Assert.Equal(7, CommonDataHelper.GetNumberFromCustomFormatValue("G-07", "G-##"));
      Assert.Equal(123, CommonDataHelper.GetNumberFromCustomFormatValue("G-123", "G-##"));
      Assert.Throws<Exception>(() => CommonDataHelper.GetNumberFromCustomFormatValue("H-07", "G-##"));
    }
  }
}
