using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    // Keyboard shortcut copy to clipboard support
    internal static class DataGridCopyPasteBehavior
    {
        private static readonly DependencyProperty IsEnabledProperty;
        
        static DataGridCopyPasteBehavior()
        {
            IsEnabledProperty = DependencyProperty.RegisterAttached( "IsEnabled", typeof(bool), typeof(DataGridCopyPasteBehavior), 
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
            if (dp is DataGrid dataGrid && e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                {
                    dataGrid.PreviewKeyDown += DataGrid_PreviewKeyDown;
                }
                else
                {
                    dataGrid.PreviewKeyDown -= DataGrid_PreviewKeyDown;
                }
            }
        }

        /// <summary>
        /// handle the keydown event of datagrid to see if its copy 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // Requires a view model that can prepare the text; other grids keep WPF's own copy
                // handling.
                if (dataGrid.DataContext is ISupportCopyToClipboard dataGridVM && 
                    e.Key == Key.C && 
                        KeyboardHelpers.IsControlDown())
                {
                    // Marked handled first so the grid's built-in copy does not also write the
                    // clipboard.
                    e.Handled = true;
                    Clipboard.SetText(dataGridVM.PrepareClipboardData());
                }
            }
        }
    }
}
