using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
  /// <summary>
  /// The tree group of a result's lifecycle status code, as the tree groups results when it loads (through the
  /// status converter): verified and exception statuses to verified, corrected to corrected, error and unknown to review.
  /// </summary>
  internal class LifecycleStatusConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var status = new StatusTooltipConverter().Convert(value, typeof(string), null, culture) as string;
      if (status == PagedDataGridViewRes.VerifiedStatus || status == PagedDataGridViewRes.ExceptionStatus)
        return UpdateResultsRes.TreeGroupVerfied;
      if (status == PagedDataGridViewRes.CorrectedStatus)
        return UpdateResultsRes.TreeGroupCorrected;
      return UpdateResultsRes.TreeGroupReview;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
  }
}
