using ArcGIS.Desktop.Internal.KnowledgeGraph;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    ///  Attached behavior to use one-single-left-mouse-button-click instead of one-double-left-mouse-button-click to start datagrid row cell editing
    /// </summary>
    internal static class DataGridCellSingleClickEditBehavior
    {
        private static readonly DependencyProperty IsEnabledProperty;

        static DataGridCellSingleClickEditBehavior()
        {
            IsEnabledProperty = DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(DataGridCellSingleClickEditBehavior),
                   new PropertyMetadata(false, OnIsEnabledPropertyChanged));
        }

        #region public api

        /// <summary>
        /// Set the value of attached property IsEnabled
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="value"></param>
        internal static void SetIsEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Get the value of attached property IsEnabled
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        internal static bool GetIsEnabled(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsEnabledProperty);
        }

        #endregion

        /// <summary>
        /// handle the property changed callback of IsEnabled property change
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="e"></param>
        private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // Remove is given a new delegate for the same static method, which is treated as
            // equal, so this removes the handler added earlier.
            if (dp is DataGrid && (bool)e.NewValue)
            {
                ((DataGrid)dp).AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(DataGridPreviewMouseLeftButtonDown));
            }
            else if (dp is DataGrid && !(bool)e.NewValue)
            {
                ((DataGrid)dp).RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(DataGridPreviewMouseLeftButtonDown));
            }
        }

        /// <summary>
        /// handle the preview mouse button left single click event of datagrid to enable the inline editing of datagrid cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DataGridPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;

            // Only single clicks start editing; a double click keeps the grid's default handling.
            if (dataGrid != null && e.ClickCount == 1)
            {
                var elementToFind = e.OriginalSource as DependencyObject;
                Button aButton = Utilities.VisualLogicalTreeHelper.FindVisualParent<Button>(elementToFind);
                DataGridCell dataGridCell = Utilities.VisualLogicalTreeHelper.FindVisualParent<DataGridCell>(elementToFind);

                if (aButton == null &&
                    !dataGrid.IsReadOnly &&
                    dataGridCell != null &&
                    !dataGridCell.IsEditing &&
                    !dataGridCell.IsReadOnly)
                {
                    // Only cells whose Tag is exactly the string "Editable" start editing; a
                    // missing or other Tag keeps double-click editing.
                    string editable = dataGridCell.Tag as string;
                    if (editable != null)
                    {
                        // Check if the option is "Editable"
                        if (editable == "Editable")
                        {
                            // Focus on the cell to make sure that its value will be edited
                            if (!dataGridCell.IsFocused)
                            {
                                // The cell needs focus before BeginEdit so the edit goes to this
                                // cell and not to the previously current one.
                                dataGridCell.Focus();
                            }

                            // If the row is not selected
                            // - It will be selected & datagrid will be focused
                            dataGrid.ScrollIntoView(dataGridCell.DataContext);
                            // Setting the current cell before BeginEdit makes the grid edit the
                            // clicked cell.
                            dataGrid.CurrentCell = new DataGridCellInfo(dataGridCell);
                            dataGrid.BeginEdit(e);

                            // Check for plugin datasource popups
                            CheckPopupScenario(dataGrid, dataGridCell);
                        }
                    }
                }
            }
        }

        // Keep in mind this is a workaround. When the plugin datasource property changed,
        // the parent of the popup is no longer the desktop window, as it somehow changes to the datagridcell
        // which it wasn't the case back in 2.x version of the api.  
        /// <summary>
        /// Check if the datagridcell contains a popup
        /// </summary>
        /// <param name="dataGridCell"></param>
        private static void CheckPopupScenario(DataGrid dataGrid, DataGridCell dataGridCell)
        {
            // Popups inside the edit template would close on the next mouse up, so that mouse up
            // is swallowed once.
            ContentPresenter contentPresenter = dataGridCell.Content as ContentPresenter;
            if (contentPresenter != null &&
                VisualTreeHelper.GetChildrenCount(contentPresenter) > 0)
            {
                // Found the child popup
                if (Utilities.VisualLogicalTreeHelper.FindVisualChild<System.Windows.Controls.Primitives.Popup>(VisualTreeHelper.GetChild(contentPresenter, 0) as UIElement) != null)
                {
                    // Added per click while a popup is found; removed after the first mouse up it
                    // handles.
                    dataGrid.PreviewMouseUp += DataGrid_PreviewMouseUp;
                }
            }
        }

        // Once the cell is being edited, attach this preview mouse up event
        // This will handled the datagrid cell that has a popup => default editing behavior
        /// <summary>
        /// Once the cell is being edited, attach this preview mouse up event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DataGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                // Marks only the next mouse up handled, then detaches so later clicks behave
                // normally.
                e.Handled = true;
                dataGrid.PreviewMouseUp -= DataGrid_PreviewMouseUp;
            }
        }
    }
}
