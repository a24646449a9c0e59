/*
 * Code-behind for a tree view control. It re-runs layout when the selection changes and replaces
 * the default bring-into-view scrolling of tree items with a rectangle built from each item's
 * first visual descendants, so items at any depth can scroll horizontally. A reentrancy flag stops
 * the handler from running again on the request that its own BringIntoView call raises.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
    /// <summary>
    /// Interaction logic for UpdateResultsTreeView.xaml
    /// </summary>
    internal partial class UpdateResultsTreeView : UserControl
    {
        /// <summary>
        /// Set while TreeViewItem_RequestBringIntoView runs; BringIntoView raises a new
        /// RequestBringIntoView that would otherwise re-enter the handler.
        /// </summary>
        bool _reintrancy = false;

        public UpdateResultsTreeView()
        {
            InitializeComponent();
        }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Layout is forced only when the tree has items.
            if (UpdateResultsTreeViewControl.Items.Count > 0)
            {
                this.UpdateResultsTreeViewControl.UpdateLayout();
            }
        }


        private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (_reintrancy)
                return;

            _reintrancy = true;
            //try to scroll horizontal
            // The default implement of this only works for the first level of items in the tree.
            FrameworkElement foo = sender as FrameworkElement;

            if (foo != null)
            {
                // The item's first visual child, and that child's first child, are taken as the
                // element whose size sets the scroll rectangle.
                DependencyObject root = VisualTreeHelper.GetChild(foo, 0);
                if (root != null)
                {
                    DependencyObject border = VisualTreeHelper.GetChild(root, 0);
                    FrameworkElement fe = border as FrameworkElement;
                    // Get the location of element and calculate the rectangle
                    if (fe != null)
                    {
                        double horizontalBuffer = 32.0;
                        // The rectangle starts 19 units left of the element and is 32 units wider
                        // than it: a 200 by 20 element gives (-19, 0, 232, 20).
                        Rect bringIntoViewRect = new Rect(-19,
                                                0,
                                                fe.RenderSize.Width + horizontalBuffer,
                                                fe.RenderSize.Height);

                        // Bring it into view
                        fe.BringIntoView(bringIntoViewRect);

                        // Handled
                        e.Handled = true;
                        _reintrancy = false;
                        return;
                    }
                }
                // Render it too
                foo.BringIntoView();
                // Handled
                e.Handled = true;
                _reintrancy = false;
                return;
            }
            _reintrancy = false;
        }
    }
}
