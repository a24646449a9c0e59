/*
 * WPF code-behind that routes keyboard and mouse input for a pane whose DataContext is expected to
 * be a GPDocPaneViewModel. Enter in the search box pushes its text to the view model. Down arrow
 * moves focus into the list or tree that find_list locates under start_here's content. Letter,
 * Left, Right and Backspace keys send focus back to the search control while that list is
 * searchListView. The mouse back button runs the view model's OnBack command.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Interaction logic for GPDocPaneView.xaml
    /// </summary>
    internal partial class GPDocPaneView : UserControl
    {
        internal GPDocPaneView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks the logical tree depth-first and returns the first visible FrameworkElement whose
        /// Tag reads "stop_here". Hidden elements are still searched below, and children that are
        /// not DependencyObjects, such as plain strings, yield null.
        /// </summary>
        private static object? find_list(object o)
        {
            if (!(o is System.Windows.DependencyObject))
                return null;

            System.Windows.FrameworkElement? fe = o as System.Windows.FrameworkElement;
            if (fe is not null && fe.IsVisible && fe.Tag is not null && fe.Tag.ToString() == "stop_here")
                return o;
            foreach (var c in System.Windows.LogicalTreeHelper.GetChildren(o as System.Windows.DependencyObject))
            {
                var f = find_list(c);
                if (f is not null)
                    return f;
            }
            return null;
        }

        private void stext_KeyUp(object sender, KeyEventArgs e)
        {
            // The cast with ! assumes DataContext is a GPDocPaneViewModel; marking the event
            // handled keeps Enter from routing further.
            if (e.Key == Key.Enter && sender as ArcGIS.Desktop.Internal.Framework.Controls.SearchTextBox is not null)
            {
                (DataContext as GPDocPaneViewModel)!.SearchText = (sender as ArcGIS.Desktop.Internal.Framework.Controls.SearchTextBox)!.Text;
                e.Handled = true;
                return;
            }
            if (e.Key != Key.Down)
                return;

            // An empty Items collection makes Items[0] throw, and the empty catch then ends the
            // handler without moving focus.
            try
            {
                var o = find_list(start_here.Content);
                if (o is Selector)
                {
                    var box = (Selector)o;
                    ListBoxItem? item = null;
                    // With nothing selected, the first item's container is selected, or the
                    // second's if the first is disabled. A container that is not generated yet
                    // returns null and stops the handler.
                    if (box.SelectedItem is null)
                    {
                        item = box.ItemContainerGenerator.ContainerFromItem(box.Items[0]) as ListBoxItem;
                        if (item is null)
                            return;
                        if (!item.IsEnabled)
                        {
                            if (box.Items.Count < 2)
                                return;
                            item = box.ItemContainerGenerator.ContainerFromItem(box.Items[1]) as ListBoxItem;
                        }
                        item!.IsSelected = true;
                    }
                    else
                        item = box.ItemContainerGenerator.ContainerFromItem(box.SelectedItem) as ListBoxItem;

                    // Focusing the container rather than the list lets further arrow keys move
                    // between items.
                    System.Windows.Input.Keyboard.Focus(item);
                    var lb = o as System.Windows.Controls.ListBox;
                    if (lb is not null)
                        lb.ScrollIntoView(item);
                    return;
                }
                else
                {
                    // A tree with no selection gets its first top-level item selected and focused;
                    // otherwise focus goes to the tree itself.
                    var tree = o as System.Windows.Controls.TreeView;
                    if (tree is not null)
                    {
                        if (tree.SelectedItem is null)
                        {
                            var item = tree.ItemContainerGenerator.ContainerFromItem(tree.Items[0]) as System.Windows.Controls.TreeViewItem;
                            item!.IsSelected = true;
                            System.Windows.Input.Keyboard.Focus(item);
                        }
                        else
                            System.Windows.Input.Keyboard.Focus(tree);
                        return;
                    }
                }
            }
            catch { }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is scrolled into view.
            if (e.AddedItems.Count > 0)
                (sender as System.Windows.Controls.ListBox)!.ScrollIntoView(e.AddedItems[0]);
        }

        private void On_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The search control lives in tier_row's template, so FindName returns null until that
            // template is applied.
            var search = tier_row.Template.FindName("search_ctrl", tier_row) as System.Windows.UIElement;
            try
            {
                if ((e.Key >= Key.A && e.Key <= Key.Z || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Back))
                    if (search is not null && search.IsVisible && !search.IsFocused)
                    {
                        var items = find_list(start_here.Content);
                        if (items is not null && (items as System.Windows.FrameworkElement)!.Name == "searchListView")
                        {
                            search.Focus();
                            return;
                        }
                    }
            }
            catch { }
            // Handled is left false, so the key keeps routing unless focus moved to search and the
            // method returned early.
            e.Handled = false;
        }

        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // As a preview handler this runs before child controls see the click; the event is
            // marked handled only when OnBack can execute.
            if (e.ChangedButton.Equals(System.Windows.Input.MouseButton.XButton1) && DataContext is GPDocPaneViewModel)
            {
                var bc = (DataContext as GPDocPaneViewModel)!.OnBack;
                if (bc.CanExecute(null))
                {
                    bc.Execute(null);
                    e.Handled = true;
                }
            }
            base.OnPreviewMouseDown(e);
        }
    }
}
