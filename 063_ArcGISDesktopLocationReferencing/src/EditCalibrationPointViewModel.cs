/*
 * Edits a chosen calibration point. SetModel copies the point's measure text and dates into
 * editable properties, and it must come before the other calls, which rely on the stored model.
 * ValidateRunnable needs a readable measure, a from date, and a to date after it if one is given.
 * ExecuteAsync first asks the service whether the new values keep the route's measures monotonic.
 * If they do not, it shows an error and stops; otherwise it applies the edit.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>Gives a calibration point that the edit tool chose a new measure and new dates.</summary>
  internal class EditCalibrationPointViewModel : BaseRouteEditViewModel
  {
    private CalibrationPointModel _calibrationPointModel;
    private string _measureStr;
    private DateTime? _fromDate;
    private DateTime? _toDate;
    private bool _recalibrateDownstream;

    public string RouteId => _calibrationPointModel?.RouteId;
    public string RouteName => _calibrationPointModel?.RouteName;
    public string MeasureStr { get => _measureStr; set => SetProperty(ref _measureStr, value, () => MeasureStr); }
    public DateTime? FromDate { get => _fromDate; set => SetProperty(ref _fromDate, value, () => FromDate); }
    public DateTime? ToDate { get => _toDate; set => SetProperty(ref _toDate, value, () => ToDate); }
    public bool RecalibrateDownstream { get => _recalibrateDownstream; set => SetProperty(ref _recalibrateDownstream, value, () => RecalibrateDownstream); }

    /// <summary>Takes the chosen point's values as the ones to edit.</summary>
    public void SetModel(CalibrationPointModel calibrationPointModel)
    {
      _calibrationPointModel = calibrationPointModel;
      MeasureStr = calibrationPointModel.MeasureStr;
      FromDate = calibrationPointModel.FromDate;
      ToDate = calibrationPointModel.ToDate;
      // RouteId and RouteName are computed from the stored model, so their change is raised here
      // by hand.
      NotifyPropertyChanged(() => RouteId);
      NotifyPropertyChanged(() => RouteName);
    }

    /// <summary>
    /// Read with the current culture's defaults; text that does not parse gives null, which keeps
    /// ValidateRunnable false.
    /// </summary>
    private double? Measure => double.TryParse(MeasureStr, out double measure) ? measure : null;

    public override bool ValidateRunnable()
    {
      // Equal dates are refused: a from date and a to date on the same day is not runnable.
      return _calibrationPointModel != null && Measure.HasValue && FromDate.HasValue && (!ToDate.HasValue || FromDate.Value < ToDate.Value);
    }

    public override async Task<bool> ExecuteAsync()
    {
      var model = _calibrationPointModel;
      // No to date means the point stays in force with no end, so DateTime.MaxValue is sent.
      DateTime toDate = ToDate ?? DateTime.MaxValue;
      // The check takes the same measure, dates and recalibration choice as the edit below, so the
      // edit applied is the one that was checked.
      if (!await ServiceMethods.IsEditedCalibrationPointMonotonicAsync(model.LayerId, model.NetworkLayerId, model.ObjectId, Measure.Value, FromDate.Value, toDate, RecalibrateDownstream))
      {
        Parent?.ShowValidationMessage(ValidationMessageType.Error, EditCalibrationPointViewRes.NonMonotonicError);
        return false;
      }
      await ServiceMethods.EditCalibrationPointAsync(model.LayerId, model.ObjectId, Measure.Value, FromDate.Value, toDate, RecalibrateDownstream);
      return RouteEditNetworks.Report(this, true);
    }
  }
}
