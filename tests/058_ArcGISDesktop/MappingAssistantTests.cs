using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MappingAssistantTests
  {
    // Job: the assistant finds the layers that a name the user gives may mean.
    [Fact]
    public void ALayerNameFindsItsExactMatchOrElseEveryNearOne()
    {
      var layers = new List<AILayerInformation> { new("Parcels", "FeatureLayer", "CIMPATH=a"), new("parcels", "FeatureLayer", "CIMPATH=b"),
        new("Preferred Parcels", "FeatureLayer", "CIMPATH=c"), new("Roads", "FeatureLayer", "CIMPATH=d") };

      // An exact name (any case) gives every layer of that name only.
      Assert.Equal(new[] { "CIMPATH=a", "CIMPATH=b" }, MappingAssistantExtension.GetCandidateLayers("PARCELS", layers).Select(l => l.URI));
      // Without one, every layer whose name holds the name or nearly matches it.
      Assert.Equal(new[] { "CIMPATH=a", "CIMPATH=b", "CIMPATH=c" }, MappingAssistantExtension.GetCandidateLayers("Parcl", layers).Select(l => l.URI));
      Assert.Equal("\n\n 1. Parcels,\n 2. Roads\n\n", MappingAssistantExtension.GetLayersAsBulletedListString(new() { layers[0], layers[3] }));
    }
  }
}
