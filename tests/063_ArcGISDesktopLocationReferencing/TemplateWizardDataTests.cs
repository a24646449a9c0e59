using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The template wizard's shared data: finishing a template clears its description and field lists but keeps the
  // network and product type for the next one; a full reset goes back to no network and the length product.
  public class TemplateWizardDataTests
  {
    [Fact]
    public void FinishKeepsNetworkAndProductTypeWhileResetClearsThem()
    {
      var data = new TemplatesWizardData { NetworkName = "Routes", NetworkID = 3, DataProductType = DataTemplateViewRes.FeatureCount, TemplateDescription = "d" };
      data.FeatureCountFields.Add(new TemplateFeatureCountField());
      var fields = data.FeatureCountFields;

      data.InitializeOnFinish();

      Assert.Equal(3, data.NetworkID);
      Assert.Equal(DataTemplateViewRes.FeatureCount, data.DataProductType);
      Assert.Equal(string.Empty, data.TemplateDescription);
      Assert.Empty(data.FeatureCountFields);
      Assert.Single(fields);

      data.Initialize();

      Assert.Equal(-1, data.NetworkID);
      Assert.Equal(string.Empty, data.NetworkName);
      Assert.Equal(DataTemplateViewRes.Length, data.DataProductType);
    }
  }
}
