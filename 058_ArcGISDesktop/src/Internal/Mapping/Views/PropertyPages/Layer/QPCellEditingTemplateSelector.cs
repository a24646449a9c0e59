/*
 * Chooses the cell editing template for a query parameter row. Single-value rows get a template by
 * data type, and multi-value rows get the multi-value template.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
#nullable enable

    public class QPCellEditingTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? SingleValueStringEditTemplate { get; set; }
        public DataTemplate? SingleValueIntegerValueEditTemplate { get; set; }
        public DataTemplate? SingleValueDoubleValueEditTemplate { get; set; }
        public DataTemplate? SingleValueDateValueEditTemplate { get; set; }
        public DataTemplate? MultiValueEditTemplate { get; set; }

        public override DataTemplate? SelectTemplate(object item, DependencyObject container)
        {
            if (item is SingleValueQueryParameterViewModel singleValueQuery)
            {
                switch (singleValueQuery.DataType)
                {
                    case BindVariableType.Integer:
                        return SingleValueIntegerValueEditTemplate;
                    case BindVariableType.Double:
                        return SingleValueDoubleValueEditTemplate;
                    case BindVariableType.Date:
                        return SingleValueDateValueEditTemplate;
                    case BindVariableType.Text:
                    // Text and any type not listed above use the string editing template.
                    default:
                        return SingleValueStringEditTemplate;
                }
            }
            if (item is MultiValueQueryParameterViewModel _)
            {
                return MultiValueEditTemplate;
            }
            // Items that are neither view model type are passed to the base DataTemplateSelector.
            return base.SelectTemplate(item, container);
        }
    }
}
