using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The color ramp sample, the display transform and the WPF color of a CIM color that the timelines' spans and items use.</summary>
  internal static partial class ColorHelper
  {
    private static IColorService ColorService() => ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IColorService>();

    /// <summary>The ramp's color at the position (0 to 1) under the color management arguments.</summary>
    public static CIMColor GetRampColor(CIMColorRamp colorRamp, double position, IColorMgmtArgsInterop colorMgmtArgsInterop) =>
      ColorService().GetRampColor(XmlUtil.ToXml(colorRamp), position, colorMgmtArgsInterop).DeserializeCIMObject() as CIMColor;

    /// <summary>The XML of the color as an RGB color for the screen, transformed under the color management settings.</summary>
    public static string TransformColorForWPF(CIMColor color, ColorManagementSettings colorManagementSettings)
    {
      var colorMgmtArgsInterop = Utilities.CreateSettingsArgsFromColorMgmtSettings(false, colorManagementSettings);
      return ColorService().TransformColorToRGBForWPF(XmlUtil.ToXml(color), colorMgmtArgsInterop, colorMgmtArgsInterop);
    }

    /// <summary>The WPF color of a CIM color's XML (its RGB equivalent, its alpha); transparent for no color.</summary>
    public static Color UIColor(string colorXml)
    {
      var rgb = string.IsNullOrEmpty(colorXml) ? null : ColorFactory.Instance.ConvertToRGB(colorXml.DeserializeCIMObject() as CIMColor);
      if (rgb == null)
        return Colors.Transparent;
      return Color.FromArgb((byte)(rgb.Alpha * 255 / 100), (byte)rgb.R, (byte)rgb.G, (byte)rgb.B);
    }
  }
}
