using System.Collections.Generic;
using System.IO;
using ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class FrameCameraInputsTests
  {
    // The cameras edited in the loader's page become the cameras table: one row a camera, a column
    // for each property any camera has, an empty cell where a camera lacks one.
    [Fact]
    public void EditedCamerasAreWrittenAsTheCamerasTable()
    {
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
      var cameras = new Dictionary<string, object>
      {
        { "CamA", new Dictionary<string, object> { { "FocalLength", 100.5 }, { "PixelSize", 6 } } },
        { "CamB", new Dictionary<string, object> { { "FocalLength", 80.0 }, { "K0", 0.1 } } }
      };
      try
      {
        Assert.True(FrameCameraInputsViewModel.WriteCamerasTable(cameras, path));
        Assert.Equal(new[] { "CameraID,FocalLength,PixelSize,K0", "CamA,100.5,6,", "CamB,80,,0.1" }, File.ReadAllLines(path));
      }
      finally
      {
        File.Delete(path);
      }
    }

    // No cameras: nothing is written and the raster type keeps no table path.
    [Fact]
    public void NoCamerasWriteNoTable()
    {
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
      Assert.False(FrameCameraInputsViewModel.WriteCamerasTable(new Dictionary<string, object>(), path));
      Assert.False(File.Exists(path));
    }
  }
}
