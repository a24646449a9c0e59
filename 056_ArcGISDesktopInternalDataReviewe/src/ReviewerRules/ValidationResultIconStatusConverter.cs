/*
 * Maps a validation result status to a localized string from ReviewerRulesRes and groups statuses
 * coarsely. Waiting states give the queued text, both completed states give Completed, and
 * warnings and errors both give Failed. Null gives null, a value that is not a defined status is
 * treated as Queued, and ConvertBack is not supported.
 */
using System;
using ServiceContracts;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using arcgisintRes = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes;


namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    public class ValidationResultIconStatusConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Convert the internal value to the representation in the middle tier
            // Must handle both cases in case we're dealing with old results. 
            var currentStatus = validationResultItemStatus.Queued;
            // Only a defined status replaces the Queued default, so a number that matches no
            // member yields the queued text.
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
                    return arcgisintRes.Completed;
                case validationResultItemStatus.CompletedWithResults:
                    return arcgisintRes.Completed;
                case validationResultItemStatus.CompletedWithWarnings:
                    return arcgisintRes.Failed;
                case validationResultItemStatus.Cancelling:
                    return arcgisintRes.CancellingStatus;
                case validationResultItemStatus.Error:
                    return arcgisintRes.Failed;
                // Reached only for a status not listed above, in which case the input is returned
                // as it came in.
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
