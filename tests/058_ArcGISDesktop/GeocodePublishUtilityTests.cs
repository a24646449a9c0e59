using System;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class GeocodePublishUtilityTests
  {
    // Job: the names made during one publishing run share the time stamp fixed at the run's start.
    [Fact]
    public void APublishingRunKeepsTheTimeStampFixedAtItsStart()
    {
      var stamp = gtPublishUtility.GetTimeStamp(true);

      Assert.StartsWith("_" + DateTime.Now.Year + "_", stamp);
      Assert.Equal(stamp, gtPublishUtility.GetTimeStamp());
    }

    // Job: a publishing job stopped by an error message stays failed when its process-end message follows.
    [Fact]
    public void AJobStoppedByAnErrorStaysFailedWhenItsProcessEnds()
    {
      var progress = new progress_type();
      progress.start(null);

      progress.stop(true, false);
      progress.stop(false, false);

      Assert.True(progress.IsError);
      Assert.Equal("Failed", progress.StatusText);
    }
  }
}
