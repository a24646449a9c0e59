using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
  /// <summary>
  /// Names the state a result's lifecycle status code puts it in: an error still to correct
  /// (reviewed, new, failed, or not accepted on verification), corrected and awaiting verification,
  /// an exception, verified (accepted or passed), or unknown.
  /// </summary>
  internal class StatusTooltipConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is not int code)
        return PagedDataGridViewRes.UnknownStatus;
      return (reviewerLifeCycleStatus)code switch
      {
        reviewerLifeCycleStatus.reviewerLCSReviewed or reviewerLifeCycleStatus.reviewerLCSNew or reviewerLifeCycleStatus.reviewerLCSFail
          or reviewerLifeCycleStatus.reviewerLCSResolvedUnacceptable or reviewerLifeCycleStatus.reviewerLCSUnresolvedUnacceptable => PagedDataGridViewRes.ErrorStatus,
        reviewerLifeCycleStatus.reviewerLCSResolved => PagedDataGridViewRes.CorrectedStatus,
        reviewerLifeCycleStatus.reviewerLCSMarkAsException or reviewerLifeCycleStatus.reviewerLCSUnresolvedException
          or reviewerLifeCycleStatus.reviewerLCSResolvedException => PagedDataGridViewRes.ExceptionStatus,
        reviewerLifeCycleStatus.reviewerLCSResolvedAcceptable or reviewerLifeCycleStatus.reviewerLCSUnresolvedAcceptable
          or reviewerLifeCycleStatus.reviewerLCSPass => PagedDataGridViewRes.VerifiedStatus,
        _ => PagedDataGridViewRes.UnknownStatus
      };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
  }
}
