/*
 * Splits one centerline at the point where its route's shape reaches a measure. SetModel takes the
 * centerline and the starting measure from a split model. ValidateRunnable requires a route shape
 * and a measure, and ExecuteAsync reads both unchecked, finds the point and splits the centerline
 * there.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>Splits the chosen centerline where the route reaches the measure.</summary>
  internal class SplitCenterlineByMeasureViewModel : BaseRouteEditViewModel
  {
    private CenterlineSplitModel _centerlineSplitModel;
    private double? _measure;

    public long CenterlineOid => _centerlineSplitModel?.CenterlineOid ?? 0;
    public string RouteId => _centerlineSplitModel?.Route?.RouteId;
    public double? Measure { get => _measure; set => SetProperty(ref _measure, value, () => Measure); }

    public void SetModel(CenterlineSplitModel centerlineSplitModel)
    {
      _centerlineSplitModel = centerlineSplitModel;
      Measure = centerlineSplitModel.Measure;
      // CenterlineOid and RouteId are read through the model and have no setter of their own, so
      // their change is raised here.
      NotifyPropertyChanged(() => CenterlineOid);
      NotifyPropertyChanged(() => RouteId);
    }

    public override bool ValidateRunnable()
    {
      return _centerlineSplitModel?.RouteShape != null && Measure.HasValue;
    }

    public override async Task<bool> ExecuteAsync()
    {
      var point = await ServiceMethods.GetPointAtMAsync(_centerlineSplitModel.RouteShape, Measure.Value, true);
      // If no point is found at the measure, the edit stops before any split with an invalid
      // measure error.
      if (point == null)
      {
        Parent?.ShowValidationMessage(ValidationMessageType.Error, EditRouteViewRes.InvalidMeasure);
        return false;
      }
      long[] newCenterlines = await ServiceMethods.SplitCenterlineAsync(_centerlineSplitModel.CenterlineLayerId, _centerlineSplitModel.CenterlineOid, point);
      return RouteEditNetworks.Report(this, newCenterlines != null && newCenterlines.Length > 0);
    }
  }
}
