/*
 * Shows or collapses UI for queryable items of one data type. It asks the bound script evaluator
 * builder view model whether any items match the QueryableItemDataType passed as the converter
 * parameter.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region Travel Attributes Evaluator Builder Converters

    public sealed class HasAnySubsetQueryableItemsVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // A parameter of any other type, including the type's name as a string, skips to
            // UnsetValue.
            if (parameter is QueryableItemDataType)
            {
                QueryableItemDataType itemType = (QueryableItemDataType)parameter;

                // Only this view model type is handled; other bound values give UnsetValue.
                ScriptEvaluatorBuilderViewModel viewModel = value as ScriptEvaluatorBuilderViewModel;
                if (null != viewModel)
                    return viewModel.HasAnySubsetQueryableItems(itemType) ? Visibility.Visible : Visibility.Collapsed;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    #endregion
}
