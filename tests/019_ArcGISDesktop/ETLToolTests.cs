using ArcGIS.Desktop.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // A new ETL tool in a toolbox: its properties are made for the toolbox and toolset, and it can't be written while the
  // data interoperability extension can't be checked out (here no licensing service holds it).
  public class ETLToolTests
  {
    [Fact]
    public void NewETLTool_IsRefusedWithoutTheDataInteroperabilityLicence()
    {
      var props = ETLToolProperties.CreateNew(@"C:\data\tools.atbx", "Imports");

      Assert.True(props.NewETLTool);
      Assert.Equal("Imports", props.Category);
      Assert.False(props.IsLicensedCheckedOutAsync().Result);
    }
  }
}
