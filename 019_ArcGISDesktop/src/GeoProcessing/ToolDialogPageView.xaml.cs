/*
 * Binds a tool dialog page to its view model and calls the view model's UI setup and teardown
 * hooks on each Loaded and Unloaded. On the first load it also moves keyboard focus into the first
 * usable control of the tool's item list. That focus search runs at idle time and is retried,
 * because item containers may not be built or loaded yet. The remaining handlers keep togg's
 * checked state and focus in step with pop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Interaction logic for ToolDialogPageView.xaml
    /// </summary>
    internal partial class ToolDialogPage : UserControl
    {
        /// <summary>
        /// Focus is set only on the first Loaded, since WPF can raise Loaded again when the control
        /// is re-attached.
        /// </summary>
        bool _first_time = true;
        public ToolDialogPage(ToolDialogPageViewModel vm)
        {
            // Binds the view to the ViewModel
            this.DataContext = vm;

            this.Loaded += OnLoaded;
            this.Unloaded += UnLoaded;

            // DataContext is set before InitializeComponent so that bindings created from XAML
            // resolve against the view model at once.
            InitializeComponent();
        }

        #region Private Methods

        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            var view = sender as ToolDialogPage;
            if (view == null)
                return;

            var viewModel = view.DataContext as ToolDialogPageViewModel;
            if (viewModel == null)
                return;

            // The empty catch absorbs failures from initialization or the tree walk, so an
            // unexpected visual tree just leaves focus unset.
            try
            {
                viewModel.OnInitializeUI();

                // Focus on first editable control (set focus the first time the GP dialog is loaded only).
                if (view._first_time)
                {
                    // The flag is cleared before the search, so a throwing search is not retried
                    // on later loads.
                    view._first_time = false;
                    // Find the GP tool control
                    var ox = VisualTreeHelper.GetChild(view.active_tab, 0);
                    // Only the first child at each level is followed until an ItemsControl
                    // appears; GetChild throws on a level without children, and the catch absorbs
                    // that.
                    while (ox != null && !(ox is ItemsControl) )
                        ox = VisualTreeHelper.GetChild(ox, 0);
                    focus_first_control(ox as ItemsControl, 0);
                }
            }
            catch { }
        }

      
        /// <summary>
        /// Async focus. It is possible that controls are not yet rendered and/or loaded when GP tool
        /// dialog is first loaded.
        /// </summary>
        private static void focus_first_control(ItemsControl ic, int n)
        {
            // Calls with n from 0 to 4 run, so at most five idle-time attempts are made.
            if (ic == null || n > 4)
                return;

            FrameworkApplication.QueueIdleAction(() =>
            {
                // Only the first item container is examined; gp_ctrl_focus returns false only
                // while gp_ctrl is not yet loaded, which queues another attempt.
                if (!gp_ctrl_focus(ic.ItemContainerGenerator.ContainerFromIndex(0) as ContentPresenter))
                    focus_first_control(ic, n + 1);
            });
        }
    /// <summary>
    /// Find the first control to set focus to.
    /// </summary>
    private static FrameworkElement find_ctrl_if(DependencyObject o, Func<FrameworkElement, bool> cmp)
        {
            if (o == null)
                return null;
            try
            {
                FrameworkElement fe = o as FrameworkElement;
                // Labels, text blocks and images end the search for their whole subtree.
                if (fe is Label || fe is TextBlock || fe is Image)
                    return null;
                if (fe != null && cmp(fe))
                    return fe;
                // A non-editable combo box can still match the predicate above, but its inner
                // parts are not searched.
                var comboBox = fe as ComboBox;
                if (comboBox != null && !comboBox.IsEditable)
                    return null;

                // ApplyTemplate makes the presenter's template children exist before they are
                // counted.
                var cp = o as ContentPresenter;
                if (cp != null)
                    cp.ApplyTemplate();

                // Depth-first search in child order, returning the first match.
                int n = VisualTreeHelper.GetChildrenCount(o);
                for (int i = 0; i < n; i++)
                {
                    fe = find_ctrl_if(VisualTreeHelper.GetChild(o, i),cmp);
                    if (fe != null)
                        return fe;
                }
              
            }
            catch { }
            return null;
        }

        private static bool gp_ctrl_focus(ContentPresenter cp)
        {
            try
            {
                // Returning true for a missing container or missing gp_ctrl stops the retries.
                if (cp == null)
                    return true;

                ContentPresenter gp_ctrl = cp.ContentTemplate.FindName("gp_ctrl", cp) as ContentPresenter;
                if (gp_ctrl == null)
                    return true;

                if (!gp_ctrl.IsLoaded)
                    return false;

                try_focus_first_control(gp_ctrl);
            }
            catch { }
            return true;
        }

        private static bool try_focus_first_control(FrameworkElement ctrl)
        {
            // An enabled TextBox with a logical parent is preferred; otherwise any focusable,
            // enabled element is used.
            FrameworkElement fe = find_ctrl_if(ctrl, o => o is TextBox && o.IsEnabled && o.Parent != null);
            if (fe == null)
                fe = find_ctrl_if(ctrl, o => o.Focusable && o.IsEnabled);
            return fe?.Focus() ?? false;
        }

        private static void UnLoaded(object sender, RoutedEventArgs e)
        {
            var view = sender as ToolDialogPage;
            if (view == null)
                return;

            var viewModel = view.DataContext as ToolDialogPageViewModel;
            if (viewModel == null)
                return;

            // Counterpart of OnInitializeUI and runs on every Unloaded.
            viewModel.OnUnInitializeUI();
        }
        #endregion

        private void pop_Closed(object sender, EventArgs e)
        {
            togg.IsChecked = false;
            togg.Focus();
        }

        private void previewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                pop.IsOpen = false;
                togg.IsChecked = false;
                togg.Focus();
            }
            // Independent of the Escape check, so Space only checks togg and leaves pop's state to
            // the bindings.
            if (e.Key == Key.Space)
            {
                togg.IsChecked = true;
            }
        }

    }
}
