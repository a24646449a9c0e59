using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class FeatureVisualizationAssistantTests
  {
    // Job: the feature visualization assistant makes a renderer only for a layer it is given; without one, each kind of
    // renderer answers the assistant with the invalid layer error and changes nothing.
    [Fact]
    public async Task ARendererIsMadeOnlyForAGivenLayer()
    {
      AIFunctionResult[] answers =
      [
        await FeatureVisualizationAssistantExtension.CreateGraduatedSymbolsRenderer(null, "graduated symbols by population"),
        await FeatureVisualizationAssistantExtension.CreateUnclassedRenderer(null, "unclassed colors by income"),
        await FeatureVisualizationAssistantExtension.CreateHeatMapRenderer(null, "a heat map"),
        await FeatureVisualizationAssistantExtension.CreateSimpleRenderer(null, "red dots"),
        await FeatureVisualizationAssistantExtension.CreateProportionalRenderer(null, "proportional symbols by sales"),
        await FeatureVisualizationAssistantExtension.CreateDotDensityRenderer(null, "dot density of population"),
      ];
      Assert.All(answers, answer => Assert.Equal(AIAssistantRes.FeatureVizSkill_LayerInvalid, Assert.IsType<AIFunctionError>(answer).Result));
    }
  }
}
