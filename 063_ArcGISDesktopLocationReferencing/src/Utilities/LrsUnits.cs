using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// The units an LRS network measures its routes in: their names as the views show them (long, or
  /// the short form put after a number) and the linear units that convert measures between them.
  /// </summary>
  internal static class LrsUnits
  {
    private static readonly (esriUnits Unit, string Name, string ShortName, int FactoryCode)[] Units =
    {
      (esriUnits.esriInches, "Inches", "in", 109008),
      (esriUnits.esriPoints, "Points", "pt", 109016),
      (esriUnits.esriFeet, "Feet", "ft", 9002),
      (esriUnits.esriYards, "Yards", "yd", 9096),
      (esriUnits.esriMiles, "Miles", "mi", 9093),
      (esriUnits.esriNauticalMiles, "Nautical Miles", "nmi", 9030),
      (esriUnits.esriMillimeters, "Millimeters", "mm", 1025),
      (esriUnits.esriCentimeters, "Centimeters", "cm", 1033),
      (esriUnits.esriMeters, "Meters", "m", 9001),
      (esriUnits.esriKilometers, "Kilometers", "km", 9036),
      (esriUnits.esriDecimeters, "Decimeters", "dm", 109005),
      (esriUnits.esriIntInches, "International Inches", "in", 109008),
      (esriUnits.esriIntFeet, "International Feet", "ft", 9002),
      (esriUnits.esriIntYards, "International Yards", "yd", 9096),
      (esriUnits.esriIntMiles, "International Miles", "mi", 9093),
      (esriUnits.esriIntNauticalMiles, "International Nautical Miles", "nmi", 9030),
    };

    /// <summary>The unit's name, or its short form; empty for a unit that is not a length.</summary>
    internal static string GetUnitName(esriUnits unit, bool longName = true)
    {
      foreach (var entry in Units)
      {
        if (entry.Unit == unit)
          return longName ? entry.Name : entry.ShortName;
      }

      return string.Empty;
    }

    /// <summary>The unit of the given long name, as an int of esriUnits; esriUnknownUnits for another name.</summary>
    internal static int GetUnitValue(string unitName)
    {
      foreach (var entry in Units)
      {
        if (entry.Name == unitName)
          return (int)entry.Unit;
      }

      return (int)esriUnits.esriUnknownUnits;
    }

    /// <summary>The linear unit of the given long name; null for another name.</summary>
    internal static LinearUnit GetLinearUnit(string unitName)
    {
      return GetLinearUnit((esriUnits)GetUnitValue(unitName));
    }

    private static LinearUnit GetLinearUnit(esriUnits unit)
    {
      foreach (var entry in Units)
      {
        if (entry.Unit == unit)
          return LinearUnit.CreateLinearUnit(entry.FactoryCode);
      }

      return null;
    }

    /// <summary>
    /// The value, given in fromUnit, in toUnit. Where either unit is not known the value is given
    /// back as it is.
    /// </summary>
    internal static double ConvertUnits(double value, LinearUnit fromUnit, esriUnits toUnit)
    {
      var to = GetLinearUnit(toUnit);
      if (fromUnit == null || to == null)
        return value;

      return fromUnit.ConvertTo(value, to);
    }
  }
}
