/*
 * Exposes map drawing and measuring as assistant functions, each a static async method that turns
 * loosely typed text and numbers into a geometry built by one of the Distance and Direction view
 * models. Every function follows the same path: refuse unless project editing is enabled, reject
 * missing or out-of-range arguments, strip parentheses from the coordinate text and parse it into
 * a MapPoint, parse unit names into enums, fill a freshly created view model and await its create
 * method. Most functions then zoom the active map view to the returned geometry; the three ring
 * functions return straight after creating. Any failure, thrown exceptions included, comes back as
 * an AIFunctionError with a message, and success returns the resource success text plus the
 * current method name.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.CoordinateConversion.Helpers;
using ArcGIS.Desktop.Defense.CoordinateConversion.ViewModels;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Enums;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Models;
using ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.Assistant
{
  /// <summary>
  /// The class itself holds no fields, so its functions share nothing through it; the one value set
  /// here that outlives a call is the OutputDistanceViewModel.OutputDistanceListItem list, assigned
  /// by the origin and cumulative ring functions.
  /// </summary>
  [System.ComponentModel.Description("Use to calculate the geodetic distance between two points on the map." +
        "Use to draw geodetic lines, circles, ellipses, rings, and sectors on a map." +
        "Use to create lines on map using Distance and Direction tool." +
        "Use to create a line feature between two specified points." +
        "Assistant for drawing geometric features and lines on the active map.")]
  internal class DistanceAndDirectionAssistantExtension : AIAssistantExtension
  {
    /// <summary>
    /// Both endpoints are parsed with GetCoordinateType, and the Point of each resulting
    /// CCCoordinate is used. The other shape functions use the plainer GetMapPointFromString
    /// instead. No LineFromType is set on the new LinesViewModel, so the line is built in whatever
    /// mode that view model starts in, with Point1 and Point2 as its ends. The order of the checks
    /// decides which message a caller gets: editing first, then nulls, then identical text, then a
    /// failed parse.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Draws a line on the active map. " +
                      "Use this when the user mentions creating, drawing, or connecting two points with a line." +
                      "Use to draw/create line features on map between two specified points." +
                      "This function **must** be called before any other line creation functions." +
                      "Creates a geodetic line between two points to represent direction or distance." +
                      "For example, if this user asks: 'Create a line feature from a starting point at coordinates (coordinate1) to an ending point at (coordinate2)'")]
    public static async Task<AIFunctionResult>
        CreateLine(
          [System.ComponentModel.Description("The first point geometry or XY location that defines where the line begins.")] string start_point,
          [System.ComponentModel.Description("The end point geometry or XY location that defines where the line ends.")] string end_point)
    {
      try
      {
        // This is checked before any argument, so with editing off the caller gets this message
        // even when the inputs are also missing.
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please enable editing."), "", false);
        }
        if (start_point == null || end_point == null)
        {
          return new AIFunctionError(string.Format("{0}", "Start or End point not provided or invalid"), "", false);
        }
        // The comparison uses the raw text, before trimming or parsing, so only identical strings
        // are caught; "(1, 2)" and "1, 2" differ as text and pass this test.
        if (start_point == end_point)
        {
          return new AIFunctionError(string.Format("{0}", "Start and End point must be different."), "", false);
        }
        // Trim removes every leading and trailing parenthesis but none inside, so "((10, 20))"
        // becomes "10, 20", while "(10, 20) (30, 40)" becomes "10, 20) (30, 40" with its inner
        // brackets kept.
        start_point = start_point.Trim(new Char[] { '(', ')' });
        end_point = end_point.Trim(new Char[] { '(', ')' });
        // The Point of each result is read on the next line; if GetCoordinateType returned null
        // instead of an object, that read would throw and the catch block would report it as a
        // failed line.
        CCCoordinate startCoordinate = start_point.GetCoordinateType(null, false);
        CCCoordinate endCoordinate = end_point.GetCoordinateType(null, false);
        MapPoint point1 = startCoordinate.Point, point2 = endCoordinate.Point;
        // The "is null" pattern tests for null without invoking any == operator defined on
        // MapPoint, so an unparsed point is caught before the view model is touched.
        if (point1 is null || point2 is null)
        {
          return new AIFunctionError(string.Format("{0}", "Start and End point is not correct."), "", false);
        }
        LinesViewModel linesViewModel = new LinesViewModel();
        linesViewModel.Point1 = point1;
        linesViewModel.Point2 = point2;
        // The polyline is awaited first because its geometry is the target of the zoom that
        // follows.
        Geometry geom = await linesViewModel.CreatePolyline();

        // MapView.ZoomTo is run inside QueuedTask.Run because ArcGIS Pro requires such synchronous
        // map-view calls on its queued worker thread. The null-conditional skips the zoom when no
        // map view is active, and the function still reports success.
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });

        // The success text carries no detail about the geometry, only the resource text, a space
        // and the value of GetCurrentMethodName.
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        // Any exception from parsing, the view model or the zoom becomes an error whose message
        // embeds ex.Message, so the exception itself never reaches the caller.
        return new AIFunctionError(
                        string.Format("Failed to create line: {0}", ex.Message),
                        "",
                        false);
      }

    }

    /// <summary>
    /// The line is built from one point plus a distance and an azimuth, and the start point is
    /// parsed with GetMapPointFromString rather than the coordinate-type detection CreateLine uses.
    /// The unit strings must name members of AngularTypes and DistanceTypes, matched without regard
    /// to case. The angle itself is not range-checked here, so values such as 450 or -30 reach the
    /// view model unchanged.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a geodetic line feature from a specified point, based on a given distance and angle, to represent direction or distance on a map.")]
    public static async Task<AIFunctionResult>
        CreateLineWithDistanceAndBearing(
          [System.ComponentModel.Description("The point geometry or XY location that defines where the line begins.")] string start_point,
          [System.ComponentModel.Description("The linear measurement that defines how far the line extends from the starting point.")] double distance,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value")] string distanceType,
          [System.ComponentModel.Description("The directional bearing, that determines the orientation of the line from the starting point.")] double angle,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the angle value (e.g., degrees, radians).")] string angleType)
    {
      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (start_point == null || distanceType == null || angleType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Start point or distance unit or angle unit is not provided or invalid"), "", false);
        }
        // Zero and negative distances are refused, but there is no upper limit at this level.
        if (distance <= 0)
        {
          return new AIFunctionError(string.Format("{0}", "Distance must be greater than zero."), "", false);
        }
        start_point = start_point.Trim(new Char[] { '(', ')' });
        // A null result from GetMapPointFromString is treated as unparseable start text by the
        // check below.
        MapPoint point = start_point.GetMapPointFromString(false);
        AngularTypes aType = AngularTypes.Degrees;
        DistanceTypes dType = DistanceTypes.Meters;
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Start point is not correct."), "", false);
        }
        // Enum.TryParse with ignoreCase set accepts "degrees" and "DEGREES" alike. It also accepts
        // a numeric string such as "1", which maps to the member with that underlying value. The
        // angle unit is parsed before the distance unit, so when both are wrong the caller hears
        // about the angle.
        if (!Enum.TryParse(angleType, true, out aType))
        {
          return new AIFunctionError(string.Format("{0}", "Angle is not of the correct type."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not of the correct type."), "", false);
        }
        LinesViewModel LineVM = new LinesViewModel();
        // LineFromType is set to BearingAndDistance, and Point2 is never assigned in this
        // function, so the line depends only on Point1, Distance and Azimuth.
        LineVM.LineFromType = LineFromTypes.BearingAndDistance;
        LineVM.LineAzimuthType = aType;
        LineVM.LineDistanceType = dType;
        LineVM.Point1 = point;
        LineVM.Distance = distance;
        LineVM.Azimuth = angle;
        // HasPoint1 is set after every input has been assigned. UpdateFeedback runs after that and
        // before CreatePolyline, so anything it derives sees the final Point1, Distance and
        // Azimuth.
        LineVM.HasPoint1 = true;
        LineVM.UpdateFeedback();
        Geometry geom = await LineVM.CreatePolyline();
        // Reset(false) runs once the polyline has been returned, and the zoom below uses the local
        // geom reference. ArcGIS geometries are immutable, so clearing the view model does not
        // change what is zoomed to.
        LineVM.Reset(false);
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });

        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create line: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// Both points are parsed the same way as in CreateLine and measured with
    /// GeometryEngine.GeodeticDistanceAndAzimuth along a geodesic. The function also draws the
    /// connecting line through a LinesViewModel and zooms to it. Like the drawing functions, it
    /// requires editing to be enabled, and its error text speaks of creating a line. The distance
    /// and the normalised forward azimuth are appended to the success text.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Calculates the direct, geodetic distance and heading between two coordinates.")]
    public static async Task<AIFunctionResult>
        FindGeodeticDistance(
          [System.ComponentModel.Description("The origin coordinate. Accepts decimal or DMS.")] string start_point,
          [System.ComponentModel.Description("The destination coordinate. Accepts decimal or DMS formats.")] string end_point)
    {
      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (start_point == null || end_point == null)
        {
          return new AIFunctionError(string.Format("{0}", "Start or End point not provided or invalid"), "", false);
        }
        if (start_point == end_point)
        {
          return new AIFunctionError(string.Format("{0}", "Start and End point must be different."), "", false);
        }
        start_point = start_point.Trim(new Char[] { '(', ')' });
        end_point = end_point.Trim(new Char[] { '(', ')' });
        CCCoordinate startCoordinate = start_point.GetCoordinateType(null, false);
        CCCoordinate endCoordinate = end_point.GetCoordinateType(null, false);
        MapPoint point1 = startCoordinate.Point, point2 = endCoordinate.Point;
        if (point1 is null || point2 is null)
        {
          return new AIFunctionError(string.Format("{0}", "Start and End point is not correct."), "", false);
        }
        LinesViewModel LineVM = new LinesViewModel();
        LineVM.Point1 = point1;
        LineVM.Point2 = point2;
        double azimuth12, azimuth21;
        // GeodeticCurveType.Geodesic measures the shortest path on the ellipsoid. azimuth12 is the
        // forward azimuth at point1 toward point2, and only it feeds the heading; azimuth21
        // receives the reverse azimuth.
        double distanceMeters = GeometryEngine.Instance.GeodeticDistanceAndAzimuth(point1, point2, GeodeticCurveType.Geodesic, out azimuth12, out azimuth21);
        // Adding 360 and taking the remainder maps any value from -360 upward into the range 0 to
        // below 360. For example, -90 becomes 270 % 360 = 270, and 45 becomes 405 % 360 = 45.
        double heading = (azimuth12 + 360.0) % 360.0;
        // The polyline comes from the view model's Point1 and Point2, which hold the same points
        // just measured, so the drawn line and the reported numbers refer to the same pair.
        Geometry geom = await LineVM.CreatePolyline();
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });

        // Both doubles go through string.Format with the current culture and no rounding, so the
        // distance may appear with many decimal digits and with a comma separator under some
        // cultures. The text labels the distance as meters and the heading as degrees.
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName() +
          string.Format(" Distance: {0} meters, Heading: {1} degrees", distanceMeters, heading), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create line: {0}", ex.Message),
                        "",
                        false);
      }

    }

    /// <summary>
    /// The circle is built around a center point by a CircleViewModel without setting CircleType,
    /// so the value is read in the view model's starting mode. CreateCircleWithDiameter differs
    /// from this function only in setting CircleFromTypes.Diameter and in its messages.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a geodetic circle feature from a specified center point and radius to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateCircleWithRadius(
          [System.ComponentModel.Description("The first point geometry or XY location that defines the center point of the circle.")] string center_point,
          [System.ComponentModel.Description("The radius value that defines the size of the circle from its center point outward.")] double radius,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the radius value.")] string radiusType)
    {

      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (center_point == null || radiusType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point or radius type is not provided or is invalid"), "", false);
        }
        // The radius is checked before the center text is parsed, so a bad radius is reported even
        // when the center is also wrong.
        if (radius <= 0)
        {
          return new AIFunctionError(string.Format("{0}", "Radius must greater than zero."), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        center_point = center_point.Trim(new Char[] { '(', ')' });
        MapPoint point = center_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        // The unit is parsed after the center point, so when both are wrong the caller is told
        // about the point.
        if (!Enum.TryParse(radiusType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Radius type is incorrect."), "", false);
        }
        CircleViewModel circleVm = new CircleViewModel();
        circleVm.LineDistanceType = dType;
        circleVm.Point1 = point;
        circleVm.Distance = radius;
        // The false argument is passed straight to CreateCircle. Reset(false) runs only after the
        // geometry is in hand, so the zoom below uses the returned geom whatever Reset does to the
        // view model.
        Geometry geom = await circleVm.CreateCircle(false);
        circleVm.Reset(false);
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });

        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Circle: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// The path is the same as for the radius circle, except that the view model is switched to
    /// CircleFromTypes.Diameter before it receives the value.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a circle feature from a specified center point and diameter to represent distance or area on a map.")]
    public static async Task<AIFunctionResult>
        CreateCircleWithDiameter(
          [System.ComponentModel.Description("The first point geometry or XY location that defines the center point of circle.")] string center_point,
          [System.ComponentModel.Description("The diameter value that defines the full width of the circle, measured from one edge to the opposite edge through the center point.")] double diameter,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the diameter value.")] string diameterType)
    {
      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (center_point == null || diameterType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point, diameter, or diameter type is not provided or invalid"), "", false);
        }

        // Negative values are refused here as well as zero.
        if (diameter <= 0)
        {
          return new AIFunctionError(string.Format("{0}", "Diameter must be non zero."), "", false);
        }

        DistanceTypes dType = DistanceTypes.Meters;

        center_point = center_point.Trim(new Char[] { '(', ')' });
        MapPoint point = center_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(diameterType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Diameter type is incorrect."), "", false);
        }
        CircleViewModel circleVm = new CircleViewModel();
        // The diameter goes into Distance unchanged and no halving is done here; the Diameter
        // circle type is the only thing that marks the value as a diameter.
        circleVm.CircleType = CircleFromTypes.Diameter;
        circleVm.LineDistanceType = dType;
        circleVm.Point1 = point;
        circleVm.Distance = diameter;
        Geometry geom = await circleVm.CreateCircle(false);
        circleVm.Reset(false);
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });

        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Circle: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// The ellipse comes from a center point, major and minor axis lengths and a rotation angle
    /// supplied as text. EllipseType is not set, so the view model's starting type applies, while
    /// CreateFullEllipse sets Full. The axes go into the numeric MajorAxisDistance and
    /// MinorAxisDistance properties, whereas the full variant sets their string forms.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a semi ellipse feature from a specified center point with major and minor axis, with a given angle, to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateSemiEllipse(
          [System.ComponentModel.Description("The center point geometry or XY location that defines the center point of ellipse.")] string center_point,
          [System.ComponentModel.Description("The major axis of the ellipse, representing its longest diameter passing through the center point.")] double major,
          [System.ComponentModel.Description("The minor axis of the ellipse, representing its shortest diameter perpendicular to the major axis and passing through the center point.")] double minor,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The rotation angle in degrees that defines the orientation of the ellipse relative to the horizontal axis.")] string angle,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the angle value (e.g., degrees, radians).")] string angleType)
    {
      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        // An axis exactly equal to zero is refused here; this test does not look at the sign of
        // either axis.
        if (center_point == null || major == 0 || minor == 0 || angle == null || distanceType == null || angleType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point, major axis, minor axis, distance type, angle, or angle type is not provided or invalid"), "", false);
        }
        // Equal axes pass, so major 4 and minor 4 are accepted; major 5 and minor 3 pass, and
        // major 3 and minor 5 are refused.
        if (major < minor)
        {
          return new AIFunctionError(string.Format("{0}", "Major axis cannot be smaller than minor axis "), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        AngularTypes aType = AngularTypes.Degrees;
        center_point = center_point.Trim(new Char[] { '(', ')' });
        MapPoint point = center_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(angleType, true, out aType))
        {
          return new AIFunctionError(string.Format("{0}", "Angle is not in the correct type."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        EllipseViewModel EllipseViewModel = new EllipseViewModel();
        EllipseViewModel.LineDistanceType = dType;
        EllipseViewModel.AzimuthType = aType;
        EllipseViewModel.Point1 = point;
        EllipseViewModel.MajorAxisDistance = major;
        EllipseViewModel.MinorAxisDistance = minor;
        // The rotation stays a string on AzimuthString and is never parsed in this method; aType,
        // assigned above, tells the view model which unit it is in.
        EllipseViewModel.AzimuthString = angle;
        EllipseViewModel.HasPoint1 = true;
        // CreateMapElement is awaited for the geometry used by the zoom. Unlike in the line and
        // circle functions, no Reset is called on the ellipse view model afterwards.
        Geometry geom = await EllipseViewModel.CreateMapElement();
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });

        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Ellipse: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// The checks, their order and their messages match CreateSemiEllipse. This function also sets
    /// EllipseTypes.Full and passes the axis lengths as text rather than as numbers.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a full ellipse feature from a specified center point with major and minor axis, with a given angle, to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateFullEllipse(
          [System.ComponentModel.Description("The center point geometry or XY location that defines the center point of ellipse.")] string center_point,
          [System.ComponentModel.Description("The major axis of the ellipse, representing its longest diameter passing through the center point.")] double major,
          [System.ComponentModel.Description("The minor axis of the ellipse, representing its shortest diameter perpendicular to the major axis and passing through the center point.")] double minor,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The rotation angle in degrees that defines the orientation of the ellipse relative to the horizontal axis.")] string angle,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the angle value (e.g., degrees, radians).")] string angleType)
    {
      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (center_point == null || major == 0 || minor == 0 || angle == null || distanceType == null || angleType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point, major axis, minor axis, distance type, angle or angle type is not provided or is invalid"), "", false);
        }
        if (major < minor)
        {
          return new AIFunctionError(string.Format("{0}", "Major axis cannot be smaller than minor axis "), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        AngularTypes aType = AngularTypes.Degrees;
        center_point = center_point.Trim(new Char[] { '(', ')' });
        MapPoint point = center_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(angleType, true, out aType))
        {
          return new AIFunctionError(string.Format("{0}", "Angle is not in the correct type."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        EllipseViewModel EllipseViewModel = new EllipseViewModel();
        EllipseViewModel.EllipseType = EllipseTypes.Full;
        EllipseViewModel.LineDistanceType = dType;
        EllipseViewModel.AzimuthType = aType;
        EllipseViewModel.Point1 = point;
        // double.ToString uses the current culture, so 2.5 becomes "2,5" under a culture with a
        // comma decimal separator. That text is what the view model receives for both axes.
        EllipseViewModel.MajorAxisDistanceString = major.ToString();
        EllipseViewModel.MinorAxisDistanceString = minor.ToString();
        EllipseViewModel.AzimuthString = angle;
        EllipseViewModel.HasPoint1 = true;
        Geometry geom = await EllipseViewModel.CreateMapElement();
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });

        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Ellipse: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// Concentric rings at one fixed spacing, plus radial lines, are built through a RangeViewModel
    /// constructed with true. The ring count and spacing are nullable so that a missing value can
    /// be detected and refused. numberOfRadials is a plain int, so it always arrives with a value,
    /// zero included. Neither counts nor spacing are range-checked here; zero or negative values go
    /// to the view model as given.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Create a fixed rings feature from specified center point, number of radials, number of rings and distance between rings to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateFixedRings(
          [System.ComponentModel.Description("The center point geometry or XY location that defines the center point of rings.")] string center_point,
          [System.ComponentModel.Description("The total number of concentric rings to be generated around the center point.")] int? numberOfRings,
          [System.ComponentModel.Description("Specifies the exact distance that separates each concentric ring from the next")] double? distanceBetweenRings,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The total number of straight lines, or spokes, to be drawn from the center point of the rings.")] int numberOfRadials)
    {

      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (center_point == null || !numberOfRings.HasValue || !distanceBetweenRings.HasValue || distanceType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point or number of rings or distance between rings or distance type is not provided or is invalid"), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        center_point = center_point.Trim(new Char[] { '(', ')' });
        MapPoint point = center_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        // Object-initializer assignments run after the constructor and in the order written, so
        // RingType and LineDistanceType are set before Point1, the counts and Distance. Any result
        // of CreateMapElement is not kept, and no zoom follows.
        await new RangeViewModel(true)
        {
          RingType = RingTypes.Fixed,
          LineDistanceType = dType,
          Point1 = point,
          NumberOfRings = numberOfRings.Value,
          Distance = distanceBetweenRings.Value,
          NumberOfRadials = numberOfRadials,
        }.CreateMapElement();
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Rings: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// Each ring distance comes from a list of strings, with RingTypes.Origin selected. The list is
    /// not handed to rangeViewModel directly; it is placed on
    /// OutputDistanceViewModel.OutputDistanceListItem. That assignment must happen before
    /// CreateMapElement, and a later origin or cumulative call replaces it.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Create a origin rings feature from specified center point, number of radials, number of rings and list of distance between rings to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateOriginRings(
          [System.ComponentModel.Description("The center point geometry or XY location that defines the center point of rings.")] string center_point,
          [System.ComponentModel.Description("The total number of concentric rings to be generated around the center point.")] int? numberOfRings,
          [System.ComponentModel.Description("Specifies the list of distance that separates each concentric ring from the next")] string[] distanceBetweenRings,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The total number of straight lines, or spokes, to be drawn from the center point of the rings.")] int numberOfRadials)
    {
      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        // An empty distance array passes this check and yields an empty list. The array length is
        // never compared with numberOfRings, so the two are passed on independently.
        if (center_point == null || !numberOfRings.HasValue || distanceBetweenRings == null || distanceType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point or number of rings or distance between rings not provided or invalid"), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        center_point = center_point.Trim(new Char[] { '(', ')' });
        MapPoint point = center_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        var distancesList = new System.Collections.ObjectModel.ObservableCollection<OutputDistanceModel>();
        // Each distance string is wrapped, unparsed, in an OutputDistanceModel with UniqueRowId
        // counting from 1. For example, ["100", "250", "400"] becomes rows 1, 2 and 3 holding
        // those texts. Conversion to numbers happens outside this method.
        int i = 1; foreach (var s in distanceBetweenRings) { distancesList.Add(new OutputDistanceModel { OutputDistance = s, UniqueRowId = i }); i++; }
        RangeViewModel rangeViewModel = new RangeViewModel(true);
        rangeViewModel.RingType = RingTypes.Origin;
        rangeViewModel.LineDistanceType = dType;
        rangeViewModel.Point1 = point;
        rangeViewModel.NumberOfRings = numberOfRings.Value;
        rangeViewModel.NumberOfRadials = numberOfRadials;
        // The list is assigned through the OutputDistanceViewModel type rather than through
        // rangeViewModel, so it is a static member whose value outlives this call. It must be set
        // before CreateMapElement below.
        OutputDistanceViewModel.OutputDistanceListItem = distancesList;
        await rangeViewModel.CreateMapElement();
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Rings: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// Apart from RingTypes.Cumulative, this function matches CreateOriginRings, including its
    /// messages, the unparsed list of row models and the static list assignment made before the
    /// create call.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Create a cumulative rings feature from specified center point, number of radials, number of rings and list of distance between rings to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateCumulativeRings(
          [System.ComponentModel.Description("The center point geometry or XY location that defines the center point of rings.")] string center_point,
          [System.ComponentModel.Description("The total number of concentric rings to be generated around the center point.")] int? numberOfRings,
          [System.ComponentModel.Description("Specifies the list of distance that separates each concentric ring from the next")] string[] distanceBetweenRings,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The total number of straight lines, or spokes, to be drawn from the center point of the rings.")] int numberOfRadials)
    {

      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (center_point == null || !numberOfRings.HasValue || distanceBetweenRings == null || distanceType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point or number of rings or distance between rings not provided or invalid"), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        center_point = center_point.Trim(new Char[] { '(', ')' });
        MapPoint point = center_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        var distancesList = new System.Collections.ObjectModel.ObservableCollection<OutputDistanceModel>();
        int i = 1; foreach (var s in distanceBetweenRings) { distancesList.Add(new OutputDistanceModel { OutputDistance = s, UniqueRowId = i }); i++; }
        RangeViewModel rangeViewModel = new RangeViewModel(true);
        // This is the one setting that distinguishes the function from CreateOriginRings; how the
        // listed distances combine in this mode is decided by RangeViewModel.
        rangeViewModel.RingType = RingTypes.Cumulative;
        rangeViewModel.LineDistanceType = dType;
        rangeViewModel.Point1 = point;
        rangeViewModel.NumberOfRings = numberOfRings.Value;
        rangeViewModel.NumberOfRadials = numberOfRadials;
        // Set before CreateMapElement so that the create call sees this call's distances, not
        // those left by an earlier origin or cumulative call.
        OutputDistanceViewModel.OutputDistanceListItem = distancesList;
        await rangeViewModel.CreateMapElement();
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }
      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Rings: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// A sector is built from inner and outer distances and start and end angles given as text,
    /// through a SectorsViewModel without a SectorType; the wedge and arc functions set Wedge and
    /// Arc. The string arguments are tested with string.IsNullOrEmpty, so empty text is refused
    /// here as well as null, whereas the earlier functions test only for null.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a fan sector feature from a specified start point with minimum and maximum distance, with a given start and end angle, to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateFanSector(
          [System.ComponentModel.Description("The start point geometry or XY location that defines the start point of sector.")] string start_point,
          [System.ComponentModel.Description("The minimum distance from the start point that defines the inner arc of the sector.")] double? minimum,
          [System.ComponentModel.Description("The maximum distance from the start point that defines the outer arc of the sector.")] double? maximum,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The starting angle that defines one of the radial lines of the sector.")] string start_angle,
          [System.ComponentModel.Description("The ending angle that defines the other radial line of the sector.")] string end_angle,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the angle value (e.g., degrees, radians).")] string angleType)
    {

      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (string.IsNullOrEmpty(start_point) || !minimum.HasValue || !maximum.HasValue || string.IsNullOrEmpty(start_angle)
            || string.IsNullOrEmpty(end_angle) || distanceType == null || angleType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Proper fields are not provided or are invalid"), "", false);
        }
        // Both nullables hold values by now, so the lifted > compares them directly. Equal values
        // such as 500 and 500 pass, while minimum 600 with maximum 500 is refused; signs are not
        // checked.
        if (minimum > maximum)
        {
          return new AIFunctionError(string.Format("{0}", "Maximum distance cannot be smaller than minimum distance."), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        AngularTypes aType = AngularTypes.Degrees;
        start_point = start_point.Trim(new Char[] { '(', ')' });
        MapPoint point = start_point.GetMapPointFromString(false);
        if (point is null)
        {
          // The same message wording is used in all three sector functions even though the
          // parameter is named start_point.
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(angleType, true, out aType))
        {
          return new AIFunctionError(string.Format("{0}", "Angle is not in the correct type."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        // The angles stay strings on HorizontalStartAngleStr and HorizontalEndAngleStr and are not
        // compared here. A start larger than the end, such as 300 to 60, is passed on as given.
        Geometry geom = await new SectorsViewModel()
        {
          Point1 = point,
          LineDistanceType = dType,
          SelectedAngleType = aType,
          MaximumDistance = maximum.Value,
          MinimumDistance = minimum.Value,
          HorizontalStartAngleStr = start_angle,
          HorizontalEndAngleStr = end_angle,
        }.CreateSectorsAsync();

        // The zoom targets the sector geometry returned by CreateSectorsAsync. No Reset is called
        // on this view model.
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }

      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Sector: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// The wedge takes a single outer distance and sets SectorTypes.Wedge. MinimumDistance is never
    /// assigned, so the inner distance is whatever SectorsViewModel starts with. Unlike the fan, it
    /// has no minimum-versus-maximum test, and the maximum is not checked for sign or zero.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a Wedge sector feature from a specified start point with distance, with a given start and end angle, to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateWedgeSector(
          [System.ComponentModel.Description("The start point geometry or XY location that defines the start point of wedge.")] string start_point,
          [System.ComponentModel.Description("The exact distance from the start point that defines the outer arc of the wedge.")] double? maximum,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The starting angle that defines one of the radial lines of the wedge.")] string start_angle,
          [System.ComponentModel.Description("The ending angle that defines the other radial line of the wedge.")] string end_angle,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the angle value (e.g., degrees, radians).")] string angleType)
    {

      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (string.IsNullOrEmpty(start_point) || !maximum.HasValue || string.IsNullOrEmpty(start_angle)
            || string.IsNullOrEmpty(end_angle) || distanceType == null || angleType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Proper fields are not provided or are invalid"), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        AngularTypes aType = AngularTypes.Degrees;
        start_point = start_point.Trim(new Char[] { '(', ')' });
        MapPoint point = start_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(angleType, true, out aType))
        {
          return new AIFunctionError(string.Format("{0}", "Angle is not in the correct type."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        // SectorType is the first initializer assignment, so the type is in place before the
        // point, distance and angles are set.
        Geometry geom = await new SectorsViewModel()
        {
          SectorType = SectorTypes.Wedge,
          Point1 = point,
          LineDistanceType = dType,
          SelectedAngleType = aType,
          MaximumDistance = maximum.Value,
          HorizontalStartAngleStr = start_angle,
          HorizontalEndAngleStr = end_angle,
        }.CreateSectorsAsync();

        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }

      catch (Exception ex)
      {
        return new AIFunctionError(
                        string.Format("Failed to create Sector: {0}", ex.Message),
                        "",
                        false);
      }
    }

    /// <summary>
    /// The inputs, checks and messages match CreateWedgeSector, and SectorTypes.Arc is selected.
    /// Its angle parameters are named start_angel and end_angel, unlike the start_angle and
    /// end_angle of the other two sector functions.
    /// </summary>
    [AIAssistantFunction]
    [System.ComponentModel.Description("Creates a Arc sector feature from a specified start point with distance, with a given start and end angle, to represent area on a map.")]
    public static async Task<AIFunctionResult>
        CreateArcSector(
          [System.ComponentModel.Description("The start point geometry or XY location that defines the start point of arc.")] string start_point,
          [System.ComponentModel.Description("The exact distance from the start point that defines the outer arc of the arc.")] double? maximum,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the distance value.")] string distanceType,
          [System.ComponentModel.Description("The starting angle that defines one of the radial lines of the arc.")] string start_angel,
          [System.ComponentModel.Description("The ending angle that defines the other radial line of the arc.")] string end_angel,
          [System.ComponentModel.Description("Specifies the unit of measurement used for the angle value (e.g., degrees, radians).")] string angleType)
    {

      try
      {
        if (!Project.Current.IsEditingEnabled)
        {
          return new AIFunctionError(string.Format("{0}", "Please activate the edits"), "", false);
        }
        if (string.IsNullOrEmpty(start_point) || !maximum.HasValue || string.IsNullOrEmpty(start_angel)
            || string.IsNullOrEmpty(end_angel) || distanceType == null || angleType == null)
        {
          return new AIFunctionError(string.Format("{0}", "Proper fields are not provided or are invalid"), "", false);
        }
        DistanceTypes dType = DistanceTypes.Meters;
        AngularTypes aType = AngularTypes.Degrees;
        start_point = start_point.Trim(new Char[] { '(', ')' });
        MapPoint point = start_point.GetMapPointFromString(false);
        if (point is null)
        {
          return new AIFunctionError(string.Format("{0}", "Center point is incorrect."), "", false);
        }
        if (!Enum.TryParse(angleType, true, out aType))
        {
          return new AIFunctionError(string.Format("{0}", "Angle is not in the correct type."), "", false);
        }
        if (!Enum.TryParse(distanceType, true, out dType))
        {
          return new AIFunctionError(string.Format("{0}", "Distance is not in the correct type."), "", false);
        }
        // As in the wedge function, no MinimumDistance is assigned, so only the outer distance and
        // the two angle strings shape the arc.
        Geometry geom = await new SectorsViewModel()
        {
          SectorType = SectorTypes.Arc,
          Point1 = point,
          LineDistanceType = dType,
          SelectedAngleType = aType,
          MaximumDistance = maximum.Value,
          HorizontalStartAngleStr = start_angel,
          HorizontalEndAngleStr = end_angel,
        }.CreateSectorsAsync();

        // When no map view is active, the zoom is skipped and the call still returns success.
        await QueuedTask.Run(() =>
        {
          MapView.Active?.ZoomTo(geom);
        });
        return new AIFunctionResult(Resources.SuccessTxt + " " + CommonDataHelper.GetCurrentMethodName(), false);
      }

      catch (Exception ex)
      {
        // All three sector functions share the "Failed to create Sector" prefix, so only the
        // embedded exception message tells which kind of sector failed.
        return new AIFunctionError(
                        string.Format("Failed to create Sector: {0}", ex.Message),
                        "",
                        false);
      }
    }
  }
}
