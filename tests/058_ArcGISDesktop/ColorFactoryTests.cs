/*
 * Checks ColorFactory's sampling of colour ramps and its conversion of other colour models to RGB.
 * Comparisons use only the red, green and blue values, taken through the Rgb helper.
 */
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ColorFactoryTests
  {
    /// <summary>
    /// Takes the first three values, so alpha and any further channels are left out of comparisons.
    /// </summary>
    private static double[] Rgb(CIMColor c) => c.Values.Take(3).ToArray();

    [Fact]
    public void ClassColorsAreTakenEvenlyAlongALinearRamp()
    {
      var ramp = new CIMLinearContinuousColorRamp { FromColor = ColorFactory.Instance.BlackRGB, ToColor = ColorFactory.Instance.WhiteRGB };
      var colors = ColorFactory.Instance.GenerateColorsFromColorRamp(ramp, 3);
      Assert.Equal(new[] { 0.0, 0, 0 }, Rgb(colors[0]));
      // Three classes from black to white give steps 0, 0.5 and 1. The middle value, 127.5, is
      // expected as 128.
      Assert.Equal(new[] { 128.0, 128, 128 }, Rgb(colors[1]));
      Assert.Equal(new[] { 255.0, 255, 255 }, Rgb(colors[2]));
    }

    [Fact]
    public void PolarRampTurnsTheHueAndMultipartRampSharesByWeight()
    {
      var polar = new CIMPolarContinuousColorRamp { FromColor = CIMColor.CreateHSVColor(0, 100, 100), ToColor = CIMColor.CreateHSVColor(240, 100, 100) };
      var turned = ColorFactory.Instance.GenerateColorsFromColorRamp(polar, 3);
      // The ramp runs from red (hue 0) to blue (hue 240). Its midpoint is hue 120, which at full
      // saturation and value is pure green rather than a mix of red and blue.
      Assert.Equal(new[] { 0.0, 255, 0 }, Rgb(turned[1]));  // hue 120 halfway

      var multipart = new CIMMultipartColorRamp
      {
        ColorRamps = new CIMColorRamp[]
        {
          new CIMLinearContinuousColorRamp { FromColor = ColorFactory.Instance.RedRGB, ToColor = ColorFactory.Instance.RedRGB },
          new CIMLinearContinuousColorRamp { FromColor = ColorFactory.Instance.BlueRGB, ToColor = ColorFactory.Instance.BlueRGB },
        },
        Weights = new[] { 3.0, 1.0 },
      };
      // Weights 3 and 1 split five colours so that four come from the red part. The next line
      // counts the colours whose red value is 255.
      var shared = ColorFactory.Instance.GenerateColorsFromColorRamp(multipart, 5);
      Assert.Equal(4, shared.Count(c => c.Values[0] == 255));
      // Asking for zero colours gives an empty result.
      Assert.Empty(ColorFactory.Instance.GenerateColorsFromColorRamp(multipart, 0));
    }

    [Fact]
    public void ConvertsOtherColorModelsToRgb()
    {
      Assert.Equal(new[] { 0.0, 0, 255 }, Rgb(ColorFactory.Instance.ConvertToRGB(CIMColor.CreateHSVColor(240, 100, 100))));
      Assert.Equal(new[] { 255.0, 0, 0 }, Rgb(ColorFactory.Instance.ConvertToRGB(CIMColor.CreateCMYKColor(0, 100, 100, 0))));
      Assert.Equal(new[] { 255.0, 255, 255 }, Rgb(ColorFactory.Instance.ConvertToRGB(CIMColor.CreateLABColor(100, 0, 0))));
      // Values[3] is the alpha value of the RGB result, and the HSL colour's alpha of 50 is
      // expected to carry over.
      Assert.Equal(50, ColorFactory.Instance.ConvertToRGB(CIMColor.CreateHSLColor(0, 100, 50, 50)).Values[3]);
    }
  }
}
