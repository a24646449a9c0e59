using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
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
      var view2 = new ReassignRouteView2();
      await view2.InitializeParameters(new List<RetireRouteInfo>(), _networkFeatureClass, ReassignRouteView, Parent, SelectedNetworkLayer,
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
