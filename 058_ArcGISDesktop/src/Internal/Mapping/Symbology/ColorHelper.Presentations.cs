using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal static partial class ColorHelper
  {
    /// <summary>The color as an RGB color under the color management arguments (null for no color).</summary>
    public static CIMRGBColor ConvertToRGB(CIMColor color, IColorMgmtArgsInterop colorMgmtArgsInterop) =>
      color == null ? null : ColorService().ConvertToRGB(XmlUtil.ToXml(color), colorMgmtArgsInterop).DeserializeCIMObject() as CIMRGBColor;
  }
}
