/*
 * Decides whether a group of code inserters of one category should be shown. It asks either a
 * Python evaluator parser or a script evaluator builder view model whether it has any inserters
 * for the category given as the converter parameter. It yields Visible or Collapsed, and
 * DependencyProperty.UnsetValue when the parameter or the value is of another type.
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

    public sealed class HasAnySubsetCodeInsertersVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // The parameter must be an actual CodeInserterCategory value; a plain string from XAML
            // fails this test.
            if (parameter is CodeInserterCategory)
            {
                CodeInserterCategory inserterCategory = (CodeInserterCategory)parameter;

                // The parser is tried first, then the view model; a value that is neither falls
                // through to UnsetValue.
                PythonEvaluatorParser parser = value as PythonEvaluatorParser;
                if (null != parser)
                    return parser.HasAnySubsetCodeInserters(inserterCategory) ? Visibility.Visible : Visibility.Collapsed;

                ScriptEvaluatorBuilderViewModel viewModel = value as ScriptEvaluatorBuilderViewModel;
                if (null != viewModel)
                    return viewModel.HasAnySubsetCodeInserters(inserterCategory) ? Visibility.Visible : Visibility.Collapsed;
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
