/*
 * Turns a typed x, y and optional z into one end of an event. Init reads that end's saved text
 * from the event model and uses the layers to decide whether it is the from or the to end, and
 * whether the event is a point or a spanning event. ValidateInputs checks the route and the
 * numbers, then, on the worker thread, snaps the point onto the route's shape and reads the
 * measure there. It writes the measure, the typed text and the snapped point back to the event
 * model and draws a graphic. Reset and Dispose remove the graphics.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The coordinates method of an event edit: one end of the event given by a route and an x, y
  /// (and z) in the map's spatial reference; the end's measure is the route's measure nearest the point.
  /// </summary>
  internal class CoordinatesControlViewModel : BaseMethodViewModel
  {
    /// <summary>
    /// Starts true; Init sets it to false once the inputs have been loaded from the event model.
    /// </summary>
    private bool _isInitializing = true;
    private AddEventViewModel2 _parentAddEventViewModel2;
    private AddMultiEventViewModel2 _parentAddMultiEventViewModel2;
    private ReplaceEventViewModel2 _parentReplaceEventViewModel2;
    private string _methodLabel;
    private string _selectedUnit;
    private string _xCoordinate;
    private string _yCoordinate;
    private string _zCoordinate;

    public override bool IsInitializing { get => _isInitializing; set => SetProperty(ref _isInitializing, value, () => IsInitializing); }

    public override AddEventViewModel2 ParentAddEventViewModel2 { get => _parentAddEventViewModel2; set => SetProperty(ref _parentAddEventViewModel2, value, () => ParentAddEventViewModel2); }

    public override AddMultiEventViewModel2 ParentAddMultiEventViewModel2 { get => _parentAddMultiEventViewModel2; set => SetProperty(ref _parentAddMultiEventViewModel2, value, () => ParentAddMultiEventViewModel2); }

    public override ReplaceEventViewModel2 ParentReplaceEventViewModel2 { get => _parentReplaceEventViewModel2; set => SetProperty(ref _parentReplaceEventViewModel2, value, () => ParentReplaceEventViewModel2); }

    public override string MethodLabel { get => _methodLabel; set => SetProperty(ref _methodLabel, value, () => MethodLabel); }

    /// <summary>A point gives its own measure; the route's start or end is not offered.</summary>
    public override bool UseRouteBeginEndMeasure { get => false; set { } }

    public override string SelectedUnit
    {
      get => _selectedUnit;
      // The linear unit is set before the name, so anything reacting to the SelectedUnit change
      // already finds the matching SelectedLrsUnit.
      set
      {
        SelectedLrsUnit = LrsUnits.GetLinearUnit(value);
        SetProperty(ref _selectedUnit, value, () => SelectedUnit);
      }
    }

    public string XCoordinate { get => _xCoordinate; set => SetProperty(ref _xCoordinate, value, () => XCoordinate); }

    public string YCoordinate { get => _yCoordinate; set => SetProperty(ref _yCoordinate, value, () => YCoordinate); }

    public string ZCoordinate { get => _zCoordinate; set => SetProperty(ref _zCoordinate, value, () => ZCoordinate); }

    /// <summary>
    /// Z has no error to clear because ValidateInputs never raises one on it; a blank or unreadable
    /// Z just gives a 2D point.
    /// </summary>
    public override void ClearAllErrors()
    {
      ClearError(() => SelectedFromRoute);
      ClearError(() => SelectedToRoute);
      ClearError(() => XCoordinate);
      ClearError(() => YCoordinate);
      ClearValidationMessage();
    }

    public override void Reset(bool setIsInitializing = true)
    {
      // Passing false lets a caller that already holds IsInitializing at true reset the control
      // without the flag dropping to false partway through.
      if (setIsInitializing)
        IsInitializing = true;
      // The graphics are removed without waiting for the returned task.
      _ = ClearAllCoordinateGraphics();
      SelectedFromRoute = SelectedToRoute = string.Empty;
      RouteId = ToRouteId = RouteName = ToRouteName = string.Empty;
      XCoordinate = YCoordinate = ZCoordinate = string.Empty;
      // The measures go back to null, not to zero, so no measure remains until the next successful
      // ValidateInputs.
      Measure = ToMeasure = null;
      ClearAllErrors();
      if (setIsInitializing)
        IsInitializing = false;
    }

    public override void Init(LrsLayerInfo selectedNetworkLayer, LrsLayerInfo selectedEventLayer, EventModel eventModel, bool isToRouteAndMeasure = false, bool isSplitEventMode = false)
    {
      IsSplitEventMode = isSplitEventMode;
      // Without isToRouteAndMeasure this control edits the from end; with it, the to end.
      IsFrom = !isToRouteAndMeasure;
      SelectedNetworkLayer = selectedNetworkLayer;
      // A line network is assumed only when the network supports lines and this is not a split.
      IsLineNetwork = selectedNetworkLayer?.Network != null && selectedNetworkLayer.Network.SupportsLines() && !IsSplitEventMode;
      EventModel = eventModel;
      SelectedEventLayer = selectedEventLayer;
      // With no event info on the layer, as when several events are added at once, the add event
      // type decides: only multiplePointEvents gives a point event.
      IsPointEvent = selectedEventLayer?.EventInfo != null ? selectedEventLayer.EventInfo.IsPointEvent : eventModel.AddEventType == AddEventType.multiplePointEvents;
      // Without layer info, only multiple line events or replacements on a line network can span
      // routes.
      IsSpanningLineEvent = selectedEventLayer?.EventInfo != null ? selectedEventLayer.EventInfo.CanSpanRoutes
        : (eventModel.AddEventType == AddEventType.multipleLineEvents || eventModel.AddEventType == AddEventType.replaceEvents) && IsLineNetwork;
      // A point event has a single coordinates method; a line event labels its from and to ends
      // apart.
      MethodLabel = IsPointEvent ? EventEditingMethodsRes.Coordinates : IsFrom ? EventEditingMethodsRes.FromCoordinates : EventEditingMethodsRes.ToCoordinates;
      // With no network the unit is left as it was.
      if (selectedNetworkLayer?.Network != null)
        SelectedUnit = LrsUnits.GetUnitName(selectedNetworkLayer.Network.UnitsOfMeasure);
      XCoordinate = IsFrom ? eventModel.XCoordinate : eventModel.ToXCoordinate;
      YCoordinate = IsFrom ? eventModel.YCoordinate : eventModel.ToYCoordinate;
      ZCoordinate = IsFrom ? eventModel.ZCoordinate : eventModel.ToZCoordinate;
      IsInitializing = false;
    }

    /// <summary>
    /// The route must be found and the x and y read as numbers; the point is then put on the route
    /// and this end's measure is the route's measure there (kept in the event model with the point).
    /// </summary>
    public override async Task<bool> ValidateInputs()
    {
      ClearAllErrors();
      // The from end, and either end of an event that cannot span routes, use the from route; only
      // the to end of a spanning event has a route of its own.
      string route = IsFrom || !IsSpanningLineEvent ? SelectedFromRoute : SelectedToRoute;
      // The to end of a non-spanning event does not validate the route again and uses the from
      // route as it stands.
      if (IsFrom || IsSpanningLineEvent)
      {
        if (!await ValidateRouteAsync(route))
          return false;
      }
      // Float style in the current culture allows a sign, a decimal separator and an exponent but
      // no thousands separator: "1e3" reads as 1000, while "1,000" fails where the comma groups
      // thousands.
      if (!double.TryParse(XCoordinate, NumberStyles.Float, CultureInfo.CurrentCulture, out double x))
      {
        RaiseError(() => XCoordinate, EventEditingMethodsRes.InvalidCoordinate, false, true);
        return false;
      }
      if (!double.TryParse(YCoordinate, NumberStyles.Float, CultureInfo.CurrentCulture, out double y))
      {
        RaiseError(() => YCoordinate, EventEditingMethodsRes.InvalidCoordinate, false, true);
        return false;
      }
      bool hasZ = double.TryParse(ZCoordinate, NumberStyles.Float, CultureInfo.CurrentCulture, out double z);

      // The route id is chosen by the same rule as the route name above.
      string routeId = IsFrom || !IsSpanningLineEvent ? RouteId : ToRouteId;
      var (onRoute, measure) = await QueuedTask.Run(() =>
      {
        var shape = GetRouteShape(routeId);
        if (shape == null)
          return ((MapPoint)null, double.NaN);
        // The typed values are taken as coordinates in the route shape's spatial reference;
        // nothing is projected.
        var point = hasZ ? MapPointBuilderEx.CreateMapPoint(x, y, z, shape.SpatialReference) : MapPointBuilderEx.CreateMapPoint(x, y, shape.SpatialReference);
        // The nearest point is found without extending the route's ends, so a point beyond an end
        // snaps to that end; distanceAlong is the length from the route's start.
        var pointOnRoute = GeometryEngine.Instance.QueryPointAndDistance(shape, SegmentExtensionType.NoExtension, point, AsRatioOrLength.AsLength, out double distanceAlong, out _, out _);
        // Example: (10, 5) next to a route along y = 0 from x = 0 whose M starts at 100 and rises
        // one per unit snaps to (10, 0), distance 10, measure 110.
        GeometryEngine.Instance.GetMsAtDistance(shape, distanceAlong, AsRatioOrLength.AsLength, out double m1, out _);
        return (pointOnRoute, m1);
      });
      // A missing route shape comes back as null and NaN, and a NaN measure at the snapped point
      // is refused the same way; the error is shown on XCoordinate.
      if (onRoute == null || double.IsNaN(measure))
      {
        RaiseError(() => XCoordinate, EventEditingMethodsRes.InvalidCoordinate, false, true);
        return false;
      }

      // The text is stored as typed, not as the snapped coordinates; only CoordinateShape holds
      // the point on the route.
      if (IsFrom)
      {
        Measure = measure;
        EventModel.XCoordinate = XCoordinate;
        EventModel.YCoordinate = YCoordinate;
        EventModel.ZCoordinate = ZCoordinate;
        EventModel.CoordinateShape = onRoute;
      }
      else
      {
        ToMeasure = measure;
        EventModel.ToXCoordinate = XCoordinate;
        EventModel.ToYCoordinate = YCoordinate;
        EventModel.ToZCoordinate = ZCoordinate;
        EventModel.ToCoordinateShape = onRoute;
      }
      // The graphic is drawn only after the event model is updated, and IsFrom tells it which end
      // it marks.
      await AddCoordinateGraphic(MapUtilities.ActiveMapViewInternal, onRoute, measure, IsFrom);
      return true;
    }

    public override void Dispose()
    {
      // The graphics are removed, without waiting, before the base class disposes.
      _ = ClearAllCoordinateGraphics();
      base.Dispose();
    }

    /// <summary>
    /// Throws on every call; this end of the event is produced by ValidateInputs.
    /// </summary>
    public override Task<bool> ExecuteAsync()
    {
      throw new NotImplementedException("Programming Error - CoordinatesControlViewModel does not implement ExecuteAsync");
    }

    public override bool ValidateRunnable()
    {
      throw new NotImplementedException("Programming Error - CoordinatesControlViewModel does not implement ValidateRunnable");
    }
  }
}
