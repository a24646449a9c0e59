/*
 * Loads the part's Config.daml into the shared framework model and checks that the customization
 * registry finds a module, ten dock panes, five commands and two property sheets under the ids
 * given. The file is found from this source file's own path, so the test does not depend on the
 * working folder.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.NetworkAnalysis.Facility;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopNetworkAnalysisFacility
{
  // The configuration as the part's code reads it: the module, the dock panes and tools under the ids the code finds
  // them by, and the options sheets with the pages that the module opens.
  [Collection("Framework model")]
  public class FacilityConfigurationTests
  {
    /// <summary>
    /// CallerFilePath fills testFile with this file's compile-time path; from
    /// tests/032_ArcGISDesktopNetworkAnalysisFaci, two ".." steps reach the folder that holds
    /// tests.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeLooksUp()
    {
      // The model is shared by the "Framework model" collection, so it is reset before this
      // configuration is added.
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "032_ArcGISDesktopNetworkAnalysisFaci", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, typeof(NetworkAnalysisFacilityModule).Assembly.Location);

      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_networkanalysis_utility_module"));
      // Each id is the prefix plus the pane name, e.g.
      // "esri_networkanalysis_utility_FindCircuitsPane".
      foreach (string pane in new[] { "ModifyStartingPointsAndBarriersPane", "ModifyAssociationsPane", "ModifyControllerPane", "FindSubnetworkPane",
        "FindCircuitsPane", "CreateCircuitPane", "ConnectivityInfo_Pane", "UnitIDOperationsPane", "ModifyTerminalPathsPane", "ModifyTerminalConnectionsPane" })
        Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_networkanalysis_utility_" + pane));
      foreach (string command in new[] { "associations_SelectContainersTool", "associations_SelectSourceFeatureTool", "Containment_Btn", "Flash_NetworkElement", "TracingSelectUNFeaturesTool" })
        Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_networkanalysis_utility_" + command));
      // The is-check fails both when nothing is found and when the record is of another kind.
      Assert.True(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePropertySheet, "esri_traceNetwork_optionsPropertySheet") is PropertySheetRecord);
      Assert.True(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePropertySheet, "esri_utilityNetwork_optionsPropertySheet") is PropertySheetRecord);
    }
  }
}
