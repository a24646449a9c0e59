/*
 * Provides two one-way WPF value converters for a validation results list, and both ConvertBack
 * methods throw. ValidationResultImageConverter loads 16-pixel icons from the application
 * resources once, in its constructor, keyed by status name. It then maps each
 * validationResultItemStatus value to its icon. ValidationResultEmptyTemplateConverter turns a
 * collection of result gallery items into true or false, depending on whether any item belongs to
 * the currently active map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using ServiceContracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    public class ValidationResultImageConverter : IValueConverter
    {
        /// <summary>
        /// Filled only by Initialize. Its keys are the status name constants below, and Convert
        /// looks icons up through them.
        /// </summary>
        private Dictionary<string, ImageSource> _dictImages;
        const string CONST_INPROGRESS = "InProgress";
        const string CONST_QUEUED = "Queued";
        const string CONST_COMPLETED = "Completed";
        const string CONST_COMPLETED_WITHRESULTS = "CompletedWithResults";
        const string CONST_COMPLETED_WITHWARNINGS = "CompletedWithWarnings";
        const string CONST_NOTSTARTED = "NotStarted";
        const string CONST_CANCELLED = "Cancelled";
        const string CONST_CANCELLING = "Cancelling";
        const string CONST_ERROR = "Error";

        public ValidationResultImageConverter()
        {
            _dictImages = new Dictionary<string, ImageSource>();
            Initialize();
        }

        /// <summary>
        /// Several statuses share an icon: Cancelled and Cancelling use one image, NotStarted and
        /// Queued another, and Error reuses the warning icon of CompletedWithWarnings. A missing
        /// resource key gives a null image instead of an exception. Any exception that is thrown is
        /// swallowed, which leaves only the entries added before it.
        /// </summary>
        private void Initialize()
        {
            try
            {
                ImageSource cancelled = System.Windows.Application.Current.Resources["GenericStop16"] as ImageSource;
                _dictImages.Add(CONST_CANCELLED, cancelled);
                _dictImages.Add(CONST_CANCELLING, cancelled);

                ImageSource notStarted = System.Windows.Application.Current.Resources["GenericHourGlass16"] as ImageSource;
                _dictImages.Add(CONST_NOTSTARTED, notStarted);
                _dictImages.Add(CONST_QUEUED, notStarted);

                ImageSource completed = System.Windows.Application.Current.Resources["GenericCheckMark16"] as ImageSource;
                _dictImages.Add(CONST_COMPLETED, completed);

                ImageSource withResults = System.Windows.Application.Current.Resources["GenericError16"] as ImageSource;
                _dictImages.Add(CONST_COMPLETED_WITHRESULTS, withResults);

                ImageSource withWarnings = System.Windows.Application.Current.Resources["GenericWarning16"] as ImageSource;
                _dictImages.Add(CONST_COMPLETED_WITHWARNINGS, withWarnings);

                ImageSource inProcess = System.Windows.Application.Current.Resources["GenericRun16"] as ImageSource;
                _dictImages.Add(CONST_INPROGRESS, inProcess);

                ImageSource error = System.Windows.Application.Current.Resources["GenericWarning16"] as ImageSource;
                _dictImages.Add(CONST_ERROR, error);
            }
            catch (Exception)
            {
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // A value that is not a defined status leaves status at InProgress, so the in-progress
            // icon is returned. For example, an integer outside the enum's defined values shows
            // the run icon.
            validationResultItemStatus status = validationResultItemStatus.InProgress;
            if (Enum.IsDefined(typeof(validationResultItemStatus), value))
                status = (validationResultItemStatus)value;
            switch (status)
            {
                case validationResultItemStatus.InProgress:
                    return _dictImages[CONST_INPROGRESS];
                case validationResultItemStatus.Queued:
                    return _dictImages[CONST_QUEUED];
                case validationResultItemStatus.Completed:
                    return _dictImages[CONST_COMPLETED];
                case validationResultItemStatus.CompletedWithResults:
                    return _dictImages[CONST_COMPLETED_WITHRESULTS];
                case validationResultItemStatus.CompletedWithWarnings:
                    return _dictImages[CONST_COMPLETED_WITHWARNINGS];
                case validationResultItemStatus.NotStarted:
                    return _dictImages[CONST_NOTSTARTED];
                case validationResultItemStatus.Cancelled:
                    return _dictImages[CONST_CANCELLED];
                case validationResultItemStatus.Cancelling:
                    return _dictImages[CONST_CANCELLING];
                case validationResultItemStatus.Error:
                    return _dictImages[CONST_ERROR];
                // Reached only for defined status values that have no case above, and then the
                // input value is passed through unchanged.
                default:
                    return value;
            }
        }

        /// <summary>
        /// Throws NotSupportedException because an icon cannot be turned back into a status.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    public class ValidationResultEmptyTemplateConverter : IValueConverter
    {

        /// <summary>
        /// Returns null for null input. Otherwise the value must be an ObservableCollection of
        /// ValidationResultGalleryItem, or the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            ObservableCollection<ValidationResultGalleryItem> resultItems = (ObservableCollection<ValidationResultGalleryItem>)value;
            Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();
            if (currentMap != null)
            {
                // Matches items by comparing each item's source map URI with the active map's URI.
                // For example, with three items of which one came from the active map, the count
                // is 1 and the result is true; with no matching item the result is false.
                List<ValidationResultGalleryItem> _mapResultItems = resultItems.Where(item => item.SourceMap.URI == (currentMap.URI)).ToList();
                if (_mapResultItems == null)
                    return false;
                else
                    if (_mapResultItems.Count > 0)
                        return true;
                    else
                        return false;
            }
            // With no active map, the collection itself is returned instead of a boolean.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
