using System.IO;
using ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ImageSupportDataTests
  {
    // The image support data viewer opens only NITF files: another file gives no view model and
    // says why, without reaching the native reader.
    [Fact]
    public void AFileThatIsNotNITFOpensNoImageSupportData()
    {
      string file = Path.GetTempFileName();
      try
      {
        File.WriteAllText(file, "GIF89a not image support data");

        var viewModel = ISDViewModelFactory.NewInstance(file, out string error, out string warning);

        Assert.Null(viewModel);
        Assert.StartsWith("ERROR: Invalid input Image Support Data (ISD) file name", error);
        Assert.Equal(string.Empty, warning);
      }
      finally
      {
        File.Delete(file);
      }
    }
  }
}
