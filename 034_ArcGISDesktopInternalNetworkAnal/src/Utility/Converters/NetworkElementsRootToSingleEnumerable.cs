using System;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{

    /// <summary>
    /// Wraps the root in a one-item array so a TreeView's ItemsSource can show the root as a
    /// top-level node.
    /// </summary>
    [ValueConversion(typeof(RootNetworkQueryViewModel), typeof(RootNetworkQueryViewModel[]))]
    public sealed class NetworkElementsRootToSingleEnumerable : IValueConverter
    {
        /// <summary>
        /// Converts RootNetworkQueryViewModel object into an array containing only that item (for TreeView item source)
        /// </summary>
        /// <param name="value">The root view model to wrap.</param>
        /// <param name="targetType">Ignored by this conversion routine</param>
        /// <param name="parameter">Ignored by this conversion routine</param>
        /// <param name="cultureInfo">Ignored by this conversion routine</param>
        /// <returns>
        /// A single-item array holding the root, or UnsetValue when the value is not a root view model.
        /// </returns>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            // Anything other than a root view model, null included, gives UnsetValue.
            var root = value as RootNetworkQueryViewModel;
            if (root is null)
            {
                return DependencyProperty.UnsetValue;
            }
            return new RootNetworkQueryViewModel[] { root };
        }

        /// <summary>
        /// The ConvertBack method is not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}
