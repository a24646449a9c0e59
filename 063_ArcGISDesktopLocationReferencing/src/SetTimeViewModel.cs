using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The Set Time dialog: the active map view shows the current date, a date range the user gives
  /// (the start not after the end), or no date range at all.
  /// </summary>
  internal class SetTimeViewModel : ViewModelBase
  {
    private bool _isCurrentDate = true;
    private bool _isSpecificDateRange;
    private bool _isClearDateRange;
    private DateTime? _startDate;
    private DateTime? _endDate;

    public string Title => SetTimeRes.SetTimeTitle;

    public bool IsCurrentDate { get => _isCurrentDate; set => SetProperty(ref _isCurrentDate, value, () => IsCurrentDate); }
    public bool IsSpecificDateRange { get => _isSpecificDateRange; set => SetProperty(ref _isSpecificDateRange, value, () => IsSpecificDateRange); }
    public bool IsClearDateRange { get => _isClearDateRange; set => SetProperty(ref _isClearDateRange, value, () => IsClearDateRange); }
    public DateTime? StartDate { get => _startDate; set => SetProperty(ref _startDate, value, () => StartDate); }
    public DateTime? EndDate { get => _endDate; set => SetProperty(ref _endDate, value, () => EndDate); }

    public ICommand ApplyCommand => new RelayCommand(Apply);

    /// <summary>
    /// The time range the choice gives: today from its start to its end, the given dates, or null
    /// (no range). A specific range lacking a date or ending before it starts gives the message to show.
    /// </summary>
    internal TimeRange GetTimeRange(out string error)
    {
      error = null;
      if (IsClearDateRange)
        return null;
      if (IsCurrentDate)
        return new TimeRange(DateTime.Today, DateTime.Today.AddDays(1).AddTicks(-1));
      if (!StartDate.HasValue || !EndDate.HasValue)
      {
        error = SetTimeRes.SetTimeInvalidDate;
        return null;
      }
      if (StartDate.Value > EndDate.Value)
      {
        error = SetTimeRes.SetTimeInvalidDateRange;
        return null;
      }
      return new TimeRange(StartDate.Value, EndDate.Value);
    }

    private void Apply()
    {
      var range = GetTimeRange(out string error);
      if (error != null)
      {
        MessageBox.Show(error, SetTimeRes.SetTimeInvalidDateCaption);
        return;
      }
      if (MapView.Active != null)
        MapView.Active.Time = range;
    }
  }
}
