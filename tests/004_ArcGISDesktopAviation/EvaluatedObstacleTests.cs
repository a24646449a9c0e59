using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class EvaluatedObstacleTests
  {
    // Job: switching the obstacle's unit keeps the proposed height's size and changes its number and unit text.
    [Fact]
    public void UnitChangeConvertsTheProposedHeight()
    {
      var obstacle = new EvaluatedObstacle("1", null, "") { ProposedObstacleHeight = 10 };
      obstacle.SelectedUnit = esriUnits.esriFeet;
      Assert.Equal(32.8084, obstacle.ProposedObstacleHeight, 4);
      Assert.Equal("ft", obstacle.SelectedUnitString);
      obstacle.SelectedUnit = esriUnits.esriMeters;
      Assert.Equal(10, obstacle.ProposedObstacleHeight, 6);
    }
  }
}
