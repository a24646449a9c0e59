using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Core.Language;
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

    // English is built in; another language runs only with its pack beside the program.
    [Fact]
    public void LanguagePack_IsNeededForALanguageOtherThanEnglish()
    {
      string pack = Path.Combine(LanguageModel.GetInstallDir(), "ca");
      if (Directory.Exists(pack))
        Directory.Delete(pack, true);

      Assert.True(LanguageModel.AreResourcesAvailable(new CultureInfo("en-GB")));
      Assert.False(LanguageModel.AreResourcesAvailable(new CultureInfo("ca-ES")));
      Directory.CreateDirectory(pack);
      try
      {
        Assert.True(LanguageModel.AreResourcesAvailable(new CultureInfo("ca-ES")));
      }
      finally
      {
        Directory.Delete(pack, true);
      }
      Assert.True(LanguageModel.DoesCultureExist("ca-ES"));
      Assert.False(LanguageModel.DoesCultureExist("xx-Nowhere"));
    }
  }
}
