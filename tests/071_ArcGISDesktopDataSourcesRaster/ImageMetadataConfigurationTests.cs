/*
 * Checks how the ortho mapping image metadata configuration groups images by camera id as images
 * are added and removed.
 */
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ImageMetadataConfigurationTests
  {
    private static object Image(string file, string camera)
    {
      dynamic image = new ExpandoObject();
      image.ImageFile = file;
      image.CameraID = camera;
      return image;
    }

    // The ortho mapping wizard's images listed by camera; removing a camera's last image drops the camera.
    [Fact]
    public void WizardImagesGroupByCamera()
    {
      var dir = Directory.CreateTempSubdirectory().FullName;
      var a = Path.Combine(dir, "a.jpg");
      var b = Path.Combine(dir, "b.jpg");
      var c = Path.Combine(dir, "c.jpg");
      // The files get 2048 bytes each, so the reported size is 2 KB.
      foreach (var f in new[] { a, b, c })
        File.WriteAllBytes(f, new byte[2048]);

      var config = new OMWizardImageMetadataConfiguration(new ObservableCollection<object> { Image(a, "cam1"), Image(b, "cam2") });
      config.AddImages(new ObservableCollection<object> { Image(c, "cam1") });

      Assert.Equal(2, config.NumberOfCameras);
      // Cameras are indexed in first-seen order, cam1 at 0 and cam2 at 1, and c.jpg joins cam1.
      Assert.Equal(0, config.FindCameraIndexForImage(c));
      Assert.Equal(1, config.FindCameraIndex("cam2"));
      Assert.Equal("2 KB", config.GetImageInformation(0)[0].Size);

      // The removal passes a new object with b's file and camera, not the one that was added. This
      // removes cam2's only image, so the camera goes and its lookup returns null.
      config.RemoveImages(new[] { Image(b, "cam2") });
      Assert.Equal(1, config.NumberOfCameras);
      Assert.Null(config.FindCameraIndex("cam2"));
    }
  }
}
