using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class TopologyValidationTests
  {
    // Job: the parcel validate commands queue the validation of the chosen topology layer; a layer whose data
    // connection names no topology fails the operation with a message instead of validating nothing.
    [Fact]
    public void ValidatingALayerWithoutATopologyFailsTheOperation()
    {
      var op = new EditOperation { Name = "Validate", ErrorMessage = "Validation failed." };
      op.ValidateAll(new TopologyLayer());
      Assert.False(op.IsEmpty);
      Assert.False(op.Execute());
      Assert.StartsWith("The layer", op.ErrorMessage);
    }
  }
}
