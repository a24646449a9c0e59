using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class OrthoProductOrthorectifyPageTests
  {
    /// <summary>The ortho products wizard's data, as the wizard holds it.</summary>
    internal interface IOPWizardData : IOrthoProductsWizardData, IWizardData
    {
    }

    // Job: in the custom products wizard with no DEM chosen, the orthorectification page is valid only
    // when a later step (DEM processing, seamlines, colour balancing or the orthomosaic) runs.
    [Fact]
    public void WithoutADEMTheCustomRunNeedsALaterStep()
    {
      dynamic custom = new ObservableNativePSWrapper();
      custom.DEMProcessingIsEnabled = false;
      custom.GenerateSeamlines = false;
      custom.ColorBalance = false;
      custom.GenerateOrthomosaic = false;
      dynamic mosaic = new ObservableNativePSWrapper();
      mosaic.CollectionOrthorectificationDEM = "";
      var data = ChangeDetectionPagesTests.Answer<IOPWizardData>(("get_WizardMode", esriOrthoProductsWizardMode.Custom),
        ("get_CustomizationParameters", (ObservableNativePSWrapper)custom), ("get_OrthomosaicGenerationParameters", (ObservableNativePSWrapper)mosaic));
      var page = new OrthoProdOrthorectifyViewModel(ChangeDetectionPagesTests.Answer<IWizard>(("get_WizardData", data)));

      page.OnWizardDataChanged();
      Assert.True(page.Applies);
      Assert.False(page.IsValid);

      custom.GenerateOrthomosaic = true;
      page.OnWizardDataChanged();
      Assert.True(page.IsValid);
    }
  }
}
