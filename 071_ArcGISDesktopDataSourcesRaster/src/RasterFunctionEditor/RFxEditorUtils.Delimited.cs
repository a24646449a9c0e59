using System;
using System.Collections.Generic;
using System.Globalization;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>
    /// The "Key=Value" entries of a delimited string (for example a raster type's additional options,
    /// "A=1;B=x") as properties: a number is read in the invariant culture, other values stay text; an
    /// entry without "=" is a key with no value.
    /// </summary>
    public static IEnumerable<PropertySetProperty> DelimitedStringToCollectionInvariantCulture(string text, string delimiter)
    {
      var properties = new List<PropertySetProperty>();
      if (string.IsNullOrEmpty(text))
        return properties;

      foreach (string entry in text.Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries))
      {
        int split = entry.IndexOf('=');
        string key = (split < 0 ? entry : entry.Substring(0, split)).Trim();
        string value = split < 0 ? null : entry.Substring(split + 1).Trim();
        properties.Add(new PropertySetProperty
        {
          Key = key,
          Value = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : value
        });
      }
      return properties;
    }
  }
}
