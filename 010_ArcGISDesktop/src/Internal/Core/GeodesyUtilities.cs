using ArcGIS.Desktop.Core;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.JavaScript;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Internal.CIM.LinearUnit;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Utilities;
using SpatialReference = ArcGIS.Core.Internal.CIM.SpatialReference;


namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Static helpers for lat/long text parsing and unit conversion. Engine calls go through the
  /// geodesy service and turn COM failures into an exception, NaN, 0, null or an empty string,
  /// depending on the method.
  /// </summary>
  public static class GeodesyUtilities
  {

    /// <summary>
    /// Direction letters come from localized resources, so the suffix checks below follow the UI
    /// language, not fixed N/S/E/W.
    /// </summary>
    private static string c_North = Properties.Resources.DirectionNorth;
    private static string c_South = Properties.Resources.DirectionSouth;
    private static string c_East = Properties.Resources.DirectionEast;
    private static string c_West = Properties.Resources.DirectionWest;
    /// <summary>
    /// Code point 176 is the degree sign. The single-character forms are needed as Split delimiters
    /// and for Contains checks.
    /// </summary>
    private static string s_degreeChar = char.ConvertFromUtf32(176);
    private static char c_degreeChar = s_degreeChar[0];
    private const string s_minutesChar = "'";
    private static char c_minutesChar = s_minutesChar[0];
    private const string s_secondsChar = "\"";
    private static char c_secondsChar = s_secondsChar[0];
    private const string s_space = " ";
    private static char c_space = s_space[0];
    /// <summary>
    /// Filled lazily by GeodesyService on first use. There is no locking, so two threads may both
    /// look it up, and the last one assigned wins.
    /// </summary>
    private static DesktopService.IGeodesyService _geodesyService = null;


    #region LatLon Conversions

    /// <summary>
    /// Sign comes from deg only. Minutes and seconds add to the magnitude and are then negated with
    /// it. Example: (-10, 30, 36) gives -(10 + 0.5 + 0.01) = -10.51. A negative zero degree still
    /// counts as non-negative, so "-0° 30'" yields +0.5.
    /// </summary>
    public static double DecimalDegrees(double deg, double min, double sec)
    {
      var isNeg = deg < 0;
      double dd = Math.Abs(deg);
      dd += min /60;
      dd += sec /3600;
      if (isNeg)
        dd *= -1;
      return dd;
    }

    /// <summary>
    /// Clamps the magnitude to 90 for latitude or 180 for longitude and keeps the sign. Example:
    /// -200 as a longitude becomes -180. NaN is not clamped.
    /// </summary>
    static double ClampLatLon(double dd, bool isLat)
    {
      var cap = isLat ? 90 : 180;
      int sign = Math.Sign(dd);
      dd = Math.Abs(dd);
      dd = dd > cap ? cap : dd;
      return dd * sign;
    }

    /// <summary>
    /// Lenient wrapper: any parse failure, including empty input, returns 0.0 rather than throwing,
    /// so a caller cannot tell a bad string from the equator or prime meridian.
    /// </summary>
    public static double ParseDMSCoordinateString(string coordString, bool isLat)
    {
      try
      {
        return ClampLatLon(ParseDMSCoordinateStringNoDefault(coordString), isLat);
      }
      catch (Exception)
      {
        return 0.0;
      }
    }

    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static double ParseDMSCoordinateStringNoDefault(string coordString)
    {
      // Null and whitespace-only input both end up here and throw, which the lenient wrappers turn
      // into 0.0.
      coordString = coordString?.Trim();
      if (string.IsNullOrEmpty(coordString))
        throw new ArgumentNullException(nameof(coordString));

      // Upper-casing makes a lowercase direction letter match the resource strings, assuming those
      // resources are upper case.
      coordString = coordString.ToUpper();

      double returnCoordinate = 0;

      var sign = 1.0;

      // West and south make the value negative. A leading minus sign in the number still applies
      // too, so "-10W" parses as +10.
      if (coordString.EndsWith(c_West) || coordString.EndsWith(c_South))
        sign = -1;

      //trim the 'N', 'S', 'E', 'W'
      if (coordString.EndsWith(c_West) || coordString.EndsWith(c_South) || coordString.EndsWith(c_East) || coordString.EndsWith(c_North))
        coordString = coordString.Substring(0, (coordString.Length - 1));

      // Two apostrophes count as a seconds mark. This must run before the split, otherwise each
      // apostrophe would split as a minutes delimiter.
      if (coordString.Contains("''"))
        coordString = coordString.Replace("''", ArcGIS.Desktop.Internal.Core.GeodesyUtilities.s_secondsChar);

      // Seconds marks become '#' so the split and the later sec check both use the same single
      // character.
      if (coordString.Contains(GeodesyUtilities.s_secondsChar))
        coordString = coordString.Replace(GeodesyUtilities.c_secondsChar, '#');

      char[] delimiters = { GeodesyUtilities.c_degreeChar, GeodesyUtilities.c_minutesChar, '#' };
      // String.Split never returns null, so the branch that parses the whole string is never
      // taken.
      var result = coordString.Split(delimiters);
      if (result == null)
        returnCoordinate = Convert.ToDouble(coordString);
      else
      {
        // These flags record which symbols appeared. They decide how one or two tokens map onto
        // degrees, minutes and seconds.
        var dd = coordString.Contains(GeodesyUtilities.c_degreeChar);
        var min = coordString.Contains(GeodesyUtilities.c_minutesChar);
        var sec = coordString.Contains('#');

        // Counts tokens up to the first empty one. A trailing symbol such as "10°30'" leaves an
        // empty last token, which is not counted.
        int validTokenCount = 0;
        foreach (string token in result)
        {
          if (token.Length == 0)
            break;
          validTokenCount++;
        }

        if (validTokenCount == 1)
        {//only 1 field..so its either just degrees or minutes or seconds
          // A single number with a degree sign, or with no symbol at all, is taken as degrees.
          if (dd || (!dd && !min && !sec))
            returnCoordinate = Convert.ToDouble(result[0]);
          else
          {
            // A lone minutes or seconds value is converted with zero degrees. Example: "30'" gives
            // 0.5.
            var ddValue = 0.0;
            var minValue = min ? Convert.ToDouble(result[0]) : 0.0;
            var secValue = sec ? Convert.ToDouble(result[0]) : 0.0;
            returnCoordinate = DecimalDegrees(ddValue, minValue, secValue);
          }
        }
        else if (validTokenCount == 2)
        {
          var ddValue = Convert.ToDouble(result[0]);
          var minValue = Convert.ToDouble(result[1]);
          var secValue = 0.0;

          // With no degree sign, two tokens are read as minutes and seconds. Example: "30'36\""
          // gives 0.51.
          if (!dd)
          {
            ddValue = 0.0;
            minValue = Convert.ToDouble(result[0]);
            secValue = Convert.ToDouble(result[1]);
          }
          returnCoordinate = DecimalDegrees(ddValue, minValue, secValue);
        }
        else if (validTokenCount > 2)
        {
          // Only the first three tokens are used. Any further tokens are ignored.
          var ddValue = Convert.ToDouble(result[0]);
          var minValue = Convert.ToDouble(result[1]);
          var secValue = Convert.ToDouble(result[2]);

          returnCoordinate = DecimalDegrees(ddValue, minValue, secValue);
        }
      }

      return returnCoordinate * sign;
    }

    /// <summary>
    /// Lenient decimal-degree wrapper. Any failure returns 0.0.
    /// </summary>
    public static double ParseDDCoordinateString(string coordString, bool isLat)
    {
      try
      {
        return ClampLatLon(ParseDDCoordinateStringNoDefault(coordString), isLat);
      }
      catch (Exception)
      {
        return 0.0;
      }
    }

    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static double ParseDDCoordinateStringNoDefault(string coordString)
    {
      coordString = coordString?.Trim();
      if (string.IsNullOrEmpty(coordString))
        throw new ArgumentNullException(nameof(coordString));

      coordString = coordString.ToUpper();

      double returnCoordinate = 0;

      var sign = 1.0;

      if (coordString.EndsWith(c_West) || coordString.EndsWith(c_South))
        sign = -1;

      //trim the 'N', 'S', 'E', 'W'
      if (coordString.EndsWith(c_West) || coordString.EndsWith(c_South) || coordString.EndsWith(c_East) || coordString.EndsWith(c_North))
        coordString = coordString.Substring(0, (coordString.Length - 1));

      // Only the degree sign splits the string. Anything after it is ignored, so "12.5°30" reads
      // as 12.5.
      char[] delimiters = { GeodesyUtilities.c_degreeChar};
      var result = coordString.Split(delimiters);
      if (result == null)
        returnCoordinate = Convert.ToDouble(coordString);
      else
      {
        int validTokenCount = 0;
        foreach (string token in result)
        {
          if (token.Length == 0)
            break;
          validTokenCount++;
        }

        // Only the first token is used, even when more are present.
        if (validTokenCount >= 1)        //only 1 field
          returnCoordinate = Convert.ToDouble(result[0]);  //just degrees
      }

      return returnCoordinate * sign;
    }

    /// <summary>
    /// Lenient degrees-and-decimal-minutes wrapper. Any failure returns 0.0.
    /// </summary>
    public static double ParseDDMCoordinateString(string coordString, bool isLat)
    {
      try
      {
        return ClampLatLon(ParseDDMCoordinateStringNoDefault(coordString), isLat);
      }
      catch (Exception)
      {
        return 0.0;
      }
    }

    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static double ParseDDMCoordinateStringNoDefault(string coordString)
    {
      coordString = coordString?.Trim();
      if (string.IsNullOrEmpty(coordString))
        throw new ArgumentNullException(nameof(coordString));

      coordString = coordString.ToUpper();

      double returnCoordinate = 0;

      var sign = 1.0;

      if (coordString.EndsWith(c_West) || coordString.EndsWith(c_South))
        sign = -1;

      //trim the 'N', 'S', 'E', 'W'
      if (coordString.EndsWith(c_West) || coordString.EndsWith(c_South) || coordString.EndsWith(c_East) || coordString.EndsWith(c_North))
        coordString = coordString.Substring(0, (coordString.Length - 1));

      char[] delimiters = { GeodesyUtilities.c_degreeChar, GeodesyUtilities.c_minutesChar };
      var result = coordString.Split(delimiters);
      if (result == null)
        returnCoordinate = Convert.ToDouble(coordString);
      else
      {
        // Same count as in the other parsers: tokens up to the first empty one.
        int validTokenCount = result.TakeWhile(token => token.Length != 0).Count();

        if (validTokenCount == 1)        //only 1 field
          returnCoordinate = Convert.ToDouble(result[0]);  //just degrees
        else if (validTokenCount >= 2)        //just degrees and Minutes
        {
          //ignore thrid field in string if it is present
          var ddValue = Convert.ToDouble(result[0]);
          // Decimal minutes carry the fraction. Example: "45°30.6'" gives 45.51.
          var minValue = Convert.ToDouble(result[1]);
          var secValue = 0.0;

          returnCoordinate = DecimalDegrees(ddValue, minValue, secValue);

        }
      }

      return returnCoordinate * sign;
    }
    #endregion

    #region Engine Interop

    /// <summary>
    /// The Geodesy Service
    /// </summary>
    public static Internal.DesktopService.IGeodesyService GeodesyService
    {
      get
      {
        // Resolved through ServiceManager on first access and then cached. If the lookup returns
        // null it is tried again on the next access.
        if (_geodesyService == null)
          _geodesyService = Framework.Utilities.ServiceManager.Find<DesktopService.IGeodesyService>();
        return _geodesyService;
      }
    }

    /// <summary>
    /// Converts one distance unit to another.
    /// </summary>
    /// <param name="distance">Distance value to convert</param>
    /// <param name="fromUnit">Display unit from which 'distance' is in.</param>
    /// <param name="toUnit">Display unit to which 'distance' will be converted to.</param>
    /// <returns>Returns the converted value.</returns>
    public static Task<double> ConvertDistanceAsync(double distance, LinearDisplayUnit fromUnit, LinearDisplayUnit toUnit)
    {
      // Null units yield NaN without queuing work on the background thread.
      if (fromUnit == null || toUnit == null)
        return Task.FromResult(double.NaN);

      return QueuedTask.Run(() => ConvertDistance(distance, fromUnit, toUnit));
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY.  
    /// Converts one distance unit to another.
    /// </summary>
    /// <param name="distance">Distance value to convert</param>
    /// <param name="fromUnit">Display unit from which 'distance' is in.</param>
    /// <param name="toUnit">Display unit to which 'distance' will be converted to.</param>
    /// <returns>Returns the converted value.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static double ConvertDistance(double distance, LinearDisplayUnit fromUnit, LinearDisplayUnit toUnit)
    {
      try
      {
        // Conversion is done by the engine using the units' PE codes. Null units here throw
        // NullReferenceException, which is not caught.
        return GeodesyService.ConvertDistance(distance, fromUnit.PECode, toUnit.PECode);
      }
      catch (COMException)
      {
        throw new Exception("Error converting distance.");
      }
    }

    /// <summary>
    /// Converts one area unit to another.
    /// </summary>
    /// <param name="area">Area value to convert</param>
    /// <param name="fromUnit">Display unit from which 'area' is in.</param>
    /// <param name="toUnit">Display unit to which 'area' will be converted to.</param>
    /// <returns>Returns the converted value.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<double> ConvertAreaAsync(double area, AreaDisplayUnit fromUnit, AreaDisplayUnit toUnit)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return GeodesyService.ConvertArea(area, fromUnit.PECode, toUnit.PECode);
        }
        catch (COMException)
        {
          throw new Exception("Error converting area.");
        }
      });
    }


    /// <summary>
    /// Local arithmetic, with no engine call and no QueuedTask. Example: 2 units at 4 m² each,
    /// converted to 1 m² units, gives 8. A zero SquareMetersPerUnit on the target gives infinity or
    /// NaN.
    /// </summary>
    public static double ConvertArea(double areaValue, AreaDisplayUnit fromUnit, AreaDisplayUnit toUnit)
    {
      return areaValue * fromUnit.SquareMetersPerUnit / toUnit.SquareMetersPerUnit;
    }

    /// <summary>
    /// Converts one angular unit to another.
    /// </summary>
    /// <param name="angle">Angle value to convert</param> 
    /// <param name="fromUnit">Display unit from which 'angle' is in.</param>
    /// <param name="toUnit">Display unit to which 'angle' will be converted to.</param>
    /// <returns>Returns the converted value.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<double> ConvertAngleAsync(double angle, AngularDisplayUnit fromUnit, AngularDisplayUnit toUnit)
    {
      return QueuedTask.Run(() =>
      {
        return ConvertAngle(angle, fromUnit, toUnit);
      });
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// Converts one angular unit to another.
    /// </summary>
    /// <param name="angle">Angle value to convert</param> 
    /// <param name="fromUnit">Display unit from which 'angle' is in.</param>
    /// <param name="toUnit">Display unit to which 'angle' will be converted to.</param>
    /// <returns>Returns the converted value.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static double ConvertAngle(double angle, AngularDisplayUnit fromUnit, AngularDisplayUnit toUnit)
    {
      try
      {
        return GeodesyService.ConvertAngle(angle, fromUnit.PECode, toUnit.PECode);
      }
      catch (COMException)
      {
        throw new Exception("Error converting angle.");
      }
    }

    /// <summary>
    /// Converts a screen X,Y coordinate to a map X,Y coordinate.
    /// </summary>
    /// <param name="x">Screen X to convert.</param>
    /// <param name="y">Screen Y to convert.</param>
    /// <param name="spatialReferenceXml">The Spatial Reference of the map.</param>
    /// <param name="units">The display units for 'x','y'</param>
    /// <returns></returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<DesktopService.WKSPoint> ConvertCoordinateAsync(double x, double y, string spatialReferenceXml,
                                                                                      DisplayUnit units, bool bReverse)
    {
      return QueuedTask.Run(() =>
      {
        return ConvertCoordinate(x, y, spatialReferenceXml, units, bReverse);
      });
    }

    /// <summary>
    /// Converts a screen X,Y coordinate to a map X,Y coordinate.
    /// </summary>
    /// <param name="x">Screen X to convert.</param>
    /// <param name="y">Screen Y to convert.</param>
    /// <param name="spatialReferenceXml">The Spatial Reference of the map.</param>
    /// <param name="units">The display units for 'x','y'</param>
    /// <returns></returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static DesktopService.WKSPoint ConvertCoordinate(double x, double y, string spatialReferenceXml,
                                                                                      DisplayUnit units, bool bReverse)
    {
      try
      {
        return GeodesyService.ConvertCoordinate(x, y, spatialReferenceXml, units.PECode, bReverse);
      }
      catch (COMException)
      {
        // An engine failure yields a point with both X and Y as NaN instead of throwing, so
        // callers must check for NaN.
        return new DesktopService.WKSPoint { X = double.NaN, Y = double.NaN };
      }
    }

    /// <summary>
    /// Computes the distance between to X,Y coordinates
    /// </summary>
    /// <param name="fromX">X coordinate of the first location.</param>
    /// <param name="fromY">Y coordinate of the first location.</param>
    /// <param name="toX">X coordinate of the second location.</param>
    /// <param name="toY">Y coordinate of the second location.</param>
    /// <param name="mapUnit">The Display Unit of the map.</param>
    /// <param name="distanceUnit">The Display Unit that the distance is computed in.</param>
    /// <returns>The distance between the two coordinate pairs</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<double> ComputeCartesianDistanceAsync(double fromX, double fromY, double toX, double toY,
                                                                                  LinearDisplayUnit mapUnit, LinearDisplayUnit distanceUnit)
    {
      return QueuedTask.Run(() =>
      {
        return ComputeCartesianDistance(fromX, fromY, toX, toY, mapUnit, distanceUnit);
      });
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// Computes the distance between to X,Y coordinates
    /// </summary>
    /// <param name="fromX">X coordinate of the first location.</param>
    /// <param name="fromY">Y coordinate of the first location.</param>
    /// <param name="toX">X coordinate of the second location.</param>
    /// <param name="toY">Y coordinate of the second location.</param>
    /// <param name="mapUnit">The Display Unit of the map.</param>
    /// <param name="distanceUnit">The Display Unit that the distance is computed in.</param>
    /// <returns>The distance between the two coordinate pairs</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static double ComputeCartesianDistance(double fromX, double fromY, double toX, double toY,
                                                                                  LinearDisplayUnit mapUnit, LinearDisplayUnit distanceUnit)
    {
      try
      {
        return GeodesyService.ComputeCartesianDistance(fromX, fromY, toX, toY, mapUnit.PECode, distanceUnit.PECode);
      }
      catch (COMException)
      {
        throw new Exception("Error computing cartesian distance.");
      }
    }

    /// <summary>
    /// Computes the distance between two lat/lon coords.
    /// </summary>
    /// <param name="fromLat">Latitude of the first location you wish to compute the distance between.</param>
    /// <param name="fromLon">Longitude of the first location you wish to compute the distance between.</param>
    /// <param name="toLat">Latitude of the second location you wish to measure the distance between.</param>
    /// <param name="toLon">Longitude of the second location you wish to measure the distance between.</param>
    /// <param name="srXml">The spatial reference of the map.</param>
    /// <param name="distanceUnit">The unit of the distance returned.</param>
    /// <returns>Ground distance between the 2 latitude/longitude pairs.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<double> ComputeGeodesicDistanceAsync(double fromLat, double fromLon, double toLat, double toLon,
                                                                            string srXml, LinearDisplayUnit distanceUnit)
    {
      return QueuedTask.Run(() =>
      {
        return ComputeGeodesicDistance(fromLat, fromLon, toLat, toLon, srXml, distanceUnit);
      });
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// Computes the distance between two lat/lon coords.
    /// </summary>
    /// <param name="fromLat">Latitude of the first location you wish to compute the distance between.</param>
    /// <param name="fromLon">Longitude of the first location you wish to compute the distance between.</param>
    /// <param name="toLat">Latitude of the second location you wish to measure the distance between.</param>
    /// <param name="toLon">Longitude of the second location you wish to measure the distance between.</param>
    /// <param name="srXml">The spatial reference of the map.</param>
    /// <param name="distanceUnit">The unit of the distance returned.</param>
    /// <returns>Ground distance between the 2 latitude/longitude pairs.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static double ComputeGeodesicDistance(double fromLat, double fromLon, double toLat, double toLon,
                                                                            string srXml, LinearDisplayUnit distanceUnit)
    {
      try
      {
        // An engine failure returns 0, which cannot be told apart from two identical points.
        return GeodesyService.ComputeGeodeticDistance(fromLat, fromLon, toLat, toLon, srXml, distanceUnit.PECode);
      }
      catch (System.Runtime.InteropServices.COMException) { return 0; }
    }

    /// <summary>
    /// Gets a unit code by querying the unit of a spatial reference.
    /// </summary>
    /// <param name="sr">The spatial reference to query the unit of.</param>
    /// <returns>The unit code of the spatial reference.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<int> QueryUnitCodeAsync(SpatialReference sr)
    {
      // A null spatial reference returns 9102 without asking the engine.
      if (sr is null)
        return Task.FromResult(9102);

      return QueuedTask.Run(() =>
      {
        try
        {
          // The spatial reference is serialized to XML because the service only takes XML text.
          var srXml = CartoXSerializer.SerializeObject(sr);

          return GeodesyService.QueryUnitCode(srXml);
        }
        catch (COMException)
        {
          throw new Exception("Error querying unit code.");
        }
      });
    }

    /// <summary>
    /// Gets a unit code by querying the unit of a spatial reference string.
    /// </summary>
    /// <param name="srXml">The spatial reference string to query the unit code of.</param>
    /// <returns>The unit code of the spatial reference.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<int> QueryUnitCodeAsync(string srXml)
    {
      // An empty XML string and any engine failure both return 909003, which ToDegreeDisplayType
      // maps to DD.
      if (string.IsNullOrEmpty(srXml))
        return Task.FromResult(909003);

      return QueuedTask.Run(() =>
      {
        try
        {
          return GeodesyService.QueryUnitCode(srXml);
        }
        catch (COMException)
        {
          return 909003;
        }
      });
    }

    /// <summary>
    /// Returns a collection of linear units that the PE supports.
    /// </summary>
    /// <returns>A array of strings with the names of the supported linear units.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<string[]> QueryLinearUnitNamesAsync()
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return GeodesyService.QueryLinearUnitNames();
        }
        catch (COMException)
        {
          throw new Exception("Error querying linear unit names.");
        }
      });
    }

    /// <summary>
    /// Returns a collection of angular units that the PE supports.
    /// </summary>
    /// <returns>A array of strings with the names of the supported angular units.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<string[]> QueryAngularUnitNamesAsync()
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return GeodesyService.QueryAngularUnitNames();
        }
        catch (COMException)
        {
          throw new Exception("Error querying angular unit names.");
        }
      });
    }

    /// <summary>
    /// Returns a collection of area units that the PE supports.
    /// </summary>
    /// <returns>A array of strings with the names of the supported area units.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<string[]> QueryAreaUnitNamesAsync()
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return GeodesyService.QueryAreaUnitNames();
        }
        catch (COMException)
        {
          throw new Exception("Error querying area unit names.");
        }
      });
    }

    /// <summary>
    /// Returns the unit code given the unit name.
    /// </summary>
    /// <param name="unitName">The name of the unit you are looking for.</param>
    /// <returns>Returns the unit code of the unit with the given name, or if not found, the meter unit code.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static Task<int> QueryUnitCodeFromName(string unitName)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return GeodesyService.QueryUnitCodeFromName(unitName);
        }
        catch (COMException)
        {
          throw new Exception("Error querying unit code from name.");
        }
      });
    }

    /// <summary>
    /// Returns the unit name given the unit code.
    /// </summary>
    /// <param name="unitCode">The unit code for which you would like the name.</param>
    /// <returns>Returns the unit name of the specified unit code, or the 'Meter' unit name if not found.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<string> QueryUnitNameFromCode(int unitCode)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return GeodesyService.QueryUnitNameFromCode(unitCode);
        }
        catch (COMException)
        {
          throw new Exception("Error querying unit name from code.");
        }
      });
    }

    /// <summary>
    /// Returns the Display Unit object given the unit code.
    /// </summary>
    /// <param name="unitCode">The unit code for which the Unit object is queried.</param>
    /// <returns>Returns the Unit object of the specified unit code, or the 'Meter' unit if not found.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<LinearUnit> QueryLinearUnit(int unitCode)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return XmlUtil.DeserializeXML<LinearUnit>(GeodesyService.QueryUnitXml(unitCode), false);
        }
        catch (COMException)
        {
          throw new Exception("Error querying linear unit.");
        }
      });
    }

    /// <summary>
    /// Returns the Display Unit object given the unit code.
    /// </summary>
    /// <param name="unitCode">The unit code for which the Unit object is queried.</param>
    /// <returns>Returns the Unit object of the specified unit code, or the 'Meter' unit if not found.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<AngularUnit> QueryAngularUnit(int unitCode)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return XmlUtil.DeserializeXML<AngularUnit>(GeodesyService.QueryUnitXml(unitCode), false);
        }
        catch (COMException)
        {
          throw new Exception("Error querying angular unit.");
        }
      });
    }

    /// <summary>
    /// Returns the Display Unit object given the unit code.
    /// </summary>
    /// <param name="unitCode">The unit code for which the Unit object is queried.</param>
    /// <returns>Returns the Unit object of the specified unit code, or the 'Square Meter' unit if not found.</returns>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static Task<AreaUnit> QueryAreaUnit(int unitCode)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return XmlUtil.DeserializeXML<AreaUnit>(GeodesyService.QueryUnitXml(unitCode), false);
        }
        catch (COMException)
        {
          throw new Exception("Error querying area unit.");
        }
      });
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY.
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static string FormatLocation(DesktopService.WKSPoint coord, string spatialReferenceXml, LocationDisplayUnit unit, bool addDirectiondFor180Degrees = false)
    {
      try
      {
        // COM, argument and null-reference errors all produce an empty string. Trimming removes
        // padding from the engine's output.
        return GeodesyService.FormatLocation(coord.X, coord.Y, spatialReferenceXml, GetDisplayUnitInterop(unit), addDirectiondFor180Degrees)?.Trim();
      }
      catch (Exception ex) when (ex is COMException || ex is ArgumentException || ex is NullReferenceException)
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY.
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static string FormatLocationPart(DesktopService.WKSPoint coord, string spatialReferenceXml, LocationDisplayUnit unit,
      bool bothXY = true, bool onlyX = true, bool showSymbol = true, bool showUnits = true, bool showDirection = true, bool truncateForGrid = true, bool addDirectiondFor180Degrees = false)
    {
      try
      {
        // The engine takes addDirectiondFor180Degrees before truncateForGrid, which is the reverse
        // of this method's parameter order.
        return GeodesyService.FormatLocationPart(coord.X, coord.Y, spatialReferenceXml, GetDisplayUnitInterop(unit), bothXY,
          onlyX, showSymbol, showUnits, showDirection, addDirectiondFor180Degrees, truncateForGrid)?.Trim();
      }
      catch (Exception ex) when (ex is COMException || ex is ArgumentException || ex is NullReferenceException)
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY.
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static string[] FormatLocations(string spatialReferenceXml, LocationType? type, LocationDisplayUnit unit1, LocationDisplayUnit unit2, double[] xs, double[] ys)
    {
      try
      {
        // Maps the location type to the engine's integer code. A null or unknown type is sent as
        // -1.
        int typeCode = type switch
        {
          LocationType.Projected => 0,
          LocationType.LatLong => 1,
          LocationType.Grid => 2,
          _ => -1
        };

        // xs.Length is passed as the point count, so ys must hold at least as many values. A null
        // xs is caught as NullReferenceException and returns null.
        GeodesyService.FormatLocations(spatialReferenceXml, typeCode, GetDisplayUnitInterop(unit1),
                                                GetDisplayUnitInterop(unit2), xs.Length, xs, ys, out string[] result);
        return result;
      }
      catch (Exception ex) when (ex is COMException || ex is ArgumentException || ex is NullReferenceException)
      {
        return null;
      }
    }

    public static double ParseLatLongCoordinateString(string coordString, DegreeDisplayType displayType, LatLongCoordinateType coordType, bool addSymbolsIfNeeded = false)
    {
      // Symbols are added first when requested, so bare space-separated numbers can be parsed. The
      // result is range-checked rather than clamped, so an out-of-range value throws.
      return ValidateLatLongCoordinateString(addSymbolsIfNeeded ? AddParseSymbolsForLatLongCoordinateString(coordString) : coordString, displayType, (coordType == LatLongCoordinateType.Latitude));
    }

    /// <summary>
    /// Returns the degree display type from a pe code.
    /// </summary>
    public static DegreeDisplayType ToDegreeDisplayType(int peCode)
    {
      // Only these three PE codes are accepted. Any other code throws
      // InvalidEnumArgumentException.
      return peCode switch
      {
        909003 => DegreeDisplayType.DD,
        909005 => DegreeDisplayType.DDM,
        909004 => DegreeDisplayType.DMS,
        _ => throw new System.ComponentModel.InvalidEnumArgumentException(nameof(peCode)),
      };
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY 
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static double ValidateLatLongCoordinateString(string coordString, DegreeDisplayType displayType, bool isLatitude)
    {
      // Unlike the Parse*CoordinateString wrappers, this throws on bad text and on out-of-range
      // values instead of returning 0.
      return ValidateLatLongValue(ValidateLatLongNoDefault(coordString, displayType), isLatitude);
    }

    #endregion

    #region Engine Interop Helpers

    private static double ValidateLatLongValue(double dd, bool isLatitude)
    {
      double cap = isLatitude ? 90.0 : 180.0;

      // Values beyond ±90 for latitude or ±180 for longitude throw OverflowException. Exactly 90
      // or 180 passes.
      if (Math.Abs(dd) > cap)
        throw new OverflowException(isLatitude ? $"Invalid latitude ({dd}" : ($"Invalid longitude ({dd}"));

      return dd;
    }

    private static double ValidateLatLongNoDefault(string coordString, DegreeDisplayType displayType)
    {
      return displayType switch
      {
        DegreeDisplayType.DMS => ParseDMSCoordinateStringNoDefault(coordString),
        DegreeDisplayType.DD => ParseDDCoordinateStringNoDefault(coordString),
        DegreeDisplayType.DDM => ParseDDMCoordinateStringNoDefault(coordString),
        _ => throw new System.ComponentModel.InvalidEnumArgumentException(nameof(displayType)),
      };
    }

    /// <summary>
    /// Adds deg/min/sec/direction info needed to parse the initialization string.
    /// </summary>
    /// <param name="originalText">the original text</param>
    /// <returns><see cref="string"/> with deg/min/sec/direction symbols added</returns>
    private static string AddParseSymbolsForLatLongCoordinateString(string originalText)
    {
      if (string.IsNullOrWhiteSpace(originalText))
        return string.Empty;

      string text = originalText.Trim();
      string direction = string.Empty;

      // The direction letter is set aside so it does not become a number token. Unlike the
      // parsers, this check does not upper-case the text first.
      if (text.EndsWith(c_West) || text.EndsWith(c_South) || text.EndsWith(c_East) || text.EndsWith(c_North))
      {
        direction = text[^1..];
        text = text[..^1];
      }

      var tokens = text.Trim().Split(c_space, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

      // Already has symbols
      if (tokens.Any(token => token.EndsWith(c_degreeChar) || token.EndsWith(c_minutesChar) || token.EndsWith(c_secondsChar)))
        return originalText;

      int count = tokens.Length;
      string space = null;

      char[] symbols = { c_degreeChar, c_minutesChar, c_secondsChar };

      var builder = new StringBuilder();

      for (int i = 0; i < count; i++)
      {
        var t = tokens[i];

        if (space != null)
          builder.Append(space);

        builder.Append(t);
        // Symbols go in the order degree, minute, second. More than three tokens would index past
        // the array and throw IndexOutOfRangeException.
        builder.Append(symbols[i]);
        space = s_space;
      }

      // The direction letter is put back at the end with no space before it. Example: "10 30 36 N"
      // becomes "10° 30' 36\"N".
      builder.Append(direction);
      return builder.ToString();
    }


    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
    public static string RegisterSR(string srXML)
    {
      try
      {
        return GeodesyService.RegisterSR(srXML);
      }
      catch (Exception ex) when (ex is COMException || ex is ArgumentException || ex is NullReferenceException)
      {
        // Any failure returns null. UnregisterSR ignores a null key, so that result can be passed
        // back safely.
        return null;
      }
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static void UnregisterSR(string key)
    {
      if (key is null)
        return;

      try
      {
        GeodesyService.UnregisterSR(key);
      }
      catch (Exception ex) when (ex is COMException || ex is ArgumentException || ex is NullReferenceException)
      {
      }
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static DesktopService.WKSPoint ParseLocation(string coord, string spatialReferenceXml, LocationDisplayUnit unit)
    {
      try
      {
        return GeodesyService.ParseLocation(coord, spatialReferenceXml, GetDisplayUnitInterop(unit));
      }
      catch (COMException)
      {
        // A parse failure gives a point with both coordinates NaN. Only COM errors are caught
        // here.
        return new DesktopService.WKSPoint { X = double.NaN, Y = double.NaN };
      }
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// </summary>
    public static DesktopService.IDisplayUnitInterop GetDisplayUnitInterop(LocationDisplayUnit unit)
    {
      // Copies every display setting into a new engine object on each call. SetMetersPerUnit
      // receives SquareMetersPerUnit.
      var iUnit = GeodesyService.CreateDisplayUnitInterop();
      iUnit.SetPECode(unit.PECode);
      iUnit.SetPEName(unit.PEName);
      iUnit.SetAbbreviationName(unit.AbbreviationName);
      iUnit.SetDisplayName(unit.DisplayName);
      iUnit.SetDisplayNamePlural(unit.DisplayNamePlural);
      iUnit.SetMetersPerUnit(unit.SquareMetersPerUnit);
      iUnit.SetPrecision(unit.Precision);
      iUnit.SetNumericFormatXML(XmlUtil.SerializeCartoXObject(unit.NumericFormat));
      iUnit.SetShowLabels(unit.ShowLabels);
      iUnit.SetShowLatitudeFirst(unit.ShowLatitudeFirst);

      return iUnit;
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static DesktopService.IDisplayUnitInterop[] QueryCoordinateSystemLinearUnits()
    {
      try
      {
        return GeodesyService.QueryCoordinateSystemLinearUnits();
      }
      catch (COMException)
      {
        return null;
      }
    }

    /// <summary>
    /// FOR INTERNAL USE ONLY. 
    /// </summary>
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public static DesktopService.IDisplayUnitInterop[] QueryCoordinateSystemAngularUnits()
    {
      try
      {
        return GeodesyService.QueryCoordinateSystemAngularUnits();
      }
      catch (COMException)
      {
        return null;
      }
    }

    #endregion
  }


}
