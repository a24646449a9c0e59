using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Aviation;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopAviation
{
  // The aviation module as the part's code finds it: by its configuration's id.
  [Collection("Framework model")]
  public class AviationModuleTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: saved abbreviate annotation preferences fill the module's abbreviation cache per workspace and annotation
    // table (what the abbreviation menu reads); refilling a workspace first drops its rules.
    [Fact]
    public void AbbreviationPreferencesAreCachedPerWorkspaceAndTable()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "004_ArcGISDesktopAviation", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Aviation.dll"));
      var module = Assert.IsType<AviationModule>(Model.FindModule("esri_aviation_module"));

      module.CacheAbbreviateAnnotationPreferences("srv/aero",
        "{\"annotation_table\":\"ObstacleAnno\",\"linked_table\":\"VerticalStructure\",\"abbreviation_rules\":{\"Tower\":\"ABBREV\"}}",
        "AbbreviateAnnotation");
      var info = module.CacheAnnoTable_to_AbbreviateAnnoInfo[Tuple.Create("srv/aero", "ObstacleAnno")];
      Assert.Equal("VerticalStructure", info.slinkedCartoTableName);
      Assert.Equal("ABBREV", info.dictAnnoClassDesc_to_abbrevField["Tower"]);

      module.ClearCachedAbbreviateAnnotationPreferences("srv/aero");
      Assert.Empty(info.dictAnnoClassDesc_to_abbrevField);
    }
  }
}
