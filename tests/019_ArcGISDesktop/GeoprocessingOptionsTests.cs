using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using Settings = ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The core's geoprocessing options (IGPSettingsInternal) reach the geoprocessing module through its configuration's id.
  [Collection("Framework model")]
  public class GeoprocessingOptionsTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // An option set by the core's name for it is kept by the module's options and saved under that settings name
    // (the property of the options is named otherwise).
    [Fact]
    public void CoreOption_IsSetInTheModuleAndSavedUnderItsSettingsName()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "019_ArcGISDesktop", "src", "ADGeoProcessing.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.GeoProcessing.dll"));
      var options = Assert.IsAssignableFrom<IGPSettingsInternal>(Model.FindModule("esri_geoprocessing_module"));

      var before = options.OverwriteExistingDatasets;
      try
      {
        options.SetOption("OverwriteOutput", !before);
        Assert.Equal(!before, options.OverwriteExistingDatasets);
        Assert.Equal(!before, GeoprocessingModule.GetOptions().OverWriteOutput);
        Assert.Equal(!before, Settings.Default.OverwriteOutput);
      }
      finally
      {
        options.SetOption("OverwriteOutput", before);
      }
    }
  }
}
