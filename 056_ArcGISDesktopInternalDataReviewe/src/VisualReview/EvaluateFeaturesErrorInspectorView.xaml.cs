using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DataReviewer.UpdateResults;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    /// <summary>
    /// Interaction logic for EvaluateFeaturesErrorInspectorView.xaml
    /// </summary>
    internal partial class EvaluateFeaturesErrorInspectorView : UserControl
    {
        public EvaluateFeaturesErrorInspectorView()
        {
            InitializeComponent();
            this.SizeChanged += EvaluateFeaturesView_SizeChanged;
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedEventArgs args)
        {
            var vm = this.DataContext as EvaluateFeaturesErrorInspectorViewModel;
            vm?.TreeItemsSelected();
        }

        /// <summary>
        /// Runs when the whole control is resized. It fits the first grid column to the navigation
        /// panel and turns on horizontal scrolling only when the panel is wider than the scroll
        /// viewer.
        /// </summary>
        private void EvaluateFeaturesView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var myControlTemplate = MainControl.Template;

            var navigationPanel = (StackPanel)myControlTemplate.FindName("NavigationPanel", MainControl);

            var dataGrid = FindVisualChild<DataGrid>(this, true);
            // Only grids with at least two columns are resized. The 30 is fixed room beside the
            // row headers, for example 400 - 40 - 30 = 330.
            if (dataGrid != null && dataGrid.Columns.Count > 1)
            {
                dataGrid.Columns[0].Width = new DataGridLength(navigationPanel.ActualWidth - dataGrid.RowHeaderActualWidth - 30);
                dataGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;

                var reviewItemsScrollView = (ScrollViewer)myControlTemplate.FindName("ReviewItemsScrollView", MainControl);
                if (reviewItemsScrollView.ActualWidth < navigationPanel.ActualWidth)
                {
                    reviewItemsScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                else
                {
                    reviewItemsScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
            }
        }

        private void AttributeControl_Loaded(object sender, RoutedEventArgs e)
        {
            AdjustColumnWidths();
        }

        /// <summary>
        /// Finds a Child of a given item in the visual tree. 
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <returns>The first child item that matches the request type. 
        /// If not parent matches, function will return null.</returns>
        private T FindVisualChild<T>(UIElement element, bool recurse) where T : UIElement
        {
            if (element != null)
            {
                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < count; i++)
                {
                    // Get the child
                    System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(element, i);
                    if (child is T)
                    {
                        // return the child as type T
                        return (child as T);
                    }
                    else if (recurse)
                    {
                        // recursively drill down the tree
                        T foundElement = FindVisualChild<T>(VisualTreeHelper.GetChild(element, i) as UIElement, true);
                        // If the child is found, break so we do not overwrite the found child. 
                        if (foundElement != null)
                            return foundElement;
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
        /// Recomputes the tree, panel and expander heights from the scroll viewer's height. It is
        /// called on every relevant size change and whenever the expander opens or closes.
        /// </summary>
        private void AdjustControlHeights()
        {
            var myControlTemplate = MainControl.Template;

            var theSplitter = (TransposingGridSplitter)myControlTemplate.FindName("TheSplitter", MainControl);
            var inspectorControl = (ContentPresenter)myControlTemplate.FindName("AttributeControl", MainControl);
            var scrollView = (ScrollViewer)myControlTemplate.FindName("ReviewItemsScrollView", MainControl);
            var viewContainerPanel = (DockPanel)myControlTemplate.FindName("ReviewItemsDocklPanel", MainControl);
            var treeView = (TreeView)myControlTemplate.FindName("treeView", MainControl);
            var expander = (Expander)myControlTemplate.FindName("AttributeExpander", MainControl);

            if (scrollView == null)
                return;

            // Make the Review Items Panel fit exactly within the Review Item Control
            // Subtracting the scrollview offset since there isn't a way to reliably adjust for it otherwise
            if (scrollView.ActualHeight - 15 > 0)
                viewContainerPanel.Height = scrollView.ActualHeight - 15;

            // If the inspector is expanded set the maxheight of the review items list and set a margin for the inspector
            // Requirements:
            // 1. The review items docking panel must never take up more space than its set maxheight
            // 2. The inspector control and all of its margins must not take up space outside the scrollviewer window.
            // 3. Entire Scrollview must be visible through resizing
            if (expander.IsExpanded)
            {
                // The tree is capped at 200 when there is room. Otherwise it keeps 50 free for the
                // expander header, for example 180 - 50 = 130.
                if (scrollView.ActualHeight > 200)
                {
                    treeView.MaxHeight = 200;
                }
                else if (scrollView.ActualHeight - 50 > 0)
                {
                    treeView.MaxHeight = scrollView.ActualHeight - 50;
                }
                else
                {
                    treeView.MaxHeight = scrollView.ActualHeight;
                }

                // The inspector gets whatever the tree and its margins leave over, less the same
                // 15 offset. For example, 600 - (200 + 0 + 15) = 385.
                double inspectorHeight = treeView.ActualHeight + treeView.Margin.Bottom + treeView.Margin.Top + 15;
                if (scrollView.ActualHeight - inspectorHeight > 0)
                {
                    expander.Height = scrollView.ActualHeight - inspectorHeight;
                }
                else
                {
                    // The expander keeps a minimum of 50 so its header stays reachable when the
                    // tree fills the view.
                    expander.Height = 50;
                }
            }

            //if the inspector is collapsed just make the scrollview height available
            else
            {
                if (scrollView.ActualHeight - 50 > 0)
                {
                    treeView.MaxHeight = scrollView.ActualHeight - 50;
                }
                else
                {
                    // A maximum height of 1 rather than 0 keeps the tree in layout when the viewer
                    // is 50 or less high.
                    treeView.MaxHeight = 1;
                }
                expander.Height = 50;
            }
        }

        /// <summary>
        /// Called when the attribute control loads, and once more from the grid's first resize.
        /// </summary>
        private void AdjustColumnWidths()
        {
            var myControlTemplate = MainControl.Template;

            var navigationPanel = (StackPanel)myControlTemplate.FindName("NavigationPanel", MainControl);

            var dataGrid = FindVisualChild<DataGrid>(this, true);
            if (dataGrid != null && dataGrid.Columns.Count > 1)
            {
                // Before the grid has measured its row headers, the width is 0, so 200 is used as
                // a guess. The handler is hooked once so the width can be redone with the real
                // header width.
                if (dataGrid.RowHeaderActualWidth == 0)
                {
                    dataGrid.SizeChanged += Datagrid_SizeChanged;
                    dataGrid.Columns[0].Width = new DataGridLength(navigationPanel.ActualWidth - 200 - 30);
                }
                else
                {
                    dataGrid.Columns[0].Width = new DataGridLength(navigationPanel.ActualWidth - dataGrid.RowHeaderActualWidth - 30);
                }
                
                dataGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;

                var reviewItemsScrollView = (ScrollViewer)myControlTemplate.FindName("ReviewItemsScrollView", MainControl);
                if (reviewItemsScrollView.ActualWidth < navigationPanel.ActualWidth)
                {
                    reviewItemsScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                else
                {
                    reviewItemsScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
            }
        }
        /// <summary>
        /// This handler removes itself after one pass, so later grid resizes go only through the
        /// control-level handler. It unhooks whichever grid is found first, which may not be the
        /// sender.
        /// </summary>
        private void Datagrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustColumnWidths();
            var dgSender = FindVisualChild<DataGrid>(this, true);
            if (dgSender != null)
                dgSender.SizeChanged -= Datagrid_SizeChanged;
        }
    }
}
