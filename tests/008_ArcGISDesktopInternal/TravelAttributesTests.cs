/*
 * Tests an evaluated network attribute's view model: a new units descriptor reaches the model
 * while the cost attribute keeps its Cost item type, and a typed name that is then reset leaves
 * the name unchanged.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using Xunit;

namespace Tests.Catalog
{
  public class TravelAttributesTests
  {
    [Fact]
    public void AnAttributesNewUnitsAndANameTypedAndResetReachItsModelAsMeant()
    {
      var model = new EvaluatedNetworkAttribute { Name = "Minutes", UsageType = esriNetworkAttributeUsageType.esriNAUTCost, Units = esriNetworkAttributeUnits2.esriNAUMinutes };
      var attribute = new EvaluatedNetworkAttributeViewModel(model, null);

      attribute.NetworkAttributeUnitsDescriptor = new NetworkAttributeUnitsDescriptor(esriNetworkAttributeUnits2.Hours);
      Assert.Equal(esriNetworkAttributeUnits2.Hours, model.Units);
      Assert.Equal(TravelAttributeItemType.Cost, attribute.ItemType);

      // A rename that is reset leaves the attribute's name as it was.
      attribute.IsEditFocused = true;
      attribute.EditName = "Hours";
      attribute.ResetEditNameCmd.Execute(null);
      Assert.Equal("Minutes", attribute.EditName);
      Assert.Equal("Minutes", model.Name);
      Assert.False(attribute.IsEditFocused);
      // Built with null as its second constructor argument, the attribute is expected to report no
      // assignment models.
      Assert.Empty(attribute.QueryAssignmentModels());
    }
  }
}
