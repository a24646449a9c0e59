/*
 * Tests ApplyColorPickerChanges: a colour change hands a copy of the new colour to the callback
 * with the old alpha kept, and a transparency change writes the alpha into the held colour without
 * handing anything on.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.Charts
{
  // A colour picked on the chart format ribbon, handed on to the chart element's definition.
  public class ChartColorPickerTests
  {
    [Fact]
    public void ANewColourKeepsTheOldTransparencyAndIsHandedOnAsACopy()
    {
      var oldColor = CIMColor.CreateRGBColor(0, 0, 0, 40);
      var newColor = CIMColor.CreateRGBColor(200, 10, 10);
      object handedOn = null;

      ChartUtils.ApplyColorPickerChanges(oldColor, newColor, value => handedOn = value, ColorPickerElement.Color);

      var color = Assert.IsType<CIMRGBColor>(handedOn);
      Assert.NotSame(newColor, color);
      Assert.Equal(200, color.R);
      // Alpha 40 comes from the old colour, because the new one was made with no alpha given.
      Assert.Equal(40, color.Alpha);
    }

    [Fact]
    public void AChangeOfTransparencyAloneIsWrittenIntoTheHeldColour()
    {
      var oldColor = CIMColor.CreateRGBColor(0, 0, 0, 40);
      bool handedOn = false;

      ChartUtils.ApplyColorPickerChanges(oldColor, CIMColor.CreateRGBColor(0, 0, 0, 70), _ => handedOn = true, ColorPickerElement.Transparency);

      Assert.False(handedOn);
      Assert.Equal(70, oldColor.Alpha);
    }
  }
}
