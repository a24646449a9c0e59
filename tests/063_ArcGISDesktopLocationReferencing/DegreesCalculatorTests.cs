using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The angle of a point event's offset, measured from the base point in the chosen direction.
  public class DegreesCalculatorTests
  {
    [Fact]
    public void AngleIsTurnedIntoTheQuadrantOfTheDirection()
    {
      Assert.Equal(135, new DegreesCalculator(Direction.East, 0, 0).GetDegrees(-1, 1), 6);
      Assert.Equal(180, new DegreesCalculator(Direction.South, 0, 0).GetDegrees(0, 1), 6);
      Assert.Equal(0, new DegreesCalculator(Direction.Unknown, 0, 0).GetDegrees(3, 4), 6);
    }
  }
}
