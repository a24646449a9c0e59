using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Core.CoordinateSystem
{
  /// <summary>
  /// Tells whether a name may be given to a custom coordinate system, datum, vertical datum or
  /// spheroid: it may not be the name of one that the coordinate system factory defines. The
  /// factory's names are read once from its predefined coordinate systems and their WKT.
  /// </summary>
  internal static class FactoryCoordinateSystemNamesHelper
  {
    private static readonly Regex _datumRegex = new Regex(@"(?<!V)DATUM\[""([^""]+)""", RegexOptions.Compiled);
    private static readonly Regex _vdatumRegex = new Regex(@"VDATUM\[""([^""]+)""", RegexOptions.Compiled);
    private static readonly Regex _spheroidRegex = new Regex(@"SPHEROID\[""([^""]+)""", RegexOptions.Compiled);

    private static readonly Lazy<FactoryNames> _names = new Lazy<FactoryNames>(ReadFactoryNames);

    public static bool IsNameValidForCustomCoordinateSystem(string name) => !_names.Value.CoordinateSystems.Contains(name);

    public static bool IsNameValidForCustomDatum(string name) => !_names.Value.Datums.Contains(name);

    public static bool IsNameValidForCustomVDatum(string name) => !_names.Value.VDatums.Contains(name);

    public static bool IsNameValidForCustomSpheroid(string name) => !_names.Value.Spheroids.Contains(name);

    private sealed class FactoryNames
    {
      public readonly HashSet<string> CoordinateSystems = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      public readonly HashSet<string> Datums = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      public readonly HashSet<string> VDatums = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      public readonly HashSet<string> Spheroids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    private static FactoryNames ReadFactoryNames()
    {
      var names = new FactoryNames();
      var entries = GeometryEngine.Instance.GetPredefinedCoordinateSystemList(
        CoordinateSystemFilter.GeographicCoordinateSystem | CoordinateSystemFilter.ProjectedCoordinateSystem | CoordinateSystemFilter.VerticalCoordinateSystem);
      foreach (var entry in entries)
      {
        if (!string.IsNullOrEmpty(entry.Name))
          names.CoordinateSystems.Add(entry.Name);
        // The entry's third value holds the coordinate system's WKT.
        string wkt = entry.Category;
        if (string.IsNullOrEmpty(wkt))
          continue;
        AddMatches(_datumRegex, wkt, names.Datums);
        AddMatches(_vdatumRegex, wkt, names.VDatums);
        AddMatches(_spheroidRegex, wkt, names.Spheroids);
      }
      return names;
    }

    private static void AddMatches(Regex regex, string wkt, HashSet<string> names)
    {
      foreach (Match match in regex.Matches(wkt))
        names.Add(match.Groups[1].Value);
    }
  }
}
