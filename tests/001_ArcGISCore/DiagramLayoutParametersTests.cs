using System.Linq;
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

    // Job: separating overlapping edges with the default parameters shifts them by an edge spacing
    // within the documented [5..500] range.
    [Fact]
    public void DefaultEdgeSpacingIsWithinItsDocumentedRange()
    {
      string parameters = new ReshapeEdgesDiagramLayoutParameters { ReshapeOperation = ReshapeEdgesDiagramLayoutParameters.Operation.SeparateOverlappingEdges }.LayoutParameters;

      using var document = JsonDocument.Parse(parameters);
      var items = document.RootElement.GetProperty("propertySetItems").EnumerateArray().ToList();
      double spacing = items[items.FindIndex(item => item.ValueKind == JsonValueKind.String && item.GetString() == "shift_between_edge") + 1].GetDouble();

      Assert.InRange(spacing, 5, 500);
    }
  }
}
