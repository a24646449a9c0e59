/*
 * Converts a CIMScaleFormat to its comma-separated key=value text and back. ToXmlFormat writes the
 * items, and FromXmlFormat reads them into a new format that starts from the CIM defaults. Both
 * use Bool and IsTrue, so booleans are written as lowercase "true"/"false" and read back in any
 * case. The optional items eq, pu with puv, and mu are written only when set; an item absent on
 * reading leaves the default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A CIM scale format as the format string of the engine's scales service and back: comma
  /// separated "key=value" items (format, sep, rev, dpt, dp, ts, eq, pu, puv, mu, cap, abbr), the
  /// numbers in invariant culture and the units by their codes. Keys the CIM format has no member
  /// for (autorev) are kept by the service and skipped here.
  /// </summary>
  internal static class CIMScaleFormatHelper
  {
    internal static string ToXmlFormat(CIMScaleFormat format)
    {
      // Null in gives null out, whereas FromXmlFormat never returns null.
      if (format == null)
        return null;
      var items = new List<string>
      {
        "format=" + ((int)format.FormatType).ToString(CultureInfo.InvariantCulture),
        "sep=" + format.Separator,
        "rev=" + Bool(format.ReverseOrder),
        "dpt=" + format.DecimalPlacesThreshold.ToString(CultureInfo.InvariantCulture),
        "dp=" + format.DecimalPlaces.ToString(CultureInfo.InvariantCulture),
        "ts=" + Bool(format.ShowThousandSeparator),
      };
      if (!string.IsNullOrEmpty(format.EqualsSign))
        items.Add("eq=" + format.EqualsSign);
      // puv is written only along with pu, but on reading each is applied on its own.
      if (format.PageUnits != null)
      {
        items.Add("pu=" + format.PageUnits.FactoryCode.ToString(CultureInfo.InvariantCulture));
        items.Add("puv=" + format.PageUnitValue.ToString(CultureInfo.InvariantCulture));
      }
      if (format.MapUnits != null)
        items.Add("mu=" + format.MapUnits.FactoryCode.ToString(CultureInfo.InvariantCulture));
      items.Add("cap=" + Bool(format.CapitalizeUnits));
      items.Add("abbr=" + Bool(format.AbbreviateUnits));
      // The reader trims each piece, so the space after each comma is dropped again.
      return string.Join(", ", items);
    }

    internal static CIMScaleFormat FromXmlFormat(string formatString)
    {
      var format = new CIMScaleFormat();
      // Empty or blank text gives the default format.
      if (string.IsNullOrWhiteSpace(formatString))
        return format;
      foreach (var item in formatString.Split(','))
      {
        // The split is at the first '=', so a value may itself contain '='; for example " eq=="
        // gives key "eq" and value "=".
        int eq = item.IndexOf('=');
        // A piece with no '=' or with an empty key (starting with '=') is skipped.
        if (eq <= 0)
          continue;
        string key = item.Substring(0, eq).Trim();
        string value = item.Substring(eq + 1).Trim();
        // Keys must match exactly, including case; any other key changes nothing.
        switch (key)
        {
          // A number that does not parse leaves the member at its default instead of failing the
          // whole read.
          case "format": if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int type)) format.FormatType = (ScaleFormatType)type; break;
          case "sep": format.Separator = value; break;
          case "rev": format.ReverseOrder = IsTrue(value); break;
          case "dpt": if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double threshold)) format.DecimalPlacesThreshold = threshold; break;
          case "dp": if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int places)) format.DecimalPlaces = places; break;
          case "ts": format.ShowThousandSeparator = IsTrue(value); break;
          case "eq": format.EqualsSign = value; break;
          case "pu": if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int pageUnit)) format.PageUnits = LinearUnit.CreateLinearUnit(pageUnit); break;
          case "puv": if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double pageValue)) format.PageUnitValue = pageValue; break;
          case "mu": if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int mapUnit)) format.MapUnits = LinearUnit.CreateLinearUnit(mapUnit); break;
          case "cap": format.CapitalizeUnits = IsTrue(value); break;
          case "abbr": format.AbbreviateUnits = IsTrue(value); break;
        }
      }
      return format;
    }

    private static string Bool(bool value) => value ? "true" : "false";

    /// <summary>
    /// Any other text, such as "1" or "yes", reads as false.
    /// </summary>
    private static bool IsTrue(string value) => string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
  }
}
