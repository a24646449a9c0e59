using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace ArcGIS.Desktop.Internal.Mapping.Raster
{
  internal static partial class DataSourceRasterHelper
  {
    /// <summary>
    /// One dimension of a layer's multidimensional info JSON (its variables, each with dimensions
    /// holding name, hasRanges and values), found by name, ignoring case: "name", "hasRanges" (false
    /// when not given) and "values" as an ArrayList; with rangesAsJson a [min, max] value stands as
    /// its JSON text, else as its min. Empty when no variable has the dimension.
    /// </summary>
    public static Dictionary<string, object> GetDimensionInfo(string multidimensionalInfo, string dimensionName, bool rangesAsJson)
    {
      var info = new Dictionary<string, object>();
      if (string.IsNullOrEmpty(multidimensionalInfo) || string.IsNullOrEmpty(dimensionName))
        return info;
      using var doc = JsonDocument.Parse(multidimensionalInfo);
      var root = doc.RootElement;
      if (root.TryGetProperty("multidimensionalInfo", out var inner))
        root = inner;
      if (!root.TryGetProperty("variables", out var variables))
        return info;
      foreach (var variable in variables.EnumerateArray())
      {
        if (!variable.TryGetProperty("dimensions", out var dimensions))
          continue;
        foreach (var dimension in dimensions.EnumerateArray())
        {
          if (!dimension.TryGetProperty("name", out var name) || !string.Equals(name.GetString(), dimensionName, StringComparison.OrdinalIgnoreCase))
            continue;
          var values = new ArrayList();
          if (dimension.TryGetProperty("values", out var items))
            foreach (var item in items.EnumerateArray())
              values.Add(item.ValueKind == JsonValueKind.Array ? (rangesAsJson ? item.GetRawText() : item[0].ToString()) : item.ToString());
          info["name"] = name.GetString();
          info["hasRanges"] = dimension.TryGetProperty("hasRanges", out var hasRanges) && hasRanges.ValueKind == JsonValueKind.True;
          info["values"] = values;
          return info;
        }
      }
      return info;
    }
  }
}
