/*
 * Maps a history item's status, and for icons also its type, to display text or an icon for WPF
 * bindings. Convert accepts either a bare status value or a HistoryItem, and picks a string or an
 * ImageSource according to the binding's target type. The multi-value form converts only the first
 * bound value. Reverse conversion is not supported in either form.
 */
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core.Converters
{
    class HistoryStatusConverter : IMultiValueConverter, IValueConverter
    {
        /// <summary>
        /// Returns the localized label for a status; Succeeded, SucceededWithWarnings and
        /// InvalidJob share the completed label, and any status not named in the switch falls back
        /// to the running label.
        /// </summary>
        static string status2str(esriHistoryItemStatus e)
        {
            switch (e)
            {
                case esriHistoryItemStatus.Pending:
                   return Resources.Pending;
                case esriHistoryItemStatus.Executing:
                  return Resources.ProgressStatusRunning;
                case esriHistoryItemStatus.Succeeded:
                    return Resources.ProgressStatusCompleted;
                case esriHistoryItemStatus.SucceededWithWarnings:
                    return Resources.ProgressStatusCompleted;
                case esriHistoryItemStatus.Failed:
                  return Resources.ProgressStatusFailed;
                case esriHistoryItemStatus.TimedOut:
                    return Resources.TimedOut;
                case esriHistoryItemStatus.Canceled:
                    return Resources.Canceled;
                case esriHistoryItemStatus.InvalidJob:
                    return Resources.ProgressStatusCompleted;
            }

            return Resources.ProgressStatusRunning;
        }

        /// <summary>
        /// Chooses an icon resource key by status, using the Generic keys for Local items and the
        /// RasterFunction portal keys for every other type, then looks the key up through the main
        /// window.
        /// </summary>
        static ImageSource status2icon(esriHistoryItemStatus e, esriHistoryItemType t)
        {
            bool local = t == esriHistoryItemType.Local;
            // Executing, and any status the switch does not name, keeps this running icon; Pending
            // uses the same clock icon for both item types.
            string lookfor = local ? "GenericRun16" : "RasterFunctionRunningPortal16";
            switch (e)
            {
                case esriHistoryItemStatus.Pending:
                    lookfor = "GenericTime16";
                    break;
                case esriHistoryItemStatus.Succeeded:
                    lookfor = local ? "GenericCheckMark16" : "RasterFunctionSuccessPortal16";
                    break;
                case esriHistoryItemStatus.SucceededWithWarnings:
                case esriHistoryItemStatus.InvalidJob:
                    lookfor = local ? "GenericWarning16" : "RasterFunctionWarningPortal16";
                    break;
                case esriHistoryItemStatus.Failed:
                case esriHistoryItemStatus.TimedOut:
                case esriHistoryItemStatus.Canceled:
                    lookfor = local ? "GenericErrorStop16" : "RasterFunctionFailedPortal16";
                    break;
            }

            // A key that is not found, or a resource that is not an ImageSource, gives null.
            return (Application.Current.MainWindow.TryFindResource(lookfor) as ImageSource);
        }

        /// <summary>
        /// Values after value[0] are ignored.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(value[0], targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // These defaults hold when value is neither a status nor a HistoryItem, e.g. a null
            // value gives the Pending label or the clock icon.
            esriHistoryItemStatus e = esriHistoryItemStatus.Pending;
            esriHistoryItemType t = esriHistoryItemType.Local;
            // A bare status carries no item type, so its icon always comes from the Local set.
            if (value is esriHistoryItemStatus)
                e = (esriHistoryItemStatus)value;
            else if (value is HistoryItem)
            {
                HistoryItem item = value as HistoryItem;
                e = item.Status;
                t = item.Type;
            }

            if (targetType == typeof(string))
            {
                return status2str(e);
            }
            else if (targetType == typeof(System.Windows.Media.ImageSource))
            {
                return status2icon(e, t);
            }
            // Any other target type leaves the bound property unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
