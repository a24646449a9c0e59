using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil;
using ArcGIS.Desktop.Internal.Mapping.Annotation.Wizards;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AnnotationWizardPagesTests
  {
    // Job: the create feature class wizard's annotation properties page shows for an annotation feature class and
    // hands the label engine chosen on it to the wizard as that engine's general placement properties; the wizard's
    // model records it as its current page.
    [Fact]
    public void ChosenLabelEngineGoesToTheWizardAsItsPlacementProperties()
    {
      var wizard = new CreateFeatureClassWizardModel(null);
      var page = new AnnotationPropertiesViewModel();
      _ = new WizardViewModel(new WizardPage[] { page }, wizard);
      Assert.Same(page, wizard.CurrentPage);
      Assert.False(page.IsVisible);

      wizard.FeatureClassType = AnnoUtil.AnnotationFeatureClass;
      Assert.True(page.IsVisible);
      Assert.IsType<CIMMaplexGeneralPlacementProperties>(wizard.GeneralplacementProperties);

      page.LabelEngine = CreateAnnotationFeatureClass.LabelEngineStandard;

      Assert.IsType<CIMStandardGeneralPlacementProperties>(wizard.GeneralplacementProperties);
      Assert.False(page.IsMaplex);
    }
  }
}
