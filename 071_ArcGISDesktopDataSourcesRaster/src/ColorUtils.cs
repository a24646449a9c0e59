using System.Globalization;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// Colour text helpers of the raster pages.
  /// </summary>
  internal static class ColorUtils
  {
    private static readonly Regex _decimalColor = new Regex(@"^\s*(\d+)\s*$");

    /// <summary>
    /// A decimal colour (0xRRGGBB written in decimal, e.g. "16711680") as "#RRGGBB" ("#FF0000").
    /// Text that is not a decimal colour comes back as given.
    /// </summary>
    public static string DecimalToHexRegex(string value)
    {
      var match = value == null ? null : _decimalColor.Match(value);
      if (match == null || !match.Success || !long.TryParse(match.Groups[1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out long color) || color > 0xFFFFFF)
        return value;
      return "#" + color.ToString("X6", CultureInfo.InvariantCulture);
    }
  }
}
