/*
 * Controls when a data grid row's context menu may open. Setting RowContextMenuId subscribes to
 * right-button and menu-opening events. A right-click on a row builds a fresh framework context
 * menu for that id and sets a shared flag. The menu-opening handler then suppresses any opening
 * the flag has not allowed. HandleAppsKeyDown separately swallows the Apps key, so the keyboard
 * cannot open the menu through that key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ArcGIS.Desktop.Framework;

using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class DataGridRowContextMenuBehavior
    {
        #region Fields

        /// <summary>
        /// When true, the Apps key is marked handled in PreviewKeyDown before the grid sees it.
        /// When false, that handler is removed.
        /// </summary>
        public static readonly DependencyProperty HandleAppsKeyDownProperty =
            DependencyProperty.RegisterAttached("HandleAppsKeyDown", typeof(bool), typeof(DataGridRowContextMenuBehavior),
            new PropertyMetadata(false, new PropertyChangedCallback(OnHandleAppsKeyDownValueChanged)));

        private static readonly DependencyProperty RowContextMenuIdProperty =
            DependencyProperty.RegisterAttached("RowContextMenuId", typeof(string), typeof(DataGridRowContextMenuBehavior),
            new PropertyMetadata(null,
                new PropertyChangedCallback(OnRowContextMenuIdPropertyChanged)));

        /// <summary>
        /// A single flag shared by every grid using this behaviour. It is set by a right-click and
        /// cleared by the next menu opening it allows, so each right-click permits one opening.
        /// </summary>
        private static bool _canOpenCM;

        #endregion

        #region Event Handling

        public static bool GetHandleAppsKeyDown(DependencyObject obj)
        {
            return (bool)obj.GetValue(HandleAppsKeyDownProperty);
        }

        public static void SetHandleAppsKeyDown(DependencyObject obj, bool value)
        {
            obj.SetValue(HandleAppsKeyDownProperty, value);
        }

        private static void OnHandleAppsKeyDownValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = d as DataGrid;
            if (dataGrid != null)
            {
                bool value;
                object newValue = e.NewValue;
                if (newValue is bool)
                {
                    value = (bool)newValue;
                    if (value)
                    {
                        dataGrid.PreviewKeyDown += Grid_PreviewKeyDown;
                    }
                    else
                    {
                        dataGrid.PreviewKeyDown -= Grid_PreviewKeyDown;
                    }
                }
            }
        }

        internal static void SetRowContextMenuId(DependencyObject dp, string value)
        {
            dp.SetValue(RowContextMenuIdProperty, value);
        }

        internal static string GetRowContextMenuId(DependencyObject dp)
        {
            return (string)dp.GetValue(RowContextMenuIdProperty);
        }

        /// <summary>
        /// Only string values, including an empty string, attach the handlers. Setting the id to
        /// null leaves existing subscriptions in place.
        /// </summary>
        private static void OnRowContextMenuIdPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = dp as DataGrid;
            if (dataGrid != null)
            {
                if (e.NewValue is string)
                {
                    // Handlers are removed before being added on each change to a string value, so
                    // changing the id again keeps a single subscription.
                    dataGrid.ContextMenuOpening -= Grid_ContextMenuOpening;
                    dataGrid.PreviewMouseRightButtonDown -= Grid_PreviewMouseRightButtonDown;
                    dataGrid.ContextMenuOpening += Grid_ContextMenuOpening;
                    dataGrid.PreviewMouseRightButtonDown += Grid_PreviewMouseRightButtonDown;
                }
            }
        }

        /// <summary>
        /// Openings with no preceding right-click are cancelled, for example those from Shift+F10.
        /// An allowed opening uses up the permission.
        /// </summary>
        private static void Grid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!(sender is DataGrid) || !_canOpenCM)
            {
                e.Handled = true;
            }
            else
            {
                _canOpenCM = false;
            }
        }

        private static void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Apps)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The flag is set for any right-click on the grid, even outside a row.
        /// </summary>
        private static void Grid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                _canOpenCM = true; //user right-clicked on grid, so allow context menu to open
                DataGridRow dgRow = VisualLogicalTreeHelper.FindVisualParent<DataGridRow>(e.OriginalSource as DependencyObject);
                if (dgRow != null)
                {
                    // The menu is created on each right-click using the grid's current id, so a
                    // changed id takes effect on the next click. Marking the event handled stops
                    // the right button press from routing further down the tree.
                    ContextMenu cm = FrameworkApplication.CreateContextMenu(GetRowContextMenuId(dataGrid), null);
                    dgRow.ContextMenu = cm;
                    e.Handled = true;
                }
            }
        }
        #endregion
    }
}
