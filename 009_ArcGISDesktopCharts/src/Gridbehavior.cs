/*
 * Supplies attached properties that add behavior to a WPF Grid from XAML. One pair routes key
 * presses to a bound command. Another copies the grid's visibility to its enclosing ListBoxItem on
 * load, another replaces the context menu of chart theme gallery items, and the last scrolls an
 * enclosing ScrollViewer to the bottom. Each change callback ignores targets that are not a Grid,
 * and each bool switch attaches its handler when the value becomes true and detaches it when it
 * becomes false. WPF runs these callbacks only when the value actually changes, so a handler is
 * not attached twice.
 */
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.Ribbon;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Grid Customized Behavior 
    /// Handles KeyEvents to EventHandler
    /// </summary>
    public class GridBehavior
    {
        /// <summary>
        /// Customize key event, send to keyevent handler
        /// </summary>
        public static readonly DependencyProperty KeyEventHandlerCommandProperty =
            DependencyProperty.RegisterAttached("KeyEventHandlerCommand", typeof(ICommand),
                typeof(GridBehavior), new FrameworkPropertyMetadata(null, null));
        /// <summary>
        /// The command receives the raw KeyEventArgs as its parameter on both key down and key up.
        /// This property has no effect unless CustomizeKeyEvent is also true on the same grid.
        /// </summary>
        public static ICommand GetKeyEventHandlerCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(KeyEventHandlerCommandProperty);
        }
        public static void SetKeyEventHandlerCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(KeyEventHandlerCommandProperty, value);
        }

        public static readonly DependencyProperty CustomizeKeyEventProperty =
            DependencyProperty.RegisterAttached("CustomizeKeyEvent", typeof(bool),
                typeof(GridBehavior), new FrameworkPropertyMetadata(false, OnCustomizeKeyEventChanged));
        public static bool GetCustomizeKeyEvent(DependencyObject obj)
        {
            return (bool)obj.GetValue(CustomizeKeyEventProperty);
        }
        public static void SetCustomizeKeyEvent(DependencyObject obj, bool value)
        {
            obj.SetValue(CustomizeKeyEventProperty, value);
        }

        private static void OnCustomizeKeyEventChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            Grid grid = d as Grid;
            if (grid == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                grid.PreviewKeyDown += grid_PreviewKeyDown;
                grid.PreviewKeyUp += grid_PreviewKeyUp;
            }
            else
            {
                grid.PreviewKeyDown -= grid_PreviewKeyDown;
                grid.PreviewKeyUp -= grid_PreviewKeyUp;
            }
        }

        /// <summary>
        /// Tab, and any key pressed while a WebViewBrowser holds focus, is left alone, so focus
        /// navigation and the browser's own keys never reach the command.
        /// </summary>
        private static void grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab && !(Keyboard.FocusedElement is WebViewBrowser))
            {
                ICommand cmd = GetKeyEventHandlerCommand(sender as DependencyObject);
                if (cmd != null)
                    cmd.Execute(e);
                //swapping focus to webviewbrowser so that hotkeys are pressed again
                var _webView = UIHelper.FindVisualChild<WebViewBrowser>(sender as Grid);
                // After every key up that passes the filter, focus moves to the first
                // WebViewBrowser found below the grid, even when no command is bound.
                if (_webView != null)
                    _webView.Focus();
            }
        }

        /// <summary>
        /// Uses the same filter as key up but does not move focus.
        /// </summary>
        private static void grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab && !(Keyboard.FocusedElement is Internal.Framework.Controls.WebViewBrowser))
            {
                ICommand cmd = GetKeyEventHandlerCommand(sender as DependencyObject);
                if (cmd != null)
                    cmd.Execute(e);
            }
        }

        /// <summary>
        /// Hide if its the last item
        /// </summary>
        public static readonly DependencyProperty ApplyToItemVisibilityProperty =
            DependencyProperty.RegisterAttached("ApplyToItemVisibility", typeof(bool),
                typeof(GridBehavior), new FrameworkPropertyMetadata(false, OnApplyToItemVisibility));
        public static bool GetApplyToItemVisibility(DependencyObject obj)
        {
            return (bool)obj.GetValue(ApplyToItemVisibilityProperty);
        }
        public static void SetApplyToItemVisibility(DependencyObject obj, bool value)
        {
            obj.SetValue(ApplyToItemVisibilityProperty, value);
        }

        private static void OnApplyToItemVisibility(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            Grid grid = d as Grid;
            if (grid == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                //Hack for visibility within Listbox
                //sets the listbox item Visibility to samve
                grid.Loaded += grid_loaded;
            }
            else
            {
                grid.Loaded -= grid_loaded;
            }
        }

        /// <summary>
        /// Walks up the visual tree to the nearest ListBoxItem and gives it the grid's current
        /// Visibility, so a collapsed grid does not leave its list row visible.
        /// </summary>
        private static void grid_loaded(object sender, EventArgs e)
        {
            if (e == null)
                return;

            var grid = sender as Grid;
            if (grid == null)
                return;

            var ucParent = VisualTreeHelper.GetParent(grid);
            while (ucParent != null)
            {
                if (typeof(ListBoxItem).IsAssignableFrom(ucParent.GetType()))
                {
                    break;
                }
                ucParent = VisualTreeHelper.GetParent(ucParent);
            }

            var parentListItem = ucParent as ListBoxItem;
            if (parentListItem != null)
            {
                parentListItem.Visibility = grid.Visibility;
                // The handler detaches after the first success, so later Visibility changes on the
                // grid are not copied. If no ListBoxItem ancestor exists, the handler stays
                // attached and tries again on the next Loaded.
                grid.Loaded -= grid_loaded;
            }
        }

        /// <summary>
        /// Enables the right click customization menu
        /// </summary>
        public static readonly DependencyProperty ApplyToItemContextMenuProperty =
            DependencyProperty.RegisterAttached("ApplyToItemContextMenu", typeof(bool),
                typeof(GridBehavior), new FrameworkPropertyMetadata(false, OnApplyToItemContextMenu));
        public static bool GetApplyToItemContextMenu(DependencyObject obj)
        {
            return (bool)obj.GetValue(ApplyToItemContextMenuProperty);
        }
        public static void SetApplyToItemContextMenu(DependencyObject obj, bool value)
        {
            obj.SetValue(ApplyToItemContextMenuProperty, value);
        }

        private static void OnApplyToItemContextMenu(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            Grid grid = d as Grid;
            if (grid == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                grid.ContextMenuOpening += grid_contextMenuOpening;
            }
            else
            {
                grid.ContextMenuOpening -= grid_contextMenuOpening;
            }
        }

        /// <summary>
        /// The event is marked handled before any checks, so the default context menu never opens
        /// while this behavior is on, even for grids whose items are not theme gallery items.
        /// </summary>
        private static void grid_contextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (e == null)
                return;
            //Disable the old palette context menu
            e.Handled = true;

            var grid = sender as Grid;
            if (grid == null || !(grid.DataContext is ChartThemeGalleryItem))
                return;
            var parent = VisualTreeHelper.GetParent(grid);

            // The search stops at a PopupGallery ancestor or after 20 steps up, so at most 21
            // ancestors are examined. A PopupGallery deeper than that is treated as absent.
            int i = 0;
            while (parent != null)
            {
                if (typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.PopupGallery).IsAssignableFrom(parent.GetType()) || i >= 20)
                    break;
                parent = VisualTreeHelper.GetParent(parent);
                i++;
            }

            // Inside a popup gallery the rename-theme state is deactivated, and anywhere else it
            // is activated, so anything conditioned on that state is available only outside the
            // popup.
            if (parent is QuaneniaSoftware.Windows.Controls.Ribbon.Controls.PopupGallery)
                FrameworkApplication.State.Deactivate("esri_charts_renameThemeState");
            else
                FrameworkApplication.State.Activate("esri_charts_renameThemeState");
            // The menu comes from the gallery item itself and is opened at the grid. When the item
            // returns no menu nothing opens, because the default menu was already suppressed.
            var contextMenu = (grid.DataContext as ChartThemeGalleryItem).GetMenu;
            if (contextMenu != null)
            {
                contextMenu.PlacementTarget = grid;
                contextMenu.IsOpen = true;
            }
        }

        // This dependency property controls whether auto scroll is enabled or not.
        public static readonly DependencyProperty AutoScrollProperty =
            DependencyProperty.RegisterAttached("AutoScroll", typeof(bool),
                typeof(GridBehavior), new PropertyMetadata(false, AutoScrollPropertyChanged));

        /// <summary>
        /// Scrolls only once, at the moment the value turns true. Setting it to false does nothing,
        /// and later growth of the content does not scroll again unless the value goes to false and
        /// back to true. If no ScrollViewer ancestor is found, nothing happens.
        /// </summary>
        public static void AutoScrollPropertyChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Grid grid = obj as Grid;
            if (grid == null)
                return;

            if (!(args.NewValue is bool))
                return;

            if ((bool)args.NewValue)
            {
                var sv = UIHelper.FindVisualParent<ScrollViewer>(grid);
                if (sv == null)
                    return;

                sv.ScrollToBottom();
            }
        }
        public static bool GetAutoScroll(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollProperty);
        }
        public static void SetAutoScroll(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollProperty, value);
        }
    }
}
