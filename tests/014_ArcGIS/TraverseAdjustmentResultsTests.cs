using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.COGO;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  public class TraverseAdjustmentResultsTests
  {
    // Job: the engine's adjusted courses are read back as north azimuths from the start point on.
    [Fact]
    public void AdjustedCoursesAreReadAsNorthAzimuthsFromTheStartPoint()
    {
      var results = new TraverseAdjustmentResults();
      results.SetStartPt(10, 20, 0);
      // Polar 0 (east) adjusted, 1 degree of residual; then polar 135 (north-west).
      results.AddComputedCourse(new ComputedCourse { adjustedDirection = 0, adjustedDistance = 100.0, residualAngle = 1, residualDistance = 0.5, endX = 110, endY = 20 });
      results.AddComputedCourse(new ComputedCourse { adjustedDirection = 135, adjustedDistance = 50.0, endX = 80, endY = 50 });

      Assert.Equal(new[] { 10.0, 110.0, 80.0 }, new[] { results.AdjustedCoordinates[0].X, results.AdjustedCoordinates[1].X, results.AdjustedCoordinates[2].X });
      var east = results.AdjustedCourses[0];
      Assert.Equal(90.0, east.AdjustedDirection, 9);
      Assert.Equal(89.0, east.Direction, 9);
      Assert.Equal(100.5, east.Distance, 9);
      Assert.Equal(315.0, results.AdjustedCourses[1].AdjustedDirection, 9);
      Assert.Equal(new[] { 1.0, 0.0 }, results.DirectionalResiduals);
    }
  }
}
