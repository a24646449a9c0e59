using System;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  // The configuration as the part's code reads it: the module and the dock panes under the ids the code finds them by,
  // each declared class standing in the assembly.
  [Collection("Framework model")]
  public class TransportationConfigurationTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeLooksUp()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "034_ArcGISDesktopInternalNetworkAnal", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, typeof(NetworkAnalysisTransportationModule).Assembly.Location);

      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_networkanalysis_transportation_module"));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_networkanalysis_transportation_Directions_DockPane"));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_networkanalysis_transportation_NetworkElementsExplore_DockPane"));
      // The location allocation controls that the enable and buddy labels find by id, and the import buttons the
      // module lists for a solve type (their ids name the sublayer they load).
      foreach (string id in new[] { "LocationAllocation_ProblemType_Capacity_Edit", "LocationAllocation_ProblemType_CostTransformationFunction_TransformationFactor_Edit",
        "LocationAllocation_ProblemType_CostTransformationFunction_Type_Cbo", "LocationAllocation_ProblemType_TargetMarketSharePercentage_Spinner",
        "InputData_Import_RTE_Stops", "InputData_Import_VRP_Orders" })
        Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_networkanalysis_transportation_" + id));

      // Read from the assembly's metadata: the views' WPF bases do not load here.
      using var peReader = new PEReader(File.OpenRead(typeof(NetworkAnalysisTransportationModule).Assembly.Location));
      var metadata = peReader.GetMetadataReader();
      var typeNames = metadata.TypeDefinitions.Select(metadata.GetTypeDefinition)
        .Select(t => metadata.GetString(t.Namespace) + "." + metadata.GetString(t.Name)).ToHashSet();
      var missing = config.Descendants().Select(e => (string)e.Attribute("className")).Where(n => n != null)
        .Where(n => !typeNames.Contains(n)).ToList();
      Assert.True(missing.Count == 0, string.Join(", ", missing));
    }
  }
}
