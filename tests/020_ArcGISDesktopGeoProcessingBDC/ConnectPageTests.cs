/*
 * Checks the connect page's validation through its string indexer, which returns an error message
 * per property name or null when the value passes. It also checks the create-button flag, using a
 * temporary folder that holds one subfolder.
 */
using System;
using System.IO;
using ArcGIS.Desktop.GeoProcessing.BDC;
using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingBDC
{
  // The wizard's connect page: the name and the data source folder it checks before a connection is created.
  public class ConnectPageTests
  {
    [Fact]
    public void ConnectPage_EnablesCreateOnlyForValidNameAndFolderWithSubfolders()
    {
      var wizard = new BDCWizardModel();
      var page = wizard.ConnectVM;
      page.Data = wizard;
      string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      // The folder gets a "data" subfolder because the test expects the check to want a folder
      // that has subfolders.
      Directory.CreateDirectory(Path.Combine(folder, "data"));
      try
      {
        page.DataSourceFolderPath = folder;
        // The "*" is expected to make the name invalid, while the space and digits in "trips 2024"
        // pass.
        page.Name = "bad*name";
        Assert.Equal(BDCResources.BDC_Error_InvalidCharacters, page["Name"]);
        Assert.False(page.IsCreateConnectionBtnEnabled);

        page.Name = "trips 2024";
        Assert.Null(page["Name"]);
        Assert.Null(page["DataSourceFolderPath"]);
        Assert.True(page.IsCreateConnectionBtnEnabled);
      }
      finally
      {
        // The recursive delete also removes the subfolder, and it runs even when an assert fails.
        Directory.Delete(folder, true);
      }
    }
  }
}
