/*
 * Turns a validation result status into a localized description from ReviewerRulesRes. Unlike the
 * coarser icon converter, it gives a separate string for each completed variant, and it gives the
 * failed tooltip text for Error. Null stays null and an undefined value is treated as Queued. Only
 * NotStarted shares the text of another status.
 */
using System;
using ServiceContracts;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using arcgisintRes = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes;


namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    public class ValidationResultStatusStringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Convert the internal value to the representation in the middle tier
            // Must handle both cases in case we're dealing with old results. 
            var currentStatus = validationResultItemStatus.Queued;
            // The status stays Queued unless the value is a defined member, so a number that
            // matches no member shows the queued text.
            if (Enum.IsDefined(typeof(validationResultItemStatus), value))
            {
                currentStatus = (validationResultItemStatus)value;
            }

            switch (currentStatus)
            {
                case validationResultItemStatus.Queued:
                    return arcgisintRes.QueuedStatus;
                case validationResultItemStatus.NotStarted:
                    return arcgisintRes.QueuedStatus;
                case validationResultItemStatus.InProgress:
                    return arcgisintRes.InProgressStatus;
                case validationResultItemStatus.Cancelled:
                    return arcgisintRes.CancelledStatus;
                case validationResultItemStatus.Completed:
                    return arcgisintRes.CompletedStatus;
                case validationResultItemStatus.CompletedWithResults:
                    return arcgisintRes.CompletedWithResultsStatus;
                case validationResultItemStatus.CompletedWithWarnings:
                    return arcgisintRes.CompletedWithWarningsStatus;
                case validationResultItemStatus.Cancelling:
                    return arcgisintRes.CancellingStatus;
                case validationResultItemStatus.Error:
                    return arcgisintRes.FailedTooltip;
                // Any status not listed above is passed through unchanged.
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
