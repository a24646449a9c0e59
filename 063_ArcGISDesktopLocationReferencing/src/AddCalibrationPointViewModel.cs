/*
 * Takes the route, measure and dates for a new calibration point from the model of a clicked
 * point, lets the view edit them, and adds the point through the location referencing service.
 * SetModelAsync must run before ExecuteAsync, because the route properties and ExecuteAsync both
 * read the stored model. ValidateRunnable gates the run. Execution first asks the service whether
 * the new measure keeps the route monotonic, and adds the point only if it does, passing the same
 * arguments to both calls.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Adds a calibration point where the add tool clicked on a route: its measure and dates; the
  /// view shows the route by id or, on a network whose routes go by name, by name.
  /// </summary>
  internal class AddCalibrationPointViewModel : BaseRouteEditViewModel
  {
    private CalibrationPointModel _calibrationPointModel;
    /// <summary>
    /// NaN stands for no measure yet, so ValidateRunnable stays false until a number is set.
    /// </summary>
    private double _measure = double.NaN;
    private string _measureStr;
    private DateTime? _fromDate;
    private DateTime? _toDate;
    private bool _recalibrateDownstream;
    private bool _routeIdVisibility = true;
    private bool _routeNameVisibility;

    /// <summary>
    /// These read through the stored model, so they are null until SetModelAsync runs and change
    /// only through the notifications it raises.
    /// </summary>
    public Network Network => _calibrationPointModel?.Network;
    public string RouteId => _calibrationPointModel?.RouteId;
    public string RouteName => _calibrationPointModel?.RouteName;
    public double Measure { get => _measure; set => SetProperty(ref _measure, value, () => Measure); }
    public string MeasureStr { get => _measureStr; set => SetProperty(ref _measureStr, value, () => MeasureStr); }
    public DateTime? FromDate { get => _fromDate; set => SetProperty(ref _fromDate, value, () => FromDate); }
    public DateTime? ToDate { get => _toDate; set => SetProperty(ref _toDate, value, () => ToDate); }
    public bool RecalibrateDownstream { get => _recalibrateDownstream; set => SetProperty(ref _recalibrateDownstream, value, () => RecalibrateDownstream); }
    public bool RouteIdVisibility { get => _routeIdVisibility; set => SetProperty(ref _routeIdVisibility, value, () => RouteIdVisibility); }
    public bool RouteNameVisibility { get => _routeNameVisibility; set => SetProperty(ref _routeNameVisibility, value, () => RouteNameVisibility); }

    /// <summary>Takes the clicked point's route, measure and dates as the ones to add.</summary>
    public Task SetModelAsync(CalibrationPointModel calibrationPointModel)
    {
      _calibrationPointModel = calibrationPointModel;
      Measure = calibrationPointModel.Measure;
      MeasureStr = calibrationPointModel.MeasureStr;
      FromDate = calibrationPointModel.FromDate;
      ToDate = calibrationPointModel.ToDate;
      // Network, RouteId and RouteName have no setters of their own, so their change must be
      // announced by hand once the model is replaced.
      NotifyPropertyChanged(() => Network);
      NotifyPropertyChanged(() => RouteId);
      NotifyPropertyChanged(() => RouteName);
      return Task.CompletedTask;
    }

    public override bool ValidateRunnable()
    {
      // The point must be projected, the measure set and the from date given. An open to date
      // passes; otherwise it must be strictly later, so equal from and to dates fail.
      return _calibrationPointModel?.PointProjectedInMapSR != null && !double.IsNaN(Measure) && FromDate.HasValue
        && (!ToDate.HasValue || FromDate.Value < ToDate.Value);
    }

    public override async Task<bool> ExecuteAsync()
    {
      var model = _calibrationPointModel;
      // An open-ended to date is sent as DateTime.MaxValue, and with no network the id sent is 0.
      DateTime toDate = ToDate ?? DateTime.MaxValue;
      int networkId = Network?.NetworkId ?? 0;
      // No calibration point is replaced at a junction: the existing measure there is none.
      if (!await ServiceMethods.IsNewCalibrationPointMonotonicAsync(model.NetworkLayerId, model.RouteId, networkId, model.PointProjectedInMapSR, Measure, FromDate.Value, toDate, RecalibrateDownstream, double.NaN, false))
      {
        Parent?.ShowValidationMessage(ValidationMessageType.Error, AddCalibrationPointViewRes.NonMonotonicError);
        return false;
      }
      // Reached only after the monotonic check passed, and its result goes through
      // RouteEditNetworks.Report.
      bool done = await ServiceMethods.AddCalibrationPointAsync(model.NetworkLayerId, model.RouteId, networkId, model.PointProjectedInMapSR, Measure, FromDate.Value, toDate, RecalibrateDownstream, double.NaN, false);
      return RouteEditNetworks.Report(this, done);
    }
  }
}
