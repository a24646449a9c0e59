/*
 * A WPF value converter that turns any bound value into true when it is null and false otherwise.
 * It is also a markup extension, so XAML can use it directly, and every use gets one shared
 * instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Dialogs
{
    class IsNullConverter : MarkupExtension, IValueConverter
    {
        private static IsNullConverter _instance;

        public IsNullConverter() {

        }

        /// <summary>
        /// Creates the instance lazily on first use and returns that same instance for each later
        /// XAML reference.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => _instance ?? (_instance = new IsNullConverter());

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is unsupported, so bindings that push values to their source cannot
            // use this converter.
            throw new NotSupportedException();
        }
    }
}
