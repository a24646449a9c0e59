using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class ProFlexGridRowContextMenuBehavior
    {
        /// <summary>
        /// Setting this to true on a ProFlexGrid blocks the Apps (context menu) key; false removes
        /// the handler.
        /// </summary>
        public static readonly DependencyProperty HandleAppsKeyDownProperty = DependencyProperty.RegisterAttached("HandleAppsKeyDown", typeof(bool),
            typeof(ProFlexGridRowContextMenuBehavior), new PropertyMetadata(false, OnHandleAppsKeyDownValueChanged));

        private static readonly DependencyProperty RowContextMenuIdProperty = DependencyProperty.RegisterAttached("RowContextMenuId", typeof(string),
            typeof(ProFlexGridRowContextMenuBehavior), new PropertyMetadata(null, OnRowContextMenuIdPropertyChanged));


        #region HandleAppsKeyDown

        /// <summary>
        /// Gets whether or not to handle the application key down.
        /// </summary>
        /// <param name="obj">DependencyObject bound to the attached property.</param>
        /// <returns>A boolean representing whether or not to handle the application key down.</returns>
        public static bool GetHandleAppsKeyDown(DependencyObject obj)
        {
            return (bool)obj.GetValue(HandleAppsKeyDownProperty);
        }

        /// <summary>
        /// Sets whether or not to handle the application key down.
        /// </summary>
        /// <param name="obj">DependencyObject bound to the attached property.</param>
        /// <param name="value">A boolean representing whether or not to handle the application key down. </param>
        public static void SetHandleAppsKeyDown(DependencyObject obj, bool value)
        {
            obj.SetValue(HandleAppsKeyDownProperty, value);
        }

        private static void OnHandleAppsKeyDownValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var flexGrid = d as ProFlexGrid;
            if (flexGrid != null)
            {
                if (e.NewValue is bool)
                {
                    bool isON = (bool)e.NewValue;
                    if (isON)
                    { flexGrid.PreviewKeyDown += Grid_PreviewKeyDown; }
                    else
                    { flexGrid.PreviewKeyDown -= Grid_PreviewKeyDown; }
                }
            }
        }

        #endregion HandleAppsKeyDown

        #region Private Static Variables

        /// <summary>
        /// Shared by every grid: a right-click sets it, and the next ContextMenuOpening consumes
        /// it, so menus opened any other way are cancelled.
        /// </summary>
        private static bool canOpenCM;

        #endregion Private Static Variables

        #region Public Dependency Properties

        internal static void SetRowContextMenuId(DependencyObject dp, string value)
        {
            dp.SetValue(RowContextMenuIdProperty, value);
        }

        internal static string GetRowContextMenuId(DependencyObject dp)
        {
            return (string)dp.GetValue(RowContextMenuIdProperty);
        }

        /// <summary>
        /// Handlers are removed and added again whenever a string value is set, so each grid holds
        /// them only once.
        /// </summary>
        private static void OnRowContextMenuIdPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            var grid = dp as ProFlexGrid;
            if (grid != null)
            {
                if (e.NewValue is string)
                {
                    grid.ContextMenuOpening -= Grid_ContextMenuOpening;
                    grid.PreviewMouseRightButtonDown -= Grid_PreviewMouseRightButtonDown;
                    grid.ContextMenuOpening += Grid_ContextMenuOpening;
                    grid.PreviewMouseRightButtonDown += Grid_PreviewMouseRightButtonDown;
                }
            }
        }

        #endregion Public Dependency Properties

        #region Context Menu Event Handlers

        /// <summary>
        /// Cancels the menu unless a right-click armed the flag; an allowed opening resets it, so
        /// each right-click permits one menu.
        /// </summary>
        private static void Grid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var grid = sender as ProFlexGrid;
            if (grid == null || !canOpenCM)
            { e.Handled = true; }
            else
            { canOpenCM = false; }
        }

        #endregion Context Menu Event Handlers

        #region General Behavior Event Handlers

        private static void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            /*
             * We don't want to allow a key to trigger the context menu because we don't know how we will display
             * the context menu based on what row or item the user is at. 
             */
            if (e.Key == Key.Apps)
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Event handler for PreviewMouseRightButtonDown. Previews the right mouse down to trigger a row selection and context menu.
        /// </summary>
        /// <param name="sender">ProFlexGrid</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private static void Grid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as ProFlexGrid;
            if (grid == null)
            { return; }

            // Hit-testing runs before anything else so the clicked row, column and cell type
            // choose the menu and the selection.
            var ht = grid.HitTest(e);
            int r = ht.Row;
            int c = ht.Column;
            GridCellType? cType = ht.CellType;

            // actually flag its okay to open up the context menu
            canOpenCM = true;

            var menuHandler = grid.DataContext as IContextMenuHelper;
            if (menuHandler != null)
            {
                // ElementAt throws when the click is outside any row (for example a header or
                // empty area gives an invalid row), so ContextMenuItem falls back to null.
                try
                {
                    menuHandler.ContextMenuItem = grid.Rows.ElementAt(r).DataItem;

                }
                catch (System.Exception)
                {
                    menuHandler.ContextMenuItem = null;

                }

                menuHandler.ContextMenuItemColumn = c;
                menuHandler.ContextMenuItemRow = r;
             

                // With no row item under the mouse, grid.ContextMenu is cleared, and the
                // event is still marked handled.
                if (menuHandler.ContextMenuItem != null)
                {
                    if (cType == GridCellType.Cell)
                    {
                        if (grid.DataContext is ISupportAdvancedSelection)
                        {
                            // Interrupt the editing to have it take effect when dialog closes
                            grid.FinishEditing(false);

                            menuHandler.UpdateSelection();
                            // The clicked row becomes the single selected cell in column 0,
                            // matching how keyboard navigation selects rows.
                            Utilities.SelectCell(grid, r, 0, r, 0);
                        }

                        var advancedFocusViewModel = grid.DataContext as ISupportAdvancedDataGridFocus;
                        if (advancedFocusViewModel != null)
                        {
                            advancedFocusViewModel.UpdateFocus(r, c);
                        }

                        menuHandler.UpdateContextMenuItemStates();
                        grid.ContextMenu = menuHandler.GetCellContextMenu();
                    }
                    else if (cType == GridCellType.ColumnHeader)
                    {
                        menuHandler.UpdateContextMenuItemStates();
                        grid.ContextMenu = menuHandler.GetRowContextMenu();
                    }
                }
                else
                {
                    grid.ContextMenu = null;
                }


                e.Handled = true;
            }
            else
            {
                // Without an IContextMenuHelper, cells get the menu created from the
                // RowContextMenuId, headers get none, and other areas clear the menu without
                // handling the event.
                if (ht.CellType == GridCellType.Cell)
                {
                    var cm = FrameworkApplication.CreateContextMenu(GetRowContextMenuId(grid));
                    grid.ContextMenu = cm;
                    e.Handled = true;
                }
                else if (ht.CellType == GridCellType.ColumnHeader)
                {
                    grid.ContextMenu = null;
                    e.Handled = true;
                }
                else
                {
                    grid.ContextMenu = null;
                }
            }
        }
       

        #endregion General Behavior Event Handlers
    }
}
