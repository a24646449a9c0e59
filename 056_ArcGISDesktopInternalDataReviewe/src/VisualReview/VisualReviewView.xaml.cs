/*
 * Code-behind for the evaluate-features view: it forwards load, unload and tree-selection events
 * to its EvaluateFeaturesViewModel and keeps the layout in step with the pane size. Named parts
 * are looked up in MainControl's template on each event, and the first DataGrid is found by
 * walking the visual tree. Height changes split the review scroll area between the tree and the
 * attribute expander. Width changes size the grid's first column to the navigation panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.DataReviewer.UpdateResults;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    /// <summary>
    /// Interaction logic for EvaluateFeaturesView.xaml
    /// </summary>
    internal partial class EvaluateFeaturesView
    {
        public EvaluateFeaturesView()
        {
            InitializeComponent();
            Loaded += EvaluateFeaturesView_Loaded;
            Unloaded += EvaluateFeaturesView_Unloaded;
            SizeChanged += EvaluateFeaturesView_SizeChanged;
        }

        #region events, handlers, callbacks

        void EvaluateFeaturesView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Each lifecycle handler does nothing when the DataContext is not an
            // EvaluateFeaturesViewModel.
            EvaluateFeaturesViewModel vm = this.DataContext as EvaluateFeaturesViewModel;
            if (vm != null)
                vm.OnUnLoad();
        }

        void EvaluateFeaturesView_Loaded(object sender, RoutedEventArgs e)
        {
            EvaluateFeaturesViewModel vm = this.DataContext as EvaluateFeaturesViewModel;
            if (vm != null)
                vm.OnLoad();
        }

        #endregion

        #region handlers

        private void TreeView_SelectedItemChanged(object sender, RoutedEventArgs args)
        {
            EvaluateFeaturesViewModel vm = this.DataContext as EvaluateFeaturesViewModel;
            // The view model reads the selection itself; the event arguments are not used.
            vm.TreeItemsSelected();
        }

        private void EvaluateFeaturesView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ControlTemplate template = this.MainControl.Template;
            StackPanel navigationPanel = template.FindName("NavigationPanel", MainControl) as StackPanel;
            DataGrid dataGrid = FindVisualChild<DataGrid>(this, true);
            if (dataGrid != null && dataGrid.Columns.Count > 1)
            {
                // The first column gets the navigation panel width minus the row header width and
                // a 30-unit margin; for example, 400 - 40 - 30 gives 330.
                dataGrid.Columns[0].Width = new DataGridLength(navigationPanel.ActualWidth - dataGrid.RowHeaderActualWidth - 30);
                dataGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                ScrollViewer scrollViewer = template.FindName("ReviewItemsScrollView", MainControl) as ScrollViewer;
                // The outer scroll viewer shows its horizontal bar only when it is narrower than
                // the navigation panel; the grid's own bar stays off.
                if (scrollViewer.ActualWidth < navigationPanel.ActualWidth)
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                else
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
            }
        }

        private void AttributeControl_Loaded(object sender, RoutedEventArgs e)
        {
            AdjustColumnWidths();
        }

        /// <summary>
        /// Searches depth first: each child is tested, then its descendants when recurse is true,
        /// before the next sibling is tested. Returns the first element of type T, or null. A child
        /// that is not a UIElement is not searched further.
        /// </summary>
        private T FindVisualChild<T>(UIElement element, bool recurse) where T : UIElement
        {
            if (element != null)
            {
                var children = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < children; i++)
                {
                    DependencyObject d = VisualTreeHelper.GetChild(element, i);

                    T child = d as T;
                    if (child != null)
                    {
                        return child;
                    }

                    if (recurse)
                    {
                        T descendent = FindVisualChild<T>(VisualTreeHelper.GetChild(element, i) as UIElement, recurse);
                        if (descendent != null)
                        {
                            return descendent;
                        }
                    }
                }
            }

            return null;
        }

        private void treeView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustControlHeights();
        }
        private void AttributeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            AdjustControlHeights();
        }
        private void AttributeExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            AdjustControlHeights();
        }

        private void InspectorScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustControlHeights();
        }


        /// <summary>
        /// Re-run whenever the tree, the expander state or the inspector scroll viewer changes, so
        /// the tree and expander divide the current scroll viewer height.
        /// </summary>
        private void AdjustControlHeights()
        {
            ControlTemplate template = this.MainControl.Template;
            TransposingGridSplitter splitter = template.FindName("TheSplitter", MainControl) as TransposingGridSplitter;
            ContentPresenter attributeControl = template.FindName("AttributeControl", MainControl) as ContentPresenter;
            ScrollViewer scrollViewer = template.FindName("ReviewItemsScrollView", MainControl) as ScrollViewer;
            DockPanel detailsDockPanel = template.FindName("ReviewItemsDocklPanel", MainControl) as DockPanel;
            TreeView treeView = template.FindName("treeView", MainControl) as TreeView;
            Expander itemExpander = template.FindName("AttributeExpander", MainControl) as Expander;

            if (scrollViewer != null)
            {
                // The details panel is kept 15 units shorter than the scroll viewer and is left
                // unchanged if that would not be positive.
                if (scrollViewer.ActualHeight - 15 > 0)
                    detailsDockPanel.Height = scrollViewer.ActualHeight - 15;

                if (itemExpander.IsExpanded)
                {
                    // The tree is capped at 200; a 120-high viewer gives it 70, and at 50 or less
                    // it gets the full height.
                    if (scrollViewer.ActualHeight > 200)
                        treeView.MaxHeight = 200;
                    else if (scrollViewer.ActualHeight - 50 > 0)
                        treeView.MaxHeight = scrollViewer.ActualHeight - 50;
                    else
                        treeView.MaxHeight = scrollViewer.ActualHeight;

                    // The expander takes what is left after the tree's actual height, its margins
                    // and 15 units; a 500-high viewer with a 200-high tree and margins of 5 each
                    // leaves 500 - 225 = 275, with 50 as the fallback.
                    var treeViewSpace = treeView.ActualHeight + treeView.Margin.Bottom + treeView.Margin.Top + 15;
                    if (scrollViewer.ActualHeight - treeViewSpace > 0)
                        itemExpander.Height = scrollViewer.ActualHeight - treeViewSpace;
                    else
                        itemExpander.Height = 50;
                }
                else
                {
                    // A collapsed expander is held at 50, and the tree may use the viewer height
                    // less 50, with 1 as the floor.
                    if (scrollViewer.ActualHeight - 50 > 0)
                        treeView.MaxHeight = scrollViewer.ActualHeight - 50;
                    else
                        treeView.MaxHeight = 1;
                    itemExpander.Height = 50;
                }
            }
        }

        private void AdjustColumnWidths()
        {
            ControlTemplate template = this.MainControl.Template;
            StackPanel navigationPanel = template.FindName("NavigationPanel", MainControl) as StackPanel;
            DataGrid dataGrid = FindVisualChild<DataGrid>(this, true);
            if (dataGrid != null && dataGrid.Columns.Count > 1)
            {
                // While the row header width is still 0, 200 is used in its place and the grid's
                // SizeChanged event is hooked to redo the sizing.
                if (dataGrid.RowHeaderActualWidth == 0)
                {
                    dataGrid.SizeChanged += Datagrid_SizeChanged;
                    dataGrid.Columns[0].Width = new DataGridLength(navigationPanel.ActualWidth - 200 - 30);
                }
                else
                    dataGrid.Columns[0].Width = new DataGridLength(navigationPanel.ActualWidth - dataGrid.RowHeaderActualWidth - 30);
                dataGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                ScrollViewer scrollViewer = template.FindName("ReviewItemsScrollView", MainControl) as ScrollViewer;
                if (scrollViewer.ActualWidth < navigationPanel.ActualWidth)
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                else
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
            }
        }

        /// <summary>
        /// Recomputes the widths, then detaches one subscription. If the row header width is still
        /// 0, AdjustColumnWidths has just subscribed again, so the handler stays attached until a
        /// nonzero width is seen.
        /// </summary>
        private void Datagrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustColumnWidths();
            DataGrid dataGrid = FindVisualChild<DataGrid>(this, true);
            if (dataGrid != null)
            {
                dataGrid.SizeChanged -= Datagrid_SizeChanged;
            }
        }

        #endregion
    }
}
