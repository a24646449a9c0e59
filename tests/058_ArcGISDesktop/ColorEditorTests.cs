using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ColorEditorTests
  {
    // Job: the color editor shows an RGB red in its other color models: each model's editor
    // converts the color into its own channels and keeps its transparency.
    [Fact]
    public void RedIsConvertedIntoTheOtherColorModels()
    {
      var red = CIMColor.CreateRGBColor(255, 0, 0, 60);
      var editor = new ColorEditorVM(red);

      var hsv = editor.ColorModelVMSource.OfType<HSVColorEditorVM>().Single().ConvertToColorSpace(red);
      var cmyk = editor.ColorModelVMSource.OfType<CMYKColorEditorVM>().Single().ConvertToColorSpace(red);
      var hsl = editor.ColorModelVMSource.OfType<HSLColorEditorVM>().Single().ConvertToColorSpace(red);

      Assert.IsType<CIMHSVColor>(hsv);
      Assert.Equal(new double[] { 0, 100, 100, 60 }, hsv.Values);
      Assert.Equal(new double[] { 0, 100, 100, 0, 60 }, cmyk.Values);
      Assert.Equal(new double[] { 0, 100, 50, 60 }, hsl.Values);
    }

    // Job: moving the green slider of the RGB model changes the editor's color, and its hex
    // value follows.
    [Fact]
    public async Task GreenSliderChangesTheEditorColor()
    {
      var editor = new ColorEditorVM(CIMColor.CreateRGBColor(255, 0, 0));
      var rgb = editor.ColorModelVMSource.OfType<RGBColorEditorVM>().Single();
      var green = rgb.Sliders[1];
      await green.UpdateSliderColor(XmlUtil.SerializeCartoXObject(editor.Color));

      green.Value = 128;

      var color = Assert.IsType<CIMRGBColor>(editor.Color);
      Assert.Equal((255f, 128f, 0f), (color.R, color.G, color.B));
      Assert.Equal("FF8000", editor.HexValue);
    }

    // An edit through a spot color's alternate model changes the spot color's alternative color;
    // the editor's color stays the spot color with its tint.
    [Fact]
    public async Task AlternateModelEditsTheSpotColorsAlternative()
    {
      var spot = CIMColor.CreateSpotColor("Ink", new CIMSpotColorSpace { AlternativeColor = CIMColor.CreateCMYKColor(0, 0, 0, 100) }, 70);
      var editor = new ColorEditorVM(spot);
      var spotModel = editor.ColorModelVMSource.OfType<SpotColorEditorVM>().Single();
      spotModel.AlternateColorModelVM = new CMYKColorEditorVM(editor);
      var black = spotModel.AlternateColorModelVM.Sliders[3];
      await black.UpdateSliderColor(XmlUtil.SerializeCartoXObject(spotModel.AlternativeColor));

      black.Value = 40;

      var color = Assert.IsType<CIMSpotColor>(editor.Color);
      Assert.Equal(70, color.Values[0]);
      Assert.Equal(40, ((CIMSpotColorSpace)color.ColorSpace).AlternativeColor.GetColorComponent(3));
    }
  }
}
