using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The reassign screen's state: the source route and the section of it chosen (RouteInfo), the
  /// network's feature class, the method, the target route's line and the screen's switches; Init
  /// fills it when the view loads, ExecuteAsync hands it to the second screen.
  /// </summary>
  internal partial class ReassignRouteViewModel
  {
    /// <summary>The source route of the reassignment and the measures of the section chosen on it.</summary>
    internal class SourceRouteInfo
    {
      internal int NetworkId { get; set; } = -1;
      internal Guid LrsId { get; set; }
      internal string RouteId { get; set; }
      internal double FirstM { get; set; } = double.NaN;
      internal double LastM { get; set; } = double.NaN;
      internal DateTime? OperationTime { get; set; }
      internal bool IsPerformDownstreamCalibration { get; set; } = true;
    }

    private readonly LocationReferencingExtension _lrExtension;
    private readonly SourceRouteInfo _routeInfo = new SourceRouteInfo();
    private Layer _networkLayer;
    private FeatureClass _networkFeatureClass;
    private SpatialReference _spatialReference;

    private double _reassignFromMeasure = double.NaN;
    private double _reassignToMeasure = double.NaN;
    private string _fromMeasureStr;
    private string _toMeasureStr;
    private string _reassignFromMeasureStr;
    private string _reassignToMeasureStr;
    private string _fromMeasureLabel;
    private string _toMeasureLabel;
    private bool _isUseRouteBeginMeasure;
    private bool _isUseRouteEndMeasure;
    private DateTime? _operationTime;
    private bool _isAttributesTableOutdated;
    private bool _supportsLines;
    private bool _isLineNetwork;
    private bool _isPostmileNetwork;
    private bool _isTransferToAnotherLineMethod;
    private string _labelLineInput;
    private int _lineNameLength;
    private int _lineIdLength;
    private int _routeNameLength;
    private string _targetLineId;
    private string _targetLineName;
    private ObservableCollection<string> _methodList;
    private string _selectedMethod;
    private string _routeName;
    private string _toRouteId;
    private string _toRouteName;
    private bool _isPerformTargetDownstreamCalibration = true;
    private bool _transferCalibrationPoints = true;
    private Visibility _recalibrateSourceDownstreamVisibility = Visibility.Visible;
    private Visibility _recalibrateTargetDownstreamVisibility = Visibility.Visible;

    public ReassignRouteViewModel()
    {
      _lrExtension = LocationReferencingModule.LocationReferencing.LRExtension;
      PropertyChanged += OnPropertyChanged;
    }

    internal ReassignRouteView ReassignRouteView { get; set; }

    public RouteIdControlViewModel RouteIdViewModel { get; set; }

    internal SourceRouteInfo RouteInfo => _routeInfo;

    /// <summary>The source route's id; the extension and the line fields follow it.</summary>
    public string RouteId
    {
      get => _routeInfo.RouteId;
      set
      {
        _routeInfo.RouteId = value;
        NotifyPropertyChanged(() => RouteId);
        _lrExtension.SelectedRouteId = value;
        _ = PopulateLineProperties(value);
        _ = SetRecalibrateSourceDownstreamVisibility();
        if (!string.IsNullOrWhiteSpace(value))
          ClearError(() => RouteId);
      }
    }

    public string RouteName
    {
      get => _routeName;
      set
      {
        SetProperty(ref _routeName, value, () => RouteName);
        _lrExtension.SelectedRouteName = value;
        if (!string.IsNullOrWhiteSpace(value))
          ClearError(() => RouteName);
      }
    }

    /// <summary>The route the section ends on (on a station series network it can differ from the source route).</summary>
    public string ToRouteId
    {
      get => _toRouteId;
      set
      {
        SetProperty(ref _toRouteId, value, () => ToRouteId);
        _lrExtension.SelectedToRouteId = value;
        _ = SetRecalibrateSourceDownstreamVisibility();
        if (!string.IsNullOrWhiteSpace(value))
          ClearError(() => ToRouteId);
      }
    }

    public string ToRouteName
    {
      get => _toRouteName;
      set
      {
        SetProperty(ref _toRouteName, value, () => ToRouteName);
        _lrExtension.SelectedToRouteName = value;
        _ = SetRecalibrateSourceDownstreamVisibility();
        if (!string.IsNullOrWhiteSpace(value))
          ClearError(() => ToRouteName);
      }
    }

    public string FromMeasureStr
    {
      get => _fromMeasureStr;
      set
      {
        _fromMeasureStr = value;
        NotifyPropertyChanged(() => FromMeasureStr);
      }
    }

    public int RouteNameLength
    {
      get => _routeNameLength;
      set => SetProperty(ref _routeNameLength, value, () => RouteNameLength);
    }

    public ObservableCollection<string> MethodList
    {
      get => _methodList;
      set => SetProperty(ref _methodList, value, () => MethodList);
    }

    /// <summary>The reassign method; transfer to another line asks for the target line.</summary>
    public string SelectedMethod
    {
      get => _selectedMethod;
      set
      {
        SetProperty(ref _selectedMethod, value, () => SelectedMethod);
        IsTransferToAnotherLineMethod = value == ReassignRouteViewRes.Method_TransferToAnotherLine;
        _ = SetRecalibrateTargetDownstreamVisibility(RouteIdViewModel?.RouteName, RouteIdViewModel?.RouteId);
      }
    }

    public bool IsPerformTargetDownstreamCalibration
    {
      get => _isPerformTargetDownstreamCalibration;
      set => SetProperty(ref _isPerformTargetDownstreamCalibration, value, () => IsPerformTargetDownstreamCalibration);
    }

    public bool TransferCalibrationPoints
    {
      get => _transferCalibrationPoints;
      set => SetProperty(ref _transferCalibrationPoints, value, () => TransferCalibrationPoints);
    }

    public Visibility RecalibrateSourceDownstreamVisibility
    {
      get => _recalibrateSourceDownstreamVisibility;
      set => SetProperty(ref _recalibrateSourceDownstreamVisibility, value, () => RecalibrateSourceDownstreamVisibility);
    }

    public Visibility RecalibrateTargetDownstreamVisibility
    {
      get => _recalibrateTargetDownstreamVisibility;
      set => SetProperty(ref _recalibrateTargetDownstreamVisibility, value, () => RecalibrateTargetDownstreamVisibility);
    }

    /// <summary>A measure can be picked on the map while the route's own begin (end) measure is not used.</summary>
    public bool SelectFromMeasureEnabled => !IsUseRouteBeginMeasure;
    public bool SelectToMeasureEnabled => !IsUseRouteEndMeasure;

    /// <summary>Fills the networks and starts from an empty screen on the chosen one.</summary>
    public override void Init()
    {
      RouteEditNetworks.Fill(this, _lrExtension);
      OperationTime = _lrExtension.OperationTime ?? DateTime.Today;
      _ = OnNetworkChanged();
    }

    /// <summary>The network's feature class, method list, route name length and line flags follow the chosen network.</summary>
    private async Task OnNetworkChanged()
    {
      var network = SelectedNetworkLayer?.Network;
      _routeInfo.NetworkId = network?.NetworkId ?? -1;
      _routeInfo.LrsId = SelectedNetworkLayer?.Lrs?.Id ?? Guid.Empty;
      SupportsLines = network != null && network.SupportsLines();
      IsLineNetwork = SupportsLines;
      IsPostmileNetwork = network != null && network.IsPostmile();
      _lrExtension.SelectedNetwork = SelectedNetworkLayer;

      await getNetworkFeatureClass();
      SetMethodList();
      await GetRouteNameLength();
      if (RouteIdViewModel != null)
        CleanupModel();
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(SelectedNetworkLayer))
        _ = OnNetworkChanged();
    }

    /// <summary>
    /// Checks the screen's input and the reassign rules, then opens the second screen with them
    /// (the attributes of the new routes); the edit runs from there, so this screen reports no run.
    /// </summary>
    public override async Task<bool> ExecuteAsync()
    {
      bool reassignToNewRoute = SelectedMethod == ReassignRouteViewRes.Method_FormNewRoute;
      if (!await ValidateInputs(reassignToNewRoute))
        return false;

      bool reassignWholeRoute = await isReassignWholeRoute();
      // A whole-route reassignment retires the source route.
      var routesToRetire = new List<RetireRouteInfo>();
      var sourceRoute = reassignWholeRoute ? await GetRouteFeature(RouteName, RouteId) : null;
      if (sourceRoute != null)
        routesToRetire.Add(new RetireRouteInfo { ObjectId = sourceRoute.GetObjectID(), RouteId = RouteId, RouteName = RouteName,
          FromMeasure = FromMeasureFullPrecision, ToMeasure = ToMeasureFullPrecision, MinMeasure = FromMeasureFullPrecision, MaxMeasure = ToMeasureFullPrecision,
          LineOrder = (int)LineOrder });
      var view2 = new ReassignRouteView2();
      await view2.InitializeParameters(routesToRetire, _networkFeatureClass, ReassignRouteView, Parent, SelectedNetworkLayer,
        FromMeasureClickPoint, ToMeasureClickPoint, LineId, LineName, LineOrder, RouteId, RouteName,
        ToRouteId, ToRouteName, OperationTime, FromMeasureFullPrecision, ToMeasureFullPrecision, reassignWholeRoute,
        reassignToNewRoute,
        TargetLineId, TargetLineName, TargetLineOrder ?? 0, RouteIdViewModel.RouteId, RouteIdViewModel.RouteName, ReassignFromMeasureFullPrecision, ReassignToMeasureFullPrecision,
        RouteInfo.IsPerformDownstreamCalibration, RecalibrateTargetDownstreamVisibility == Visibility.Visible && IsPerformTargetDownstreamCalibration,
        TransferCalibrationPoints, _isAttributesTableOutdated, RouteIdViewModel,
        SelectedMethod);
      Parent.ShowToolView(Parent.DisplayName, view2);
      return false;
    }

    /// <summary>
    /// The method's own rules, checked before any query: a target route is named, a transfer goes
    /// to another line, and a merge goes into a route other than the source routes.
    /// </summary>
    private string ValidateReassignMethodRules(bool reassignToNewRoute)
    {
      if (RouteIdViewModel.IsAutoGenerateRouteId ? string.IsNullOrWhiteSpace(RouteIdViewModel.RouteName) : string.IsNullOrWhiteSpace(RouteIdViewModel.RouteId))
        return RouteIdViewModel.IsAutoGenerateRouteId ? ReassignRouteViewRes.ProvideTargetRouteName : ReassignRouteViewRes.ProvideTargetRouteId;

      if (SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine)
      {
        if (!string.IsNullOrEmpty(TargetLineName) && TargetLineName == LineName)
          return ReassignRouteViewRes.TargetLineNameCannotBeSourceLineName;
        if (!string.IsNullOrEmpty(TargetLineId) && TargetLineId == LineId)
          return ReassignRouteViewRes.TargetLineIdCannotBeSourceLineId;
      }
      else if (!reassignToNewRoute && !RouteIdViewModel.IsAutoGenerateRouteId
        && (RouteIdViewModel.RouteId == RouteId || RouteIdViewModel.RouteId == ToRouteId))
      {
        return ReassignRouteViewRes.TargetRouteIsOneOfSourceRoutes;
      }

      return string.Empty;
    }

    /// <summary>
    /// The rules the network's routes set: the source and its measures are valid, the target route
    /// exists at the effective date for a merge, and is new, retired or the source itself for a new
    /// route; the resultant route keeps its measures monotonic.
    /// </summary>
    private async Task<string> ValidateReassignRules()
    {
      if (!await ValidateInputsBasic())
        return ReassignRouteViewRes.UnableToReassign;

      var target = await QueryNetworkForRoute(RouteIdViewModel.RouteName, RouteIdViewModel.IsAutoGenerateRouteId ? null : RouteIdViewModel.RouteId);
      bool targetIsNew = target.Item1;
      string targetRouteId = target.Item3;
      bool targetRetired = target.Item5;
      if (SelectedMethod == ReassignRouteViewRes.Method_MergeToAdjacentRoute && targetIsNew)
        return ReassignRouteViewRes.TargetRouteDoesNotExistForTvd;
      if (SelectedMethod == ReassignRouteViewRes.Method_FormNewRoute && !targetIsNew && !targetRetired && targetRouteId != RouteId)
        return ReassignRouteViewRes.TargetRouteMustBeNewOrRetiredOrSameAsSource;

      var geometry = await ValidateResultantRouteGeometry();
      return geometry.Item1 ? string.Empty : geometry.Item2;
    }

    /// <summary>The measures can be suggested once the source route, its section and the target route are known.</summary>
    private bool ValidateMeasureCalculationTool()
    {
      return _networkFeatureClass != null && !string.IsNullOrWhiteSpace(RouteId) && RouteIdViewModel != null && !string.IsNullOrWhiteSpace(RouteIdViewModel.RouteId)
        && !double.IsNaN(FromMeasureFullPrecision) && !double.IsNaN(ToMeasureFullPrecision);
    }

    /// <summary>
    /// The section of the source route(s) between the from and the to measure, with its length:
    /// on one route the part between the measures; across two routes of a line the from route's
    /// part from the from measure on joined to the to route's part up to the to measure.
    /// </summary>
    private async Task<Tuple<Polyline, double>> GetReassignSegment()
    {
      Polyline fromRouteShape = await GetRouteShape(await GetRouteFeature(RouteName, RouteId));
      if (fromRouteShape == null)
        return Tuple.Create<Polyline, double>(null, 0d);

      Polyline segment;
      if (string.IsNullOrEmpty(ToRouteId) || ToRouteId == RouteId)
      {
        segment = GeometryEngine.Instance.GetSubCurveBetweenMs(fromRouteShape, FromMeasureFullPrecision, ToMeasureFullPrecision);
      }
      else
      {
        Polyline toRouteShape = await GetRouteShape(await GetRouteFeature(ToRouteName, ToRouteId));
        segment = GeometryEngine.Instance.GetSubCurveBetweenMs(fromRouteShape, FromMeasureFullPrecision, fromRouteShape.ToPoint().M);
        if (toRouteShape != null)
          segment = (Polyline)await GeometryUtils.Union(segment, GeometryEngine.Instance.GetSubCurveBetweenMs(toRouteShape, toRouteShape.FromPoint().M, ToMeasureFullPrecision), segment.HasZ && toRouteShape.HasZ);
      }

      return Tuple.Create(segment, segment.IsNullOrEmpty() ? 0d : segment.Length);
    }

    /// <summary>The route's measure where the point lies on it; NaN when it lies off the route (beyond the XY tolerance).</summary>
    private Task<double> GetMeasureAtIntersection(Polyline routeShape, MapPoint point)
    {
      return QueuedTask.Run(() =>
      {
        if (routeShape.IsNullOrEmpty() || point.IsNullOrEmpty())
          return double.NaN;
        var onRoute = GeometryEngine.Instance.QueryPointAndDistance(routeShape, SegmentExtensionType.NoExtension, point, AsRatioOrLength.AsLength,
          out _, out double distanceFromRoute, out _);
        double tolerance = routeShape.SpatialReference?.XYTolerance ?? 0d;
        return onRoute != null && distanceFromRoute <= tolerance ? onRoute.M : double.NaN;
      });
    }

    /// <summary>
    /// The point of the target route nearest to where the section starts, and the gap between them
    /// (the upstream gap the section's measures continue across).
    /// </summary>
    private Tuple<MapPoint, double> GetClosestPoint(Network network, Polyline segment, Polyline targetRouteShape)
    {
      if (segment.IsNullOrEmpty() || targetRouteShape.IsNullOrEmpty())
        return Tuple.Create<MapPoint, double>(null, double.NaN);
      var closest = GeometryEngine.Instance.QueryPointAndDistance(targetRouteShape, SegmentExtensionType.NoExtension, segment.FromPoint(), AsRatioOrLength.AsLength,
        out _, out double gapLength, out _);
      return Tuple.Create(closest, gapLength);
    }

    /// <summary>Suggests the reassign to measure: the from measure on the target route plus the section's length.</summary>
    private async Task CalculateReassignToMeasure()
    {
      if (!ValidateMeasureCalculationTool() || SelectedNetworkLayer == null || SelectedNetworkLayer.Lrs == null)
        return;

      if (!ReassignFromMeasure.HasValue || double.IsNaN(ReassignFromMeasureFullPrecision))
      {
        await CalculateReassignFromMeasure(true);
        return;
      }

      double length = (await GetReassignSegment()).Item2;
      ReassignToMeasure = GenericExtensionMethods.Round(ReassignFromMeasureFullPrecision + length, SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven);
      ReassignToMeasureFullPrecision = ReassignFromMeasureFullPrecision + length;
      ReassignToMeasureStr = ReassignToMeasure.Value.ToString(MeasureFormat);
    }

    /// <summary>Shows the help of the dock pane's tool (the reassign methods are described there).</summary>
    internal void ShowMethodHelp(string method)
    {
      if (!string.IsNullOrEmpty(Parent?.HelpContextId))
        FrameworkApplication.ShowHelpTopic(Parent.HelpContextId);
    }

    public void Dispose()
    {
      PropertyChanged -= OnPropertyChanged;
      _ = ClearAllMeasureGraphics();
      _networkFeatureClass?.Dispose();
      _networkFeatureClass = null;
      _networkLayer = null;
    }
  }
}
