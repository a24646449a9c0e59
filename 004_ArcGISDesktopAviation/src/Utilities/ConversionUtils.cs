using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Utilities
{
  /// <summary>
  /// Turns obstacle points into coordinate text in the format chosen for the obstacle evaluation
  /// (and back), and units into their abbreviations.
  /// </summary>
  internal static class ConversionUtils
  {
    private static GeoCoordinateType ToGeoCoordinateType(CoordinateTypes type) => type switch
    {
      CoordinateTypes.DDM => GeoCoordinateType.DDM,
      CoordinateTypes.DMS => GeoCoordinateType.DMS,
      CoordinateTypes.MGRS => GeoCoordinateType.MGRS,
      CoordinateTypes.USNG => GeoCoordinateType.USNG,
      CoordinateTypes.UTM => GeoCoordinateType.UTM,
      _ => GeoCoordinateType.DD
    };

    private static CoordinateTypes SelectedCoordinateType => AviationModule.EvaluateObstacleVM?.SelectedCoordinateType ?? CoordinateTypes.DD;

    /// <summary>The point as coordinate text in the selected format; empty for no point.</summary>
    internal static string GetCoordinateString(MapPoint point)
    {
      if (point == null || point.IsEmpty)
        return string.Empty;
      return point.ToGeoCoordinateString(new ToGeoCoordinateParameter(ToGeoCoordinateType(SelectedCoordinateType)));
    }

    /// <summary>
    /// The WGS 1984 point that the coordinate text names, read in the selected format first and
    /// then in the others (the text may have been written in another); with hasZ the point takes
    /// z. Null when no format reads the text.
    /// </summary>
    internal static MapPoint GetMapPointFromGeoString(string coordinate, bool hasZ, double z)
    {
      if (string.IsNullOrWhiteSpace(coordinate))
        return null;
      var selected = SelectedCoordinateType;
      var types = new List<CoordinateTypes> { selected };
      types.AddRange(Enum.GetValues<CoordinateTypes>().Where(type => type != selected));
      foreach (var type in types)
      {
        try
        {
          var point = MapPointBuilder.FromGeoCoordinateString(coordinate, SpatialReferences.WGS84, ToGeoCoordinateType(type));
          if (point == null || point.IsEmpty)
            continue;
          return hasZ ? MapPointBuilder.CreateMapPoint(point.X, point.Y, z, point.SpatialReference) : point;
        }
        catch (ArgumentException)
        {
        }
      }
      return null;
    }

    /// <summary>The unit's abbreviation, as obstacle heights are shown with it ("m", "ft").</summary>
    internal static string Convert(esriUnits unit) => unit switch
    {
      esriUnits.esriInches or esriUnits.esriIntInches => "in",
      esriUnits.esriPoints => "pt",
      esriUnits.esriFeet or esriUnits.esriIntFeet => "ft",
      esriUnits.esriYards or esriUnits.esriIntYards => "yd",
      esriUnits.esriMiles or esriUnits.esriIntMiles => "mi",
      esriUnits.esriNauticalMiles or esriUnits.esriIntNauticalMiles => "NM",
      esriUnits.esriMillimeters => "mm",
      esriUnits.esriCentimeters => "cm",
      esriUnits.esriDecimeters => "dm",
      esriUnits.esriMeters => "m",
      esriUnits.esriKilometers => "km",
      esriUnits.esriDecimalDegrees => "°",
      _ => string.Empty
    };
  }
}
