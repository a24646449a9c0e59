using System;
using System.IO;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopCore
{
  [Collection("Framework model")]
  public class StartConfigurationTests
  {
    // The core's DAML as it ships in its part (the launcher's build lays it out in Extensions\Core).
    private static string CoreDaml([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "010_ArcGISDesktop", "src", "ADCore.daml"));

    // The core's DAML, as the start hands it to the framework, makes the core module load.
    [Fact]
    public void CoreDaml_ConfiguresTheCoreModuleToLoadAtStart()
    {
      Model.Reset();
      string daml = CoreDaml();

      Model.CustomizationRegistry.AddConfiguration(daml, null);

      var module = (ModuleRecord)Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_core_module");
      Assert.Equal("ArcGIS.Desktop.Core.CoreModule", module.ClassName);
      Assert.True(module.AutoLoad);
    }
  }
}
