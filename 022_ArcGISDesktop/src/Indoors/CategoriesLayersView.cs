/*
 * Event handlers for a resource dictionary that holds a multi-select tree of layers and categories
 * and a list box of disconnected categories, both bound through DataContext to one
 * ConfigureCategoriesLayers_TreeViewModel. F2 or a double-click on a category calls MakeEditable,
 * which turns on InEditMode, finds the row's TextBox with GetTextBox and FindVisualChild, and
 * saves its text in _originalText. Return and Escape end edit mode, with Escape first putting the
 * saved text back. Losing keyboard focus validates the name and commits the rename. Selection
 * handlers clear one control's selection when the other gains one, Delete removes the selected
 * categories, and a style selector picks each tree item's style by view model type.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Indoors;
using TreeView = System.Windows.Controls.TreeView;

namespace ArcGIS.Desktop.Indoors
{
    public partial class CategoriesLayersView : ResourceDictionary
    {
        /// <summary>
        /// Holds the TextBox text from when editing last began. Both MakeEditable overloads write
        /// it and both Escape handlers read it, so the tree and the list share one saved value.
        /// </summary>
        private string _originalText = string.Empty;

        #region Treeview Control events
        /// <summary>
        /// While the view model reports IsReloadingLayers, the selected container is deselected and
        /// the event marked handled, so a reload does not count as a user selection. Otherwise,
        /// selecting any tree item sets SelectedIndexDisconnectedCategories to -1, the ListBox
        /// value for no selection.
        /// </summary>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var item = sender as TreeView;
            var vm = item?.DataContext as ConfigureCategoriesLayers_TreeViewModel;

            if (vm == null)
                return;

            //use reflection to get the SelectedContainer so that, only when we are adding layers or refreshing the tree
            //will the following code execute
            if (vm.IsReloadingLayers)//used to prevent SelectedContainer from being populated and invalidating a selection event.
            {
                // SelectedContainer is a non-public TreeView property, so it is read through
                // reflection with the NonPublic and Instance binding flags.
                var selectedContainer = typeof(TreeView).GetProperty("SelectedContainer", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(item, null) as TreeViewItem;

                if (selectedContainer != null)
                {
                    selectedContainer.IsSelected = false;
                }
                e.Handled = true;
                return;
            }

            // Runs a synchronous layout pass, only when the tree has items, before the view model
            // is updated.
            if (item.Items.Count > 0)
                item.UpdateLayout();

            if (item.SelectedItem is TreeViewItemViewModel treeItem)
                vm.SelectedIndexDisconnectedCategories = -1;
        }

        /// <summary>
        /// PreviewKeyDown runs before the tree handles the key, so for Up or Down the view model's
        /// ItemSelection is cleared before the tree moves its selection.
        /// </summary>
        private void ConfigureCategoryTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var item = sender as TreeView;
            var treeItemVM = item.SelectedItem as TreeViewItemViewModel;
            if (treeItemVM == null)
                return;

            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                var layerListVM = item.DataContext as ConfigureCategoriesLayers_TreeViewModel;
                if (layerListVM == null)
                    return;

                layerListVM.ItemSelection.ClearSelection();
            }
        }

        /// <summary>
        /// F2 on a category starts editing and Return ends it. Escape in edit mode puts
        /// _originalText back and ends editing. Delete, when not editing and the multi-select
        /// ItemSelection is not empty, awaits RemoveCategories.
        /// </summary>
        private async void ConfigureCategoryTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            var item = sender as TreeView;
            var treeItemVM = item.SelectedItem as TreeViewItemViewModel;
            if (treeItemVM == null)
                return;

            // Only category items can be renamed. F2 on a layer item falls through to the later
            // branches.
            if (e.Key == Key.F2 && treeItemVM is ConfigureCategoriesLayers_CategoryItemViewModel)
            {
                MakeEditable(treeItemVM, item);

                e.Handled = true;
            }
            else if (e.Key == Key.Return) //stop editing.
            {
                var selectedContainer = GetTextBox(item);
                if (!treeItemVM.InEditMode)
                    return;

                // Return only clears InEditMode. The rename itself is sent by
                // EditableCategoryText_LostKeyboardFocus.
                treeItemVM.InEditMode = false;
            }
            else if (e.Key == Key.Escape && treeItemVM.InEditMode)//return to original text and stop editing
            {
                var selectedContainer = GetTextBox(item);
                if (selectedContainer != null)
                    selectedContainer.Text = _originalText; //revert back to orgininal key name from within the same visual selection.

                treeItemVM.InEditMode = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Delete && !treeItemVM.InEditMode && 
                item.DataContext is ConfigureCategoriesLayers_TreeViewModel treeViewModel && treeViewModel.ItemSelection.SelectedItems.Count > 0)
                await treeViewModel.RemoveCategories();
        }

        /// <summary>
        /// The hit test uses an exact type match. Clicking empty space, or any element that is not
        /// itself a TreeViewItem (for example a TextBlock inside an item's template), clears
        /// ItemSelection.
        /// </summary>
        private void ConfigureCategoryTreeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
                return;

            var tree = sender as TreeView;
            if (tree == null)
                return;

            Point pt = e.GetPosition(tree);
            HitTestResult result = VisualTreeHelper.HitTest(tree, pt);

            if (result?.VisualHit?.GetType() != typeof(TreeViewItem))
                if ((tree?.DataContext as ConfigureCategoriesLayers_TreeViewModel) is ConfigureCategoriesLayers_TreeViewModel vm)
                    vm.ItemSelection.ClearSelection();

        }

        /// <summary>
        /// A double-click starts editing only when the tree's selected item is a category. Other
        /// items leave the event unhandled.
        /// </summary>
        private void ConfigureCategoryTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = sender as TreeView;
            var treeItemVM = item.SelectedItem as TreeViewItemViewModel;

            if (treeItemVM is ConfigureCategoriesLayers_CategoryItemViewModel categoryItemViewModel)
            {
                MakeEditable(treeItemVM, item);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The InEditMode check stops a second F2 or double-click from overwriting _originalText
        /// with half-edited text. InEditMode is set before the TextBox lookup, so edit mode is on
        /// even if no TextBox is found, and _originalText then keeps its earlier value.
        /// </summary>
        private void MakeEditable(TreeViewItemViewModel treeViewItem, TreeView treeView)
        {
            if (treeViewItem == null)
                return;

            if (treeViewItem.InEditMode)
                return;

            treeViewItem.InEditMode = true;

            var textbox = GetTextBox(treeView);
            if (textbox != null)
            {
                textbox.Focus();
                textbox.SelectAll();

                _originalText = textbox.Text;
            }
        }

        /// <summary>
        /// Gets the selected TreeViewItem through reflection and returns the first TextBox found
        /// depth-first in its visual tree, or null when nothing is selected.
        /// </summary>
        private TextBox GetTextBox(TreeView treeView)
        {
            var selectedContainer = typeof(TreeView).GetProperty("SelectedContainer", BindingFlags.NonPublic | BindingFlags.Instance)
.GetValue(treeView, null) as TreeViewItem;

            if (selectedContainer != null)
                return FindVisualChild<TextBox>(selectedContainer);

            return null;
        }
        #endregion Treeview Control events

        #region Disconnected Categories Control events
        /// <summary>
        /// The ListBox selection is copied into SelectedDisconnectedCategories. When that copy is
        /// not empty, the tree's ItemSelection is cleared so the context menu handlers see only one
        /// active selection.
        /// </summary>
        private void DisconnectedCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var categoriesListView = sender as ListBox;
            if (categoriesListView != null)
            {
                //ListView's SelectedItems and TreeView's SelectedItem are not bound.
                //This forces them to work together.
                IList selectedItems = categoriesListView.SelectedItems;

                if (categoriesListView.DataContext is ConfigureCategoriesLayers_TreeViewModel vm)
                {
                    // Clearing comes before the null check, so a null SelectedItems leaves the
                    // collection empty.
                    vm.SelectedDisconnectedCategories.Clear();

                    if (selectedItems == null)
                        return;

                    foreach (var item in selectedItems)
                        vm.SelectedDisconnectedCategories.Add(item as ConfigureCategoriesLayers_CategoryItemViewModel);

                    //force logic of multiselect tree for ContextMenu handler.
                    if (categoriesListView.DataContext is ConfigureCategoriesLayers_TreeViewModel treeViewModel && vm.SelectedDisconnectedCategories.Count > 0)
                        if (treeViewModel.ItemSelection.SelectedItems.Count > 0)
                            treeViewModel.ItemSelection.ClearSelection();
                }

            }
        }

        /// <summary>
        /// Matches the tree's KeyDown rules, but the item comes from Items at SelectedIndex. Index
        /// -1 means no selection and ends the handler. Delete awaits RemoveDisconnectedCategories.
        /// </summary>
        private async void DisconnectedCategories_KeyDown(object sender, KeyEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox.SelectedIndex == -1)
                return;

            var disconnectedListBoxItemVM = listBox.Items[listBox.SelectedIndex] as ConfigureCategoriesLayers_CategoryItemViewModel;

            if (disconnectedListBoxItemVM == null)
                return;

            if (e.Key == Key.F2)
            {
                // Because listBox is typed as ListBox, this resolves to the ListBox overload of
                // MakeEditable.
                MakeEditable(disconnectedListBoxItemVM, listBox);

                e.Handled = true;
            }
            else if (e.Key == Key.Return) //stop editing.
            {
                if (!disconnectedListBoxItemVM.InEditMode)
                    return;

                disconnectedListBoxItemVM.InEditMode = false;
            }
            else if (e.Key == Key.Escape && disconnectedListBoxItemVM.InEditMode)//return to original text and stop editing
            {
                // Uses the ListBox overload of GetTextBox, which looks up the item's container
                // instead of using reflection.
                var selectedContainer = GetTextBox(listBox);
                if (selectedContainer != null)
                    selectedContainer.Text = _originalText; //revert back to orgininal key name from within the same visual selection.

                disconnectedListBoxItemVM.InEditMode = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Delete && !disconnectedListBoxItemVM.InEditMode &&
                listBox.DataContext is ConfigureCategoriesLayers_TreeViewModel treeViewModel &&
                 treeViewModel.SelectedDisconnectedCategories.Count > 0)
                await treeViewModel.RemoveDisconnectedCategories();
        }

        /// <summary>
        /// Applies only to category items at the selected index. A null sender or an empty
        /// selection returns at once.
        /// </summary>
        private void DisconnectedCategories_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox == null || listBox.SelectedIndex == -1)
                return;

            if (listBox.Items[listBox.SelectedIndex] is ConfigureCategoriesLayers_CategoryItemViewModel disconnectedListBoxItemVM)
            {
                MakeEditable(disconnectedListBoxItemVM, listBox);
                e.Handled = true;
            }
        }

        private void DisconnectedLayers_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var disconnectedLayersGrid = sender as Grid;

            //Refresh the enclosing layout once the disconnected panel is hidden so the ui updates.
            if (disconnectedLayersGrid != null && disconnectedLayersGrid.Visibility == Visibility.Collapsed)
            {
                if (disconnectedLayersGrid.Parent != null)
                {
                    if (ArcGIS.Desktop.Framework.UIHelper.FindAncestor<Grid>(disconnectedLayersGrid.Parent) is Grid grid)
                    {
                        grid.UpdateLayout();
                    }
                }
            }
        }
        #endregion Disconnected Categories Control events

        #region Custom EditableTextChoice Control events
        /// <summary>
        /// Same rules as the tree overload: it returns for null or for an item already in edit
        /// mode, turns on InEditMode, then focuses the TextBox, selects all its text and saves it.
        /// </summary>
        private void MakeEditable(ConfigureCategoriesLayers_CategoryItemViewModel categoryItemViewModel, ListBox listBox)
        {
            if (categoryItemViewModel == null)
                return;

            if (categoryItemViewModel.InEditMode)
                return;

            categoryItemViewModel.InEditMode = true;

            var textbox = GetTextBox(listBox);
            if (textbox != null)
            {
                textbox.Focus();
                textbox.SelectAll();

                _originalText = textbox.Text;
            }
        }

        private TextBox GetTextBox(ListBox listBox)
        {
            // ContainerFromItem returns null when no container exists for the selected item, for
            // example when it is virtualized. In that case no TextBox is returned.
            var listBoxItem = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;
            if (listBoxItem != null)
                return FindVisualChild<TextBox>(listBoxItem);

            return null;
        }

        /// <summary>
        /// The typed name is trimmed. An empty name or one equal to Header only resets the text. A
        /// name used by another category shows an error dialog and resets the text. Otherwise the
        /// rename is awaited. For example, with Header "Rooms" and input "  rooms ", the trimmed
        /// "rooms" differs from "Rooms" under ordinal comparison, and IsNameUnique skips this
        /// item's own Id, so the case-only rename goes ahead.
        /// </summary>
        private async void EditableCategoryText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                // Step 1: get the appropriate type of vm
                var viewModel = textBox.DataContext as ConfigureCategoriesLayers_CategoryItemViewModel;
                if (viewModel != null)
                {
                    var newName = textBox.Text.Trim();

                    // Step 2: validate the new name entered
                    if (newName == "" || newName == viewModel.Header)
                    {
                        // reset it
                        textBox.Text = viewModel.Header;
                        viewModel.InEditMode = false;
                        e.Handled = true;

                        return;
                    }

                    if (!viewModel.IsNameUnique(newName, viewModel.Id))
                    {
                        // The dialog is modal, so the text is reset only after the user closes it.
                        ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.CategoryRenameFailed);
                        textBox.Text = viewModel.Header;
                        e.Handled = true;
                    }
                    else
                    {
                        // RenameCategoryTask logs its own exceptions, so the next step that leaves
                        // edit mode still runs after a failed rename.
                        await viewModel.RenameCategoryTask(newName, viewModel.Id);
                    }

                    // Step 3: leave edit mode
                    viewModel.InEditMode = false;
                }
            }
        }

        /// <summary>
        /// Only a change to Visible focuses the box and selects all its text, so typing replaces
        /// the whole name.
        /// </summary>
        private void EditableCategoryText_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox != null && textbox.Visibility == Visibility.Visible)
            {
                textbox.Focus();
                textbox.SelectAll();
            }
        }
        #endregion Custom EditableTextChoice Control events

        #region Utility Methods
        /// <summary>
        /// Shows a modal error dialog centered on its owner window. The call blocks until the
        /// dialog is closed.
        /// </summary>
        public static void ShowValidationError(string title, string message)
        {
            var dialog = new ArcGIS.Desktop.Internal.Framework.Controls.ErrorMessageDialog(title, message, MessageType.Error)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            dialog.ShowDialog();
        }

        /// <summary>
        /// Each child is tested before its own children are searched, so the first match in
        /// pre-order wins. For example, a TextBox that is a direct child of a Grid is found before
        /// one nested deeper under an earlier sibling's subtree. Returns null when no descendant
        /// matches.
        /// </summary>
        private static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            // Search the visual tree depth-first
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is childItem)
                {
                    return (childItem)child;
                }
                childItem childOfChild = FindVisualChild<childItem>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return null;
        }
        #endregion Utility Methods

        #region CategoryTreeControl Event handler
        /// <summary>
        /// Passes the category's Id and LayerUri from the button's DataContext to the repair call.
        /// Buttons bound to anything other than a category item do nothing.
        /// </summary>
        private async void RepairDisconnectedCategories_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            if (button != null)
                if (button.DataContext is ConfigureCategoriesLayers_CategoryItemViewModel categoryItem)
                    await categoryItem.RepairDisconnectedCategories(categoryItem.Category.Id, categoryItem.Category.LayerUri);
        }
        #endregion CategoryTreeControl Event handler
    }

    #region Style selector
    /// <summary>
    /// Provides a style to associate with the ViewModels.
    /// </summary>
    class CategoriesLayersView_ItemsContainerStyleSelector : StyleSelector
    {
        /// <summary>
        /// Layer items, and any item that is not a category, get TreeViewLayerItemStyle. Categories
        /// get TreeViewCategoryItemStyle. The key is looked up from the container upward, and null
        /// is returned when the container is not a FrameworkElement or the resource is not a Style.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            string styleName = "TreeViewLayerItemStyle";
            if (item is ConfigureCategoriesLayers_CategoryItemViewModel)
                styleName = "TreeViewCategoryItemStyle";

            var element = container as FrameworkElement;
            if (element == null)
                return null;

            return element.FindResource(styleName) as Style;
        }
    }
    #endregion
}
