/*
 * Init copies the network, the route, the to-route and the chosen centerlines from the location
 * referencing extension into bindable properties, then names the route in the dock pane's title.
 * The view binds each measure both as a number and as text; ValidateRunnable checks only the
 * numbers and puts its error on the to-measure text. ExecuteAsync hands the network layer, the
 * centerline ids, the flipped centerline ids, the route, the date, both measure pairs and the
 * downstream switch to ServiceMethods.RealignRouteAsync. RouteEditNetworks.Report then turns the
 * outcome into the tool's result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Moves the part of a route between two measures (on a line network, from a route to a to-route of
  /// its line) onto the centerlines chosen on the map, measured anew from the realign measures, as of
  /// a date.
  /// </summary>
  internal class RealignRouteViewModel : BaseRouteEditViewModel
  {
    private string _routeId;
    private string _routeName;
    private string _toRouteId;
    private string _toRouteName;
    /// <summary>
    /// The date starts at today, so a fresh screen already passes the date check in
    /// ValidateRunnable.
    /// </summary>
    private DateTime? _effectiveDate = DateTime.Today;
    private bool _recalibrateDownstream;
    /// <summary>
    /// NaN means a measure has not been entered yet, so the tool cannot run until all four measures
    /// hold numbers.
    /// </summary>
    private double _sourceFromMeasure = double.NaN;
    private double _sourceToMeasure = double.NaN;
    private double _realignFromMeasure = double.NaN;
    private double _realignToMeasure = double.NaN;
    private string _sourceFromMeasureStr;
    private string _sourceToMeasureStr;
    private string _realignFromMeasureStr;
    private string _realignToMeasureStr;

    /// <summary>The view, which shows or hides its to-route rows by the network.</summary>
    public RealignRouteView RealignRouteView { get; set; }

    /// <summary>The route id control's view model, which the view hands over.</summary>
    public RouteIdControlViewModel RouteIdViewModel { get; set; }

    /// <summary>
    /// Init refills this list from the extension's chosen centerlines, and while it is empty
    /// ValidateRunnable returns false.
    /// </summary>
    public ObservableCollection<long> CenterlineIds { get; } = new ObservableCollection<long>();
    /// <summary>
    /// Init leaves this list alone, and whatever it holds is passed to the realign as the flipped
    /// centerlines.
    /// </summary>
    public ObservableCollection<long> FlippedCenterlineIds { get; } = new ObservableCollection<long>();

    public string RouteId { get => _routeId; set => SetProperty(ref _routeId, value, () => RouteId); }
    public string RouteName { get => _routeName; set => SetProperty(ref _routeName, value, () => RouteName); }
    public string ToRouteId { get => _toRouteId; set => SetProperty(ref _toRouteId, value, () => ToRouteId); }
    public string ToRouteName { get => _toRouteName; set => SetProperty(ref _toRouteName, value, () => ToRouteName); }
    public DateTime? EffectiveDate { get => _effectiveDate; set => SetProperty(ref _effectiveDate, value, () => EffectiveDate); }
    public bool RecalibrateDownstream { get => _recalibrateDownstream; set => SetProperty(ref _recalibrateDownstream, value, () => RecalibrateDownstream); }

    public double SourceFromMeasure { get => _sourceFromMeasure; set => SetProperty(ref _sourceFromMeasure, value, () => SourceFromMeasure); }
    public double SourceToMeasure { get => _sourceToMeasure; set => SetProperty(ref _sourceToMeasure, value, () => SourceToMeasure); }
    public double RealignFromMeasure { get => _realignFromMeasure; set => SetProperty(ref _realignFromMeasure, value, () => RealignFromMeasure); }
    public double RealignToMeasure { get => _realignToMeasure; set => SetProperty(ref _realignToMeasure, value, () => RealignToMeasure); }
    public string SourceFromMeasureStr { get => _sourceFromMeasureStr; set => SetProperty(ref _sourceFromMeasureStr, value, () => SourceFromMeasureStr); }
    public string SourceToMeasureStr { get => _sourceToMeasureStr; set => SetProperty(ref _sourceToMeasureStr, value, () => SourceToMeasureStr); }
    public string RealignFromMeasureStr { get => _realignFromMeasureStr; set => SetProperty(ref _realignFromMeasureStr, value, () => RealignFromMeasureStr); }
    public string RealignToMeasureStr { get => _realignToMeasureStr; set => SetProperty(ref _realignToMeasureStr, value, () => RealignToMeasureStr); }

    public override void Init()
    {
      var extension = LocationReferencingModule.LocationReferencing.LRExtension;
      // RouteId takes the value Fill returns, and it must be set before the title is built at the
      // end of Init.
      RouteId = RouteEditNetworks.Fill(this, extension);
      RouteName = extension.SelectedRouteName;
      ToRouteId = extension.SelectedToRouteId;
      ToRouteName = extension.SelectedToRouteName;
      // The route id control is set up only once the view has handed over its view model.
      RouteIdViewModel?.Init(SelectedNetworkLayer, false);
      // Clearing first keeps a second Init from listing the same centerlines twice.
      CenterlineIds.Clear();
      foreach (long centerlineId in extension.ActiveMapChosenCenterlines)
        CenterlineIds.Add(centerlineId);
      UpdateLineNameOrIdInTitle();
    }

    /// <summary>The dock pane's title names the tool and the route (its name where the network makes the ids).</summary>
    public void UpdateLineNameOrIdInTitle()
    {
      // Without a parent dock pane there is no title to set.
      if (Parent == null)
        return;

      bool showName = SelectedNetworkLayer?.Network != null && SelectedNetworkLayer.Network.AutoGenerateRouteId;
      string route = showName ? RouteName : RouteId;
      Parent.DisplayName = string.IsNullOrEmpty(route) ? ToolNameRes.RealignRoute : ToolNameRes.RealignRoute + " - " + route;
    }

    public override bool ValidateRunnable()
    {
      // Missing basics disable the tool without a message.
      if (SelectedNetworkLayer == null || string.IsNullOrWhiteSpace(RouteId) || CenterlineIds.Count == 0 || !EffectiveDate.HasValue)
        return false;

      // The from measure must be strictly below the to measure; 10 to 10 fails, as does any NaN.
      if (double.IsNaN(SourceFromMeasure) || double.IsNaN(SourceToMeasure) || SourceFromMeasure >= SourceToMeasure)
      {
        RaiseError(() => SourceToMeasureStr, ErrorMessageRes.InvalidToMeasure);
        return false;
      }
      // Clearing the error once the pair passes removes a message left by an earlier check.
      ClearError(() => SourceToMeasureStr);

      // The realign pair follows the same rule, with its error shown on the realign to-measure
      // text.
      if (double.IsNaN(RealignFromMeasure) || double.IsNaN(RealignToMeasure) || RealignFromMeasure >= RealignToMeasure)
      {
        RaiseError(() => RealignToMeasureStr, ErrorMessageRes.InvalidToMeasure);
        return false;
      }
      ClearError(() => RealignToMeasureStr);

      return true;
    }

    public override async Task<bool> ExecuteAsync()
    {
      // The numeric measures checked above are sent, not their text.
      bool done = await ServiceMethods.RealignRouteAsync(SelectedNetworkLayer.LayerId, CenterlineIds.ToArray(), FlippedCenterlineIds.ToArray(), RouteId,
        EffectiveDate.Value, SourceFromMeasure, SourceToMeasure, RealignFromMeasure, RealignToMeasure, RecalibrateDownstream);
      return RouteEditNetworks.Report(this, done);
    }
  }
}
