using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Utils.Context.Util
{
  /// <summary>CIM colors as the screens draw them.</summary>
  internal static class ColorExtensions
  {
    /// <summary>The color's red, green, blue and alpha (a percentage in the CIM) as a screen color; black for none.</summary>
    public static System.Windows.Media.Color ToUIColor(this CIMRGBColor color)
    {
      if (color == null)
        return System.Windows.Media.Colors.Black;
      return System.Windows.Media.Color.FromArgb((byte)(color.Alpha * 255 / 100), (byte)color.R, (byte)color.G, (byte)color.B);
    }
  }
}
