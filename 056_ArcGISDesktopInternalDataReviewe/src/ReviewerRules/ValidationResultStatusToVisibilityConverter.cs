/*
 * Shows an element while a validation result is still waiting, running or being cancelled, and
 * collapses it once the result is cancelled, finished or failed. Convert returns null for null and
 * treats an undefined value as Queued, which makes it Visible. ConvertBack maps Visible back to
 * Queued and anything else to Completed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ServiceContracts;


namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    public class ValidationResultStatusToVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value==null)
                return null;

            // Convert the internal value to the representation in the middle tier
            // Must handle both cases in case we're dealing with old results. 
            var currentStatus = validationResultItemStatus.Queued;
            if (Enum.IsDefined(typeof(validationResultItemStatus), value))
            {
                currentStatus = (validationResultItemStatus)value;
            }

            switch (currentStatus)
            {
                case validationResultItemStatus.NotStarted:
                case validationResultItemStatus.Queued:
                case validationResultItemStatus.InProgress:
                case validationResultItemStatus.Cancelling:
                    return  Visibility.Visible;
                case validationResultItemStatus.Cancelled:
                case validationResultItemStatus.Completed:
                case validationResultItemStatus.CompletedWithResults:
                case validationResultItemStatus.CompletedWithWarnings:
                case validationResultItemStatus.Error:
                default:
                    return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding target must be the status enum itself; any other target type throws.
            if (targetType != typeof(validationResultItemStatus))
                throw new InvalidOperationException("The target must be of type ResultHistoryItemStatus");

            if (value == null)
            {
                return validationResultItemStatus.Queued;
            }
            // The value goes through Int32 and byte to a Visibility, where Visible is 0, Hidden 1
            // and Collapsed 2. Collapsed gives 2 and so Completed, and Hidden also yields
            // Completed.
            var val = System.Convert.ToInt32(value);
            Visibility vis = (Visibility)(byte)val;
            return (vis == Visibility.Visible) ? validationResultItemStatus.Queued : validationResultItemStatus.Completed;
        }
    }
}
