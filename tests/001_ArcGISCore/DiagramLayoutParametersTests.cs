using System.Text.Json;
using ArcGIS.Core.Data.NetworkDiagrams;
using Xunit;

namespace Tests.ArcGISCore
{
  public class DiagramLayoutParametersTests
  {
    // Job: a diagram layout hands its parameters to the engine as a JSON property set, whose
    // booleans are JSON literals like the "is_active" one of the header.
    [Fact]
    public void LayoutParametersAreAJsonPropertySet()
    {
      string parameters = new GridDiagramLayoutParameters { PreserveContainers = true }.LayoutParameters;

      using var document = JsonDocument.Parse(parameters);
      var items = document.RootElement.GetProperty("propertySetItems");

      Assert.Equal("are_containers_preserved", items[6].GetString());
      Assert.Equal(JsonValueKind.True, items[7].ValueKind);
    }
  }
}
