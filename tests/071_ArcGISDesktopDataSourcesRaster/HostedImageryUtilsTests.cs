using ArcGIS.Desktop.DataSourcesRaster.HostedImagery;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class HostedImageryUtilsTests
  {
    // A local path is made safe for the cloud store: drive colons, share dollars, a UNC prefix and
    // .acs extensions are spelled out, and /vsi prefixes are escaped; a UNC prefix is replaced before
    // the /vsi escape runs, so \\vsi stays unescaped.
    [Fact]
    public void LocalPathsAreSpelledOutForTheCloudStore()
    {
      Assert.Equal(@"C_LM\data\dem.tif", HostedImageryUtils.SanitizePathForCloud(@"C:\data\dem.tif"));
      Assert.Equal(@"RM_server_RD\share\conn_acs\img.tif", HostedImageryUtils.SanitizePathForCloud(@"\\server$\share\conn.acs\img.tif"));
      Assert.Equal(@"d\vsi_s3/vsi_az", HostedImageryUtils.SanitizePathForCloud(@"d\vsis3/vsiaz"));
      Assert.Equal(@"RM_vsis3", HostedImageryUtils.SanitizePathForCloud(@"\\vsis3"));
    }
  }
}
