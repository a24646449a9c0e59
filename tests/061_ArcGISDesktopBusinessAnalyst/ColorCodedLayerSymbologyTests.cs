using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class ColorCodedLayerSymbologyTests
  {
    [Fact]
    public void ClassBreaksAreComputedFromTheLayersValues()
    {
      var values = new double[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

      Assert.Equal(new double[] { 2, 4, 6, 8, 10 }, BAColorCodedLayerSymbologyViewModel.ComputeClassBreaks(values, ClassificationMethod.EqualInterval, 5));
      Assert.Equal(new double[] { 2, 5, 8, 10 }, BAColorCodedLayerSymbologyViewModel.ComputeClassBreaks(values, ClassificationMethod.Quantile, 4));
    }
  }
}
