/*
 * Rebuilds a data grid's columns from a list of ProvenancePropertyConfiguration entries set
 * through an attached property. Each change to a non-null list clears every existing column and
 * adds one template column per entry, in list order. Cell and editing templates and the base cell
 * style are resolved by resource key from the grid. Each column gets a cell style derived from
 * NoSel_CellStyle, with Tag set to Editable and, when editing is enabled, IsEditing bound to a
 * named property of the row item.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class DataGridProvenanceColumnsBehavior
    {
        private static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.RegisterAttached("Columns",
                typeof(List<ProvenancePropertyConfiguration>),
                typeof(DataGridProvenanceColumnsBehavior),
                new PropertyMetadata(null,
                    new PropertyChangedCallback(OnColumnsPropertyChanged)));

        internal static void SetColumns(DependencyObject dp, List<ProvenancePropertyConfiguration> value)
        {
            dp.SetValue(ColumnsProperty, value);
        }

        internal static List<ProvenancePropertyConfiguration> GetColumns(DependencyObject dp)
        {
            return (List<ProvenancePropertyConfiguration>)dp.GetValue(ColumnsProperty);
        }

        /// <summary>
        /// Setting the list to null leaves the current columns in place. Only a new non-null list
        /// triggers the rebuild.
        /// </summary>
        private static void OnColumnsPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = dp as DataGrid;
            if (dataGrid != null)
            {
                List<ProvenancePropertyConfiguration> provenanceProperties = e.NewValue as List<ProvenancePropertyConfiguration>;
                if (provenanceProperties != null)
                {
                    dataGrid.Columns.Clear();

                    foreach (ProvenancePropertyConfiguration provenanceProperty in provenanceProperties)
                    {
                        DataGridTemplateColumn dataColumn = new DataGridTemplateColumn();
                        dataColumn.Header = provenanceProperty.Header;

                        // Empty or missing template names leave the column's default template.
                        // FindResource throws when a named key cannot be found, so every name
                        // given must exist in the grid's resource scope.
                        if (!string.IsNullOrEmpty(provenanceProperty.CellTemplateName))
                        {
                            DataTemplate template = dataGrid.FindResource(provenanceProperty.CellTemplateName) as DataTemplate;
                            dataColumn.CellTemplate = template;
                        }
                        if (!string.IsNullOrEmpty(provenanceProperty.CellEditingTemplateName))
                        {
                            DataTemplate editingTemplate = dataGrid.FindResource(provenanceProperty.CellEditingTemplateName) as DataTemplate;
                            dataColumn.CellEditingTemplate = editingTemplate;
                        }
                        dataColumn.MinWidth = provenanceProperty.MinWidth;
                        dataColumn.Width = provenanceProperty.Width;

                        // The base style is looked up once per column and must exist as a resource
                        // under this key, since FindResource throws otherwise.
                        Style defaultStyle = dataGrid.FindResource("NoSel_CellStyle") as Style;
                        Style customStyle = new Style(typeof(DataGridCell), defaultStyle);
                        // Every generated cell is tagged Editable, whether or not editing is bound
                        // below.
                        Setter tagSetter = new Setter(FrameworkElement.TagProperty,"Editable");
                        customStyle.Setters.Add(tagSetter);
                        
                        // The binding path resolves against the row item, the cell's inherited
                        // DataContext. With two-way binding and the PropertyChanged trigger,
                        // entering or leaving edit mode updates that property immediately, and
                        // changing the property opens or closes editing.
                        if (provenanceProperty.UseEditing && !string.IsNullOrEmpty(provenanceProperty.EditingPropertyName))
                        {
                            Binding cellIsEdit = new Binding(provenanceProperty.EditingPropertyName);
                            cellIsEdit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                            cellIsEdit.Mode = BindingMode.TwoWay;
                            
                            Setter cellIsEditSetter = new Setter(DataGridCell.IsEditingProperty, cellIsEdit);
                            customStyle.Setters.Add(cellIsEditSetter);
                        }
                        dataColumn.CellStyle = customStyle;

                        dataGrid.Columns.Add(dataColumn);
                    }
                }
            }
        }
    }
}
