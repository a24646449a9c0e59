using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class SymbologyPageTypeTests
  {
    // Rule: the symbology pane picks a renderer's page by its kind; a unique value renderer authored as
    // a bivariate one gets the bivariate page, and a class breaks renderer's page follows its break type.
    [Fact]
    public void RendererKindFollowsAuthoringAndBreakType()
    {
      Assert.Equal(FeatureRendererType.UniqueValueRenderer, SymbolizerUtils.GetRendererType(new CIMUniqueValueRenderer()));
      Assert.Equal(FeatureRendererType.BivariateChoroplethRenderer,
        SymbolizerUtils.GetRendererType(new CIMUniqueValueRenderer { AuthoringInfo = new CIMBivariateRendererAuthoringInfo() }));
      Assert.Equal(FeatureRendererType.GraduatedSymbolsRenderer,
        SymbolizerUtils.GetRendererType(new CIMClassBreaksRenderer { ClassBreakType = ClassBreakType.GraduatedSymbol }));
      Assert.Equal(FeatureRendererType.UnclassedChoroplethRenderer,
        SymbolizerUtils.GetRendererType(new CIMClassBreaksRenderer { ClassBreakType = ClassBreakType.UnclassedColor }));
      Assert.Equal(FeatureRendererType.UnknownRenderer, SymbolizerUtils.GetRendererType(null));
    }
  }
}
