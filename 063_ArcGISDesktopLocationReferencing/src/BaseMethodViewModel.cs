using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The base of an event edit's location method (route and measure, coordinates, location and
  /// offset): one end of the event (IsFrom) on the chosen network, the route and measure entered or
  /// clicked for it, the network's route search, and the checks on the route and its measure. The
  /// second screens of the event edits hold one for the from end and one for the to end.
  /// </summary>
  internal abstract class BaseMethodViewModel : BaseRouteEditViewModel, IDataErrorInfo, IDisposable
  {
    private bool _isFrom = true;
    private bool _isLineNetwork;
    private bool _isPointEvent;
    private bool _isSpanningLineEvent;
    private bool _isSplitEventMode;
    private bool _isAutoGenerateRouteId;
    private bool _hasRouteName;
    private bool _hasRouteNameOrId;
    private bool _isRouteIdEnabled = true;
    private bool _displayFromRouteInTextBox;
    private bool _displayFromRouteInComboBox;
    private bool _displayToRouteInTextBox;
    private bool _displayToRouteInComboBox;
    private string _routeId;
    private string _toRouteId;
    private string _routeName;
    private string _toRouteName;
    private string _selectedFromRoute;
    private string _selectedToRoute;
    private string _routeIdLabel;
    private string _measureStr;
    private string _toMeasureStr;
    private double? _measure;
    private double? _toMeasure;
    private LrsLayerInfo _selectedEventLayer;
    private ObservableCollection<string> _routes = new ObservableCollection<string>();
    private string _fromLineId;
    private Route _fromRoute;
    private Route _toRoute;

    /// <summary>Guards RouteMatches, which the route search fills from the worker thread.</summary>
    protected readonly object LockRouteMatches = new object();

    /// <summary>The field that the route search reads, as its queries name it.</summary>
    protected internal class RouteSearchField
    {
      public RouteSearchField(string qualifiedName)
      {
        QualifiedName = qualifiedName;
      }

      public string QualifiedName { get; }
    }

    #region Overridden by each method

    public abstract bool IsInitializing { get; set; }

    public abstract AddEventViewModel2 ParentAddEventViewModel2 { get; set; }

    public abstract AddMultiEventViewModel2 ParentAddMultiEventViewModel2 { get; set; }

    public abstract ReplaceEventViewModel2 ParentReplaceEventViewModel2 { get; set; }

    public abstract string MethodLabel { get; set; }

    public abstract bool UseRouteBeginEndMeasure { get; set; }

    public abstract string SelectedUnit { get; set; }

    /// <summary>The method's own check of the property; the base reports the errors raised so far.</summary>
    public new virtual string this[string columnName] => base[columnName];

    public abstract void ClearAllErrors();

    public abstract void Reset(bool setIsInitializing = true);

    /// <summary>Checks the method's inputs, raising the first error found; true when they can be used.</summary>
    public abstract Task<bool> ValidateInputs();

    /// <summary>Sets the method up for the end (from or to) of an event of the layer on the network.</summary>
    public abstract void Init(LrsLayerInfo selectedNetworkLayer, LrsLayerInfo selectedEventLayer, EventModel eventModel, bool isToRouteAndMeasure = false, bool isSplitEventMode = false);

    /// <summary>Takes the method's graphics off the map.</summary>
    public virtual void Dispose()
    {
      _ = ClearAllMeasureGraphics();
    }

    /// <summary>Called when the screen shows again (after a back step); each method puts its own graphics and handlers back.</summary>
    public virtual void RewireExtension()
    {
    }

    #endregion

    #region State

    protected LocationReferencingExtension LRExtension => LocationReferencingModule.LocationReferencing.LRExtension;

    public EventModel EventModel { get; set; }

    /// <summary>True for the from end (or a point event's only end), false for the to end.</summary>
    public bool IsFrom { get => _isFrom; set => SetProperty(ref _isFrom, value, () => IsFrom); }

    public bool IsLineNetwork { get => _isLineNetwork; set => SetProperty(ref _isLineNetwork, value, () => IsLineNetwork); }

    public bool IsPointEvent { get => _isPointEvent; set => SetProperty(ref _isPointEvent, value, () => IsPointEvent); }

    /// <summary>A line event whose to end may lie on another route (of the from route's line).</summary>
    public bool IsSpanningLineEvent { get => _isSpanningLineEvent; set => SetProperty(ref _isSpanningLineEvent, value, () => IsSpanningLineEvent); }

    public bool IsSplitEventMode { get => _isSplitEventMode; set => SetProperty(ref _isSplitEventMode, value, () => IsSplitEventMode); }

    public bool IsAutoGenerateRouteId { get => _isAutoGenerateRouteId; set => SetProperty(ref _isAutoGenerateRouteId, value, () => IsAutoGenerateRouteId); }

    public bool HasRouteName { get => _hasRouteName; set => SetProperty(ref _hasRouteName, value, () => HasRouteName); }

    public bool HasRouteNameOrId { get => _hasRouteNameOrId; set => SetProperty(ref _hasRouteNameOrId, value, () => HasRouteNameOrId); }

    public bool IsRouteIdEnabled { get => _isRouteIdEnabled; set => SetProperty(ref _isRouteIdEnabled, value, () => IsRouteIdEnabled); }

    public bool DisplayFromRouteInTextBox { get => _displayFromRouteInTextBox; set => SetProperty(ref _displayFromRouteInTextBox, value, () => DisplayFromRouteInTextBox); }

    public bool DisplayFromRouteInComboBox { get => _displayFromRouteInComboBox; set => SetProperty(ref _displayFromRouteInComboBox, value, () => DisplayFromRouteInComboBox); }

    public bool DisplayToRouteInTextBox { get => _displayToRouteInTextBox; set => SetProperty(ref _displayToRouteInTextBox, value, () => DisplayToRouteInTextBox); }

    public bool DisplayToRouteInComboBox { get => _displayToRouteInComboBox; set => SetProperty(ref _displayToRouteInComboBox, value, () => DisplayToRouteInComboBox); }

    /// <summary>Set while a change comes from the extension (a map click), so unit changes do not convert it again.</summary>
    public bool FromLRExtension { get; set; }

    public string RouteId { get => _routeId; set => SetProperty(ref _routeId, value, () => RouteId); }

    public string ToRouteId { get => _toRouteId; set => SetProperty(ref _toRouteId, value, () => ToRouteId); }

    public string RouteName { get => _routeName; set => SetProperty(ref _routeName, value, () => RouteName); }

    public string ToRouteName { get => _toRouteName; set => SetProperty(ref _toRouteName, value, () => ToRouteName); }

    /// <summary>The from route as entered (its name where the network names routes, else its id).</summary>
    public string SelectedFromRoute { get => _selectedFromRoute; set => SetProperty(ref _selectedFromRoute, value, () => SelectedFromRoute); }

    public string SelectedToRoute { get => _selectedToRoute; set => SetProperty(ref _selectedToRoute, value, () => SelectedToRoute); }

    public string RouteIdLabel { get => _routeIdLabel; set => SetProperty(ref _routeIdLabel, value, () => RouteIdLabel); }

    /// <summary>The measure as shown, in the chosen unit.</summary>
    public string MeasureStr { get => _measureStr; set => SetProperty(ref _measureStr, value, () => MeasureStr); }

    public string ToMeasureStr { get => _toMeasureStr; set => SetProperty(ref _toMeasureStr, value, () => ToMeasureStr); }

    /// <summary>The measure in the network's unit.</summary>
    public double? Measure { get => _measure; set => SetProperty(ref _measure, value, () => Measure); }

    public double? ToMeasure { get => _toMeasure; set => SetProperty(ref _toMeasure, value, () => ToMeasure); }

    public MapPoint FromMeasureClickPoint { get; set; }

    public MapPoint ToMeasureClickPoint { get; set; }

    public LrsLayerInfo SelectedEventLayer { get => _selectedEventLayer; set => SetProperty(ref _selectedEventLayer, value, () => SelectedEventLayer); }

    /// <summary>The unit the measures are entered in.</summary>
    public LinearUnit SelectedLrsUnit { get; set; }

    /// <summary>The unit of the network's measures.</summary>
    public esriUnits SelectedNetworkUnit => SelectedNetworkLayer?.Network?.UnitsOfMeasure ?? esriUnits.esriUnknownUnits;

    /// <summary>The routes chosen so far (the route combo boxes list them).</summary>
    public ObservableCollection<string> Routes { get => _routes; set => SetProperty(ref _routes, value, () => Routes); }

    /// <summary>The route search's suggestions.</summary>
    public ObservableCollection<string> RouteMatches { get; } = new ObservableCollection<string>();

    public string LastRouteSearch { get; set; }

    public string LastRouteSelection { get; set; }

    public string RouteNameOrId { get; set; }

    /// <summary>True once the from route has been found (a map click then sets its measure).</summary>
    public bool IsValidFromRoute { get; private set; }

    /// <summary>True once the to route has been found.</summary>
    public bool IsValidToRoute { get; private set; }

    /// <summary>The route that the last check did not find (the messages name it).</summary>
    public string InvalidRouteName { get; set; }

    #endregion

    #region The network

    /// <summary>The network layer's feature class (null until a network is chosen).</summary>
    protected FeatureClass NetworkFeatureClass
    {
      get
      {
        if (SelectedNetworkLayer == null || MapUtilities.ActiveMap?.GetLayer(SelectedNetworkLayer.LayerId) is not FeatureLayer layer)
          return null;
        return layer.GetFeatureClass();
      }
    }

    /// <summary>The network layer's definition query (searches honour it).</summary>
    protected string NetworkLayerDefinitionQuery =>
      SelectedNetworkLayer != null && MapUtilities.ActiveMap?.GetLayer(SelectedNetworkLayer.LayerId) is FeatureLayer layer ? layer.ActiveDefinitionQuery?.WhereClause : null;

    /// <summary>True when the network keeps its routes' dates (the searches then take the routes in effect).</summary>
    protected bool HasTimeEnabled => !string.IsNullOrEmpty(SelectedNetworkLayer?.Network?.FromDateFieldName) && !string.IsNullOrEmpty(SelectedNetworkLayer?.Network?.ToDateFieldName);

    /// <summary>The field the route search reads: the route name where the network has one, else the route id.</summary>
    protected RouteSearchField QueryIdField =>
      new RouteSearchField(SelectedNetworkLayer?.Network?.IsRouteNamePresent() == true ? SelectedNetworkLayer.Network.RouteNameFieldName : SelectedNetworkLayer?.Network?.PersistedFeatureClassRouteIdFieldName);

    /// <summary>The date the routes are taken at: the extension's operation time, else today.</summary>
    private DateTime ViewDate => LRExtension.OperationTime ?? DateTime.Today;

    /// <summary>The where clause of the routes in effect at the operation time (empty when the network has no dates).</summary>
    protected string GetTemporalCriteria()
    {
      if (!HasTimeEnabled)
        return string.Empty;
      using (var featureClass = NetworkFeatureClass)
      {
        if (featureClass == null)
          return string.Empty;
        var network = SelectedNetworkLayer.Network;
        return new TemporalViewDateImplementation(network.FromDateFieldName, network.ToDateFieldName, ViewDate, featureClass.GetDBMSType()).GetTemporalWhereClause(false);
      }
    }

    /// <summary>The route of the network by its name (where the network names routes) or id, in effect at the operation time. Worker thread.</summary>
    private Route FindRoute(string routeNameOrId)
    {
      using (var featureClass = NetworkFeatureClass)
      {
        if (featureClass == null)
          return null;
        var queryFilter = new QueryFilter { WhereClause = QueryIdField.QualifiedName + "=" + routeNameOrId.EscapeSingleQuotes().Enquote(true) };
        string temporalCriteria = GetTemporalCriteria();
        if (!string.IsNullOrEmpty(temporalCriteria))
          queryFilter.WhereClause = $"({queryFilter.WhereClause}) AND ({temporalCriteria})";
        var route = Route.GetRoute(SelectedNetworkLayer.Network, featureClass, queryFilter);
        if (route != null)
          route.NetworkLayerInfo = SelectedNetworkLayer;
        return route;
      }
    }

    /// <summary>The route's shape (null when it is not found). Worker thread.</summary>
    protected Polyline GetRouteShape(string routeId)
    {
      using (var featureClass = NetworkFeatureClass)
      {
        if (featureClass == null || string.IsNullOrWhiteSpace(routeId))
          return null;
        var queryFilter = new QueryFilter { WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + routeId.EscapeSingleQuotes().Enquote(true) };
        string temporalCriteria = GetTemporalCriteria();
        if (!string.IsNullOrEmpty(temporalCriteria))
          queryFilter.WhereClause = $"({queryFilter.WhereClause}) AND ({temporalCriteria})";
        using (var cursor = featureClass.Search(queryFilter, false))
        {
          if (!cursor.MoveNext() || cursor.Current is not Feature feature)
            return null;
          using (feature)
            return feature.GetShape() as Polyline;
        }
      }
    }

    #endregion

    #region Checks

    /// <summary>
    /// Looks the route up (by name or id) for this end. A route found becomes the end's route (and
    /// the extension's chosen route) and, with addToCache, joins Routes; on a line network the to
    /// end's route must be on the from route's line. A route not found is named in InvalidRouteName,
    /// its error raised unless skipRaiseError, and with resetActive the extension's chosen route of
    /// this end is cleared.
    /// </summary>
    public async Task<bool> ValidateRouteAsync(string route, bool skipRaiseError = false, bool addToCache = false, bool resetActive = false)
    {
      InvalidRouteName = null;
      if (string.IsNullOrWhiteSpace(route) || SelectedNetworkLayer?.Network == null)
        return false;

      var found = await QueuedTask.Run(() => FindRoute(route.Trim()));
      bool isValid = found != null && (IsFrom || !IsLineNetwork || IsPointEvent || _fromLineId == null || found.LineId == _fromLineId);
      if (IsFrom)
        IsValidFromRoute = isValid;
      else
        IsValidToRoute = isValid;
      if (!isValid)
      {
        InvalidRouteName = route;
        if (!skipRaiseError)
        {
          string error = IsLineNetwork && !IsPointEvent ? string.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, route)
            : IsSplitEventMode ? LocateRouteAndMeasureRes.RouteDoesNotExistForSplitEvent : LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer;
          if (IsFrom)
            RaiseError(() => SelectedFromRoute, error, false, true);
          else
            RaiseError(() => SelectedToRoute, error, false, true);
        }
        if (resetActive)
        {
          if (IsFrom)
            LRExtension.SelectedRouteId = null;
          else
            LRExtension.SelectedTargetRouteId = null;
        }
        return false;
      }

      if (IsFrom)
      {
        _fromRoute = found;
        _fromLineId = found.LineId;
        RouteId = found.RouteId;
        RouteName = found.RouteName;
        LRExtension.SelectedRouteId = found.RouteId;
      }
      else
      {
        _toRoute = found;
        ToRouteId = found.RouteId;
        ToRouteName = found.RouteName;
        LRExtension.SelectedTargetRouteId = found.RouteId;
      }
      LastRouteSelection = route;
      if (addToCache && !Routes.Contains(route))
        Routes.Add(route);
      return true;
    }

    /// <summary>
    /// Checks this end's measure (in the network's unit) against its route's measure range: true
    /// with no message when it lies on the route; else false with the message, raised on the
    /// measure when showError.
    /// </summary>
    public async Task<(bool Success, string Message)> ValidateRouteMeasure(bool isFrom, bool showError)
    {
      string routeId = isFrom || !IsSpanningLineEvent ? RouteId : ToRouteId;
      double? measure = isFrom ? Measure : ToMeasure;
      string measureText = isFrom ? MeasureStr : ToMeasureStr;
      if (!measure.HasValue && measureText.TryParseStation(out double parsed))
        measure = LrsUnits.ConvertUnits(parsed, SelectedLrsUnit ?? LrsUnits.GetLinearUnit(SelectedUnit), SelectedNetworkUnit);
      if (!measure.HasValue)
        return Fail(isFrom, showError, ErrorMessageRes.MeasureNotSpecified);

      var shape = await QueuedTask.Run(() => GetRouteShape(routeId));
      if (shape == null || shape.PointCount == 0)
        return Fail(isFrom, showError, EditRouteViewRes.InvalidMeasure);

      double fromM = shape.Points[0].M, toM = shape.Points[shape.PointCount - 1].M;
      double min = Math.Min(fromM, toM), max = Math.Max(fromM, toM);
      if (measure.Value < min || measure.Value > max)
        return Fail(isFrom, showError, EditRouteViewRes.InvalidMeasure);

      if (isFrom)
        Measure = measure;
      else
        ToMeasure = measure;
      return (true, string.Empty);
    }

    private (bool Success, string Message) Fail(bool isFrom, bool showError, string message)
    {
      if (showError)
      {
        if (isFrom)
          RaiseError(() => MeasureStr, message, false, true);
        else
          RaiseError(() => ToMeasureStr, message, false, true);
      }
      return (false, message);
    }

    #endregion

    #region Measures

    /// <summary>
    /// Fills this end's measure from its route: the lowest measure for the from end, the highest for
    /// the to end (the route's start or end whichever way it was digitized), shown in the chosen unit.
    /// </summary>
    protected async Task PopulateRouteMeasure(bool isFrom)
    {
      string routeId = isFrom || !IsSpanningLineEvent ? RouteId : ToRouteId;
      var shape = await QueuedTask.Run(() => GetRouteShape(routeId));
      if (shape == null || shape.PointCount == 0)
        return;

      var first = shape.Points[0];
      var last = shape.Points[shape.PointCount - 1];
      bool ascending = first.M < last.M;
      var point = isFrom == ascending ? first : last;
      int precision = SelectedNetworkLayer.Network.MeasuresDisplayPrecision;
      double shown = LrsUnits.ConvertUnits(point.M, LrsUnits.GetLinearUnit(LrsUnits.GetUnitName(SelectedNetworkUnit)), (esriUnits)LrsUnits.GetUnitValue(SelectedUnit));
      if (isFrom)
      {
        Measure = point.M;
        MeasureStr = Math.Round(shown, precision, MidpointRounding.ToEven).ToString(MeasureFormat);
        FromMeasureClickPoint = point;
      }
      else
      {
        ToMeasure = point.M;
        ToMeasureStr = Math.Round(shown, precision, MidpointRounding.ToEven).ToString(MeasureFormat);
        ToMeasureClickPoint = point;
      }
      await ChangeMeasureGraphic(isFrom);
    }

    /// <summary>
    /// At a point where the route passes more than once (a junction with itself), the measure at
    /// the point: the first along the route; NaN where the point is not on the route.
    /// </summary>
    protected async Task<double> ChooseMeasureAtJunctionPoint(MapPoint point, string routeId)
    {
      if (point == null)
        return double.NaN;
      return await QueuedTask.Run(() =>
      {
        var shape = GetRouteShape(routeId);
        if (shape == null)
          return double.NaN;
        GeometryEngine.Instance.QueryPointAndDistance(shape, SegmentExtensionType.NoExtension, point, AsRatioOrLength.AsLength, out double distanceAlong, out _, out _);
        GeometryEngine.Instance.GetMsAtDistance(shape, distanceAlong, AsRatioOrLength.AsLength, out double m1, out double m2);
        return double.IsNaN(m1) ? m2 : m1;
      });
    }

    /// <summary>Moves this end's measure graphic to its measure on the route (or takes it off when there is none).</summary>
    protected async Task ChangeMeasureGraphic(bool isFrom)
    {
      var mapView = MapUtilities.ActiveMapViewInternal;
      double? measure = isFrom ? Measure : ToMeasure;
      string routeId = isFrom || !IsSpanningLineEvent ? RouteId : ToRouteId;
      var shape = measure.HasValue ? await QueuedTask.Run(() => GetRouteShape(routeId)) : null;
      var points = shape == null ? null : await QueuedTask.Run(() => GeometryEngine.Instance.GetPointsAtM(shape, measure.Value, 0));
      if (points == null || points.PointCount == 0)
      {
        await ClearMeasureGraphic(mapView, isFrom);
        return;
      }
      await AddMeasureGraphic(mapView, points.Points[0], measure.Value, isFrom);
    }

    #endregion
  }
}
