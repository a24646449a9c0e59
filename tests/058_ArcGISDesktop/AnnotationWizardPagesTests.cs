using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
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

    // Job: linking the annotation feature class to features before a feature class is picked leaves the default
    // annotation class without a label expression or query, so the annotation classes page is not valid.
    [Fact]
    public async Task LinkedClassWithoutExpressionLeavesTheClassesPageInvalid()
    {
      // A stand-in for the engine's labeling service: the default class takes no placement properties from it.
      ServiceManager.Register(DispatchProxy.Create<ILabelingService, LabelingService>());
      try
      {
        var wizard = new CreateFeatureClassWizardModel(null);
        var page = new AnnotationClassesViewModel();
        _ = new WizardViewModel(new WizardPage[] { page }, wizard);
        wizard.FeatureClassType = AnnoUtil.AnnotationFeatureClass;
        for (int i = 0; i < 100 && wizard.AnnoClasses == null; i++)
          await Task.Delay(20);
        Assert.Single(wizard.AnnoClasses);
        Assert.True(page.IsValid);

        wizard.IsFeatureLinked = true;
        for (int i = 0; i < 100 && page.IsValid; i++)
          await Task.Delay(20);

        Assert.False(page.IsValid);
      }
      finally
      {
        ServiceManager.Register<ILabelingService>(null);
      }
    }

    public class LabelingService : DispatchProxy
    {
      protected override object Invoke(MethodInfo method, object[] args) => null;
    }
  }
}
