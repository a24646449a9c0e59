using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// Shows an input control only for fields of the subclass's type: Visible when the bound field
    /// type is FieldType, otherwise Collapsed.
    /// </summary>
    internal abstract class InspectionFieldIsTypeVisibilityConverter : IValueConverter
    {
        protected abstract InspectionFieldAttributeType FieldType { get; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value == FieldType ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
