/*
 * Gives cells of custom provenance columns their own DataContext. When a row for a
 * ProvenanceInfoModel loads, work is deferred to Loaded dispatcher priority so the cells exist.
 * The i-th entry of CustomProvenanceProperties then becomes the DataContext of the cell in column
 * PropertyOffset + i.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Xaml.Behaviors;
using System.Windows.Threading;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class DataGridProvenancePropertiesBehavior : Behavior<DataGrid>
    {
        #region Fields

        /// <summary>
        /// Index of the first column that shows custom provenance properties. The default of 0 maps
        /// them starting at the first column.
        /// </summary>
        public static readonly DependencyProperty PropertyOffsetProperty =
            DependencyProperty.Register("PropertyOffset", typeof(int), typeof(DataGridProvenancePropertiesBehavior),
            new FrameworkPropertyMetadata(0));

        #endregion

        #region Properties

        public int PropertyOffset
        {
            get
            {
                return (int)GetValue(PropertyOffsetProperty);
            }
            set
            {
                SetValue(PropertyOffsetProperty, value);
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// LoadingRow also fires when a virtualized row is reused for another item, so cell
        /// contexts are reassigned for each item that gets a row.
        /// </summary>
        protected override void OnAttached()
        {
            AssociatedObject.LoadingRow += AssociatedObject_LoadingRow;

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.LoadingRow -= AssociatedObject_LoadingRow;

            base.OnDetaching();
        }

        private void AssociatedObject_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            object item = e.Row.Item;

            // Converting provenance model into DataContext for DataGrid columns if mentioned explicitly (through PropertyOffset dependency property).
            ProvenanceInfoModel provenance = item as ProvenanceInfoModel;
            // Rows for any other item type keep the row item as the DataContext of every cell.
            if (provenance != null)
            {
                Dispatcher.InvokeAsync(() =>
                {
                    // For example, with PropertyOffset 3 and two custom properties, columns 3 and
                    // 4 receive them. The grid must have at least offset plus count columns, or
                    // the Columns indexer throws.
                    int customPropertyIndex = PropertyOffset;
                    foreach (var value in provenance.CustomProvenanceProperties)
                    {
                        FrameworkElement element = AssociatedObject.Columns[customPropertyIndex].GetCellContent(e.Row);
                        if (element != null)
                        {
                            // The context is set on the DataGridCell above the generated content,
                            // so the whole cell, including any editing template, binds to the
                            // property value.
                            DataGridCell cell = VisualLogicalTreeHelper.FindVisualParent<DataGridCell>(element);
                            if (cell != null)
                            {
                                cell.DataContext = value;
                            }
                        }
                        customPropertyIndex += 1;
                    }
                }, DispatcherPriority.Loaded);
            }
        }

        #endregion
    }
}
