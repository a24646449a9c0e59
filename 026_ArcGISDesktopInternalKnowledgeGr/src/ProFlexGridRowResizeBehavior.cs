/*
 * Turns an attached bool property, TriggerRowResize, into a signal to resize rows. The callback
 * runs on every value change, true to false or false to true, so a binding must toggle the value
 * to trigger a resize again. If the grid's context is an ISupportGridContext with a current view
 * model, only that view model's row is autosized and scrolled into view. Otherwise every row is
 * autosized.
 */
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class ProFlexGridRowResizeBehavior
    {
        #region Private Dependency Properties

        /// <summary>
        /// Kept private and reached only through SetTriggerRowResize and GetTriggerRowResize. The
        /// default is false, so a first set to true counts as a change.
        /// </summary>
        private static readonly DependencyProperty TriggerRowResizeProperty = DependencyProperty.RegisterAttached("TriggerRowResize", typeof(bool),
            typeof(ProFlexGridRowResizeBehavior), new PropertyMetadata(false, OnTriggerRowResizePropertyChanged));

        #endregion Private Dependency Properties

        #region Dependency Property Accessors

        internal static void SetTriggerRowResize(DependencyObject dp, bool value)
        {
            dp.SetValue(TriggerRowResizeProperty, value);
        }

        internal static bool GetTriggerRowResize(DependencyObject dp)
        {
            return (bool)dp.GetValue(TriggerRowResizeProperty);
        }

        #endregion Dependency Property Accessors

        #region Private Event Handlers

        private static void OnTriggerRowResizePropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            var grid = dp as ProFlexGrid;
            if (grid != null)
            {
                var context = grid.DataContext;
                var viewModel = context as ISupportGridContext;
                if (viewModel != null)
                {
                    if (viewModel.CurrentViewModel != null)
                    {
                        // Finds the row whose DataItem is the current view model and uses its
                        // index for both the resize and the scroll.
                        var row = grid.Rows.FirstOrDefault(r => r.DataItem == viewModel.CurrentViewModel) as GridRow;
                        int rowIndex = grid.Rows.IndexOf(row);

                        grid.AutoSizeRow(rowIndex);
                        grid.ScrollIntoView(rowIndex, 0);
                    }
                    else
                    {
                        // Example: with 4 rows, rows 0 through 3 are autosized.
                        grid.AutoSizeRows(0, grid.Rows.Count - 1);
                    }
                    
                }
            }
        }


        #endregion Private Event Handlers
    }
}
