using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Makes a route over the centerlines chosen on the map: its id (or name, where the network makes
  /// the ids) from the route id control, its start date, and its measures (NaN: taken from the
  /// centerlines).
  /// </summary>
  internal class CreateRouteViewModel : BaseRouteEditViewModel
  {
    private DateTime? _startDate = DateTime.Today;
    private double _fromMeasure = double.NaN;
    private double _toMeasure = double.NaN;
    private string _fromMeasureStr;
    private string _toMeasureStr;

    /// <summary>The route id control's view model, which the view hands over.</summary>
    public RouteIdControlViewModel RouteIdViewModel { get; set; }

    /// <summary>The chosen centerlines, in route order.</summary>
    public ObservableCollection<long> CenterlineIds { get; } = new ObservableCollection<long>();
    /// <summary>Those of the chosen centerlines whose direction is flipped for the route.</summary>
    public ObservableCollection<long> FlippedCenterlineIds { get; } = new ObservableCollection<long>();

    public DateTime? StartDate { get => _startDate; set => SetProperty(ref _startDate, value, () => StartDate); }
    public double FromMeasure { get => _fromMeasure; set => SetProperty(ref _fromMeasure, value, () => FromMeasure); }
    public double ToMeasure { get => _toMeasure; set => SetProperty(ref _toMeasure, value, () => ToMeasure); }
    public string FromMeasureStr { get => _fromMeasureStr; set => SetProperty(ref _fromMeasureStr, value, () => FromMeasureStr); }
    public string ToMeasureStr { get => _toMeasureStr; set => SetProperty(ref _toMeasureStr, value, () => ToMeasureStr); }

    public override void Init()
    {
      var extension = LocationReferencingModule.LocationReferencing.LRExtension;
      RouteEditNetworks.Fill(this, extension);
      RouteIdViewModel?.Init(SelectedNetworkLayer, false);
      CenterlineIds.Clear();
      foreach (long centerlineId in extension.ActiveMapChosenCenterlines)
        CenterlineIds.Add(centerlineId);
    }

    public override bool ValidateRunnable()
    {
      if (SelectedNetworkLayer == null || CenterlineIds.Count == 0 || RouteIdViewModel == null)
        return false;

      if (!StartDate.HasValue)
      {
        RaiseError(() => StartDate, CreateRouteViewRes.EnterStartDate);
        return false;
      }
      ClearError(() => StartDate);

      if (RouteIdViewModel.IsAutoGenerateRouteId ? string.IsNullOrWhiteSpace(RouteIdViewModel.RouteName)
        : RouteIdViewModel.IsMultiFieldRouteId ? RouteIdViewModel.MissingRequiredValues().Count > 0 : string.IsNullOrWhiteSpace(RouteIdViewModel.RouteId))
        return false;

      // Measures left empty come from the centerlines; given ones must rise along the route.
      if (!double.IsNaN(FromMeasure) && !double.IsNaN(ToMeasure) && FromMeasure >= ToMeasure)
      {
        RaiseError(() => ToMeasureStr, ErrorMessageRes.InvalidToMeasure);
        return false;
      }
      ClearError(() => ToMeasureStr);

      return true;
    }

    public override async Task<bool> ExecuteAsync()
    {
      var network = SelectedNetworkLayer.Network;
      var attributes = new FieldValues();
      if (!RouteIdViewModel.IsAutoGenerateRouteId)
        attributes.Set(network.PersistedFeatureClassRouteIdFieldName, RouteIdViewModel.RouteId);
      if (!string.IsNullOrEmpty(network.RouteNameFieldName) && !string.IsNullOrWhiteSpace(RouteIdViewModel.RouteName))
        attributes.Set(network.RouteNameFieldName, RouteIdViewModel.RouteName);
      attributes.Set(network.FromDateFieldName, StartDate.Value);

      bool done = await ServiceMethods.CreateRouteAsync(SelectedNetworkLayer.LayerId, CenterlineIds.ToArray(), FlippedCenterlineIds.ToArray(), attributes, FromMeasure, ToMeasure);
      return RouteEditNetworks.Report(this, done);
    }
  }
}
