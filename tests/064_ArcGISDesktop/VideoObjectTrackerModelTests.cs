using System.IO;
using ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking;
using Xunit;

namespace Tests.MotionImagery
{
  public class VideoObjectTrackerModelTests
  {
    // Job: a tracking package whose settings were saved at another place is loaded where it now lies, so the
    // model is read from its current .emd.
    [Fact]
    public void AMovedTrackingPackageIsLoadedFromWhereItNowLies()
    {
      var root = Directory.CreateTempSubdirectory("p064_dlpk").FullName;
      var before = Path.Combine(root, "before", "tracker");
      Directory.CreateDirectory(before);
      File.WriteAllText(Path.Combine(before, "tracker.emd"), "{\"ModelType\":\"ObjectTracking\"}");
      var saved = VideoObjectTrackerModel.DLTrackingModelList[VideoObjectTrackerModel.AddTrackingModel(before)];
      saved.MinObjectSize = 42;
      saved.Serialize();

      var after = Path.Combine(root, "after");
      Directory.CreateDirectory(after);
      Directory.Move(before, Path.Combine(after, "tracker"));
      var loaded = VideoObjectTrackerModel.DLTrackingModelList[VideoObjectTrackerModel.AddTrackingModel(Path.Combine(after, "tracker"))];

      Assert.Equal(Path.Combine(after, "tracker", "tracker.emd"), loaded.Path);
      Assert.Equal(42, loaded.MinObjectSize);
      Directory.Delete(root, true);
    }
  }
}
