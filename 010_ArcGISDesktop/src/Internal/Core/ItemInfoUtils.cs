using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Reads and writes an item's extra properties: propertyNames and propertyValues are parallel
  /// comma separated lists, e.g. names "domain,owner" and values "myContent,joe".
  /// </summary>
  internal static class ItemInfoUtils
  {
    private const char Delimiter = ',';

    public static string GetPropertyValue(ref ItemInfoValue iiv, string propName)
    {
      if (string.IsNullOrEmpty(propName) || string.IsNullOrEmpty(iiv.propertyNames) || iiv.propertyValues == null)
        return string.Empty;
      var names = iiv.propertyNames.Split(Delimiter);
      var values = iiv.propertyValues.Split(Delimiter);
      int index = Array.IndexOf(names, propName);
      return index >= 0 && index < values.Length ? values[index] : string.Empty;
    }

    /// <summary>Sets the value of the named property, adding the property when the item has none of that name.</summary>
    public static void UpdatePropertyValue(ref ItemInfoValue iiv, string propName, string newPropValue)
    {
      if (string.IsNullOrEmpty(iiv.propertyNames))
      {
        AppendPropertyValue(ref iiv, propName, newPropValue);
        return;
      }
      var names = iiv.propertyNames.Split(Delimiter);
      var values = (iiv.propertyValues ?? string.Empty).Split(Delimiter).ToList();
      int index = Array.IndexOf(names, propName);
      if (index < 0 || index >= values.Count)
      {
        AppendPropertyValue(ref iiv, propName, newPropValue);
        return;
      }
      values[index] = newPropValue ?? string.Empty;
      iiv.propertyValues = string.Join(Delimiter, values);
    }

    /// <summary>Adds a property at the end of the lists.</summary>
    public static void AppendPropertyValue(ref ItemInfoValue iiv, string propName, string newPropValue)
    {
      if (!string.IsNullOrEmpty(iiv.propertyNames))
      {
        iiv.propertyNames += Delimiter;
        iiv.propertyValues += Delimiter;
      }
      iiv.propertyNames += propName;
      iiv.propertyValues += newPropValue ?? string.Empty;
    }
  }
}
