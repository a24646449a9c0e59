/*
 * Code-behind for a WPF view that keeps layer and category check boxes in step with selection
 * flags on their bound view models, and passes repair and remove clicks to the item under the
 * button. Selection handlers set the flag on the clicked item's DataContext, spread "All" or group
 * choices down to children, and clear "All" or the parent group when a child is unchecked. Two
 * guard fields mark programmatic unchecks so the parent handlers skip their cascade. Most
 * selection changes end with UpdateVMProperties(false) on the view's LaunchActionViewModel. A
 * template selector picks the item template for disconnected or deleted entries by runtime type.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ArcGIS.Desktop.Indoors;
using CheckBox = System.Windows.Controls.CheckBox;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Internal.Indoors
{
    /// <summary>
    /// Interaction logic for LaunchActionView.xaml
    /// </summary>
    public partial class LaunchActionView : UserControl
    {
        /// <summary>
        /// True while this code itself unchecks the "All" categories box or a parent group, so that
        /// handlers raised by that change skip their cascade; it is reset right after the change.
        /// </summary>
        private bool _autoUncheckGroup = false;
        /// <summary>
        /// Same guard for the "All layers" box: set before the code unchecks it, so
        /// AllLayersCheckbox_Checked does not clear every layer in response.
        /// </summary>
        private bool _autoUncheckAllLayers = false;

        public LaunchActionView()
        {
            InitializeComponent();
        }

        #region Layers

        /// <summary>
        /// Marks the bound CategoryLayer as selected, then asks the page view model to recompute
        /// its derived properties.
        /// </summary>
        private void LayerListCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.DataContext is CategoryLayer viewModel)
                    viewModel.IsCategoryLayerSelected = true;

                ((LaunchActionViewModel)this.DataContext).UpdateVMProperties(false);
            }
        }

        private void LayerListCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.DataContext is CategoryLayer viewModel)
                    viewModel.IsCategoryLayerSelected = false;

                // Once any single layer is unchecked, "All layers" can no longer hold, so it is
                // cleared with the guard raised first; otherwise the all-layers handler, which
                // reads IsChecked rather than assuming true, would set every layer to false.
                if (AllLayersCheckbox.IsChecked.HasValue && AllLayersCheckbox.IsChecked.Value == true)
                {
                    _autoUncheckAllLayers = true;
                    AllLayersCheckbox.IsChecked = false;
                }

                ((LaunchActionViewModel)this.DataContext).UpdateVMProperties(false);

                // Clears the guard once the programmatic uncheck and the view-model update are
                // done.
                if (_autoUncheckAllLayers)
                    Dispatcher.Invoke(() => { _autoUncheckAllLayers = false; });
            }
        }

        private void AllLayersCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            var parentCheckBox = sender as CheckBox;
            if (parentCheckBox != null && !_autoUncheckAllLayers)
            {
                // get the LaunchActionViewModel.
                if (parentCheckBox.DataContext is LaunchActionViewModel viewModel)
                {
                    // A null IsChecked (indeterminate state) counts as not selected.
                    bool isAllCategorySelected = parentCheckBox.IsChecked.HasValue ? parentCheckBox.IsChecked.Value : false;
                    // The lambda sets the flag as a side effect; ToList forces the deferred Select
                    // to run, and without it no layer would change.
                    viewModel.CategoryLayers.Select(c => { c.IsCategoryLayerSelected = isAllCategorySelected; return c; }).ToList();

                    // The check boxes in LayersList are set too, so each raises its own Checked or
                    // Unchecked handler, which updates its item and the page view model.
                    var checkBoxChildren = FindVisualChildren<CheckBox>(LayersList);
                    foreach (var childCheckBox in checkBoxChildren)
                    {
                        childCheckBox.IsChecked = isAllCategorySelected;
                    }
                }
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Walks the visual tree depth first, yielding each matching child before its descendants,
        /// so nested check boxes inside item templates are found; only elements present in the
        /// visual tree are visited.
        /// </summary>
        internal static IEnumerable<childItem> FindVisualChildren<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    yield return (childItem)child;

                foreach (childItem childOfChild in FindVisualChildren<childItem>(child))
                {
                    if (childOfChild != null)
                        yield return childOfChild;
                }
            }
        }
        #endregion

        #region Categories

        private void AllCategories_Checked(object sender, RoutedEventArgs e)
        {
            var parentCheckBox = sender as CheckBox;
            if (parentCheckBox != null && !_autoUncheckGroup)
            {
                // get the LaunchActionViewModel.
                if (parentCheckBox.DataContext is LaunchActionViewModel viewModel)
                {
                    bool isAllCategorySelected = parentCheckBox.IsChecked.HasValue ? parentCheckBox.IsChecked.Value : false;
                    // Same forced evaluation as for layers: every category flag is set to the
                    // state of the "All" box.
                    viewModel.Categories.Select(c => { c.IsCategorySelected = isAllCategorySelected; return c; }).ToList();

                    // Setting each tree check box raises CategoryListCheckbox_Checked, which
                    // cascades further into groups.
                    var checkBoxChildren = FindVisualChildren<CheckBox>(CategoriesTreeView);
                    foreach (var childCheckBox in checkBoxChildren)
                    {
                        childCheckBox.IsChecked = isAllCategorySelected;
                    }
                }
            }
        }

        /// <summary>
        /// Handles both groups and leaf categories; the final UpdateVMProperties call runs even
        /// when the sender is not a check box or the guard is raised.
        /// </summary>
        private void CategoryListCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null && !_autoUncheckGroup)
            {
                // get the LaunchAction_CategoryGroupViewModel.
                if (checkBox.DataContext is LaunchAction_CategoryGroupViewModel viewModel)
                {
                    // A group with children pushes its own state down; each child is cast to
                    // LaunchAction_CategoryGroupViewModel, so children are expected to be of that
                    // type.
                    if (viewModel.Children.Count > 0)
                    {
                        // check/uncheck all children
                        bool isGroupSelected = checkBox.IsChecked.HasValue ? checkBox.IsChecked.Value : false;
                        viewModel.Children.Select(c => { ((LaunchAction_CategoryGroupViewModel)c).IsCategorySelected = isGroupSelected; return c; }).ToList();
                    }
                    else
                    {
                        // Only a leaf being unchecked needs upward handling; checking a leaf does
                        // not re-check the parent or "All".
                        bool isChecked = checkBox.IsChecked.HasValue ? checkBox.IsChecked.Value : false;
                        if (!isChecked)
                        {
                            // uncheck "All" Checkbox
                            if (AllCategories.IsChecked.HasValue && AllCategories.IsChecked.Value == true)
                            {
                                _autoUncheckGroup = true;
                                AllCategories.IsChecked = false;
                            }

                            // uncheck parent group
                            LaunchAction_CategoryGroupViewModel parentViewModel = viewModel.Parent as LaunchAction_CategoryGroupViewModel;
                            // Example: group A with leaves a1 and a2, all checked; unchecking a1
                            // clears A under the guard, so A's handler does not also clear a2.
                            if (parentViewModel != null && parentViewModel.IsCategorySelected)
                            {
                                _autoUncheckGroup = true;
                                parentViewModel.IsCategorySelected = false;
                            }

                            // Resets the guard only if one of the two upward unchecks actually set
                            // it.
                            if (_autoUncheckGroup)
                                Dispatcher.Invoke(() => { _autoUncheckGroup = false; });
                        }
                    }
                }
            }

            ((LaunchActionViewModel)this.DataContext).UpdateVMProperties(false);
        }

        #endregion

        #region Disconnected Layers

        /// <summary>
        /// Only when the grid collapses, the nearest Grid above its parent re-runs layout so list
        /// positions are current before the next double-click.
        /// </summary>
        private void DisconnectedLayers_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Update position when visibility changed so double-clicking with the ListBox the first time opens the proper layer in the TOC
            var grid = sender as Grid;
            if (grid != null && grid.Visibility == Visibility.Collapsed && grid.Parent != null)
            {
                // The search starts from grid.Parent, so the collapsing grid itself is never
                // returned.
                Grid parent = UIHelper.FindAncestor<Grid>(grid.Parent);
                if (parent != null)
                    parent.UpdateLayout();
            }
        }

        /// <summary>
        /// The button's DataContext is the disconnected layer row; the repair work is left to that
        /// item.
        /// </summary>
        private void RepairDisconnectedLayers_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                if (button.DataContext is LaunchActionDisconnectedLayer viewModel)
                {
                    viewModel.RepairDisconnectedLayer();
                }
            }
        }

        /// <summary>
        /// Removes the disconnected layer through its own view model; clicks on buttons bound to
        /// other types are ignored.
        /// </summary>
        private void RemoveDisconnectedLayers_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                if (button.DataContext is LaunchActionDisconnectedLayer viewModel)
                    viewModel.RemoveLaunchActionLayer();
            }
        }

        #endregion

        #region Disconnected Categories

        /// <summary>
        /// Repairs the disconnected category bound to this button row.
        /// </summary>
        private void RepairDisconnectedCategory_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                if (button.DataContext is LaunchActionDisconnectedCategory viewModel)
                    viewModel.RepairDisconnectedCategory();
            }
        }

        /// <summary>
        /// Removes the disconnected category bound to this button row.
        /// </summary>
        private void RemoveDisconnectedCategory_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                if (button.DataContext is LaunchActionDisconnectedCategory viewModel)
                    viewModel.RemoveLaunchActionCategory();
            }
        }

        #endregion

        #region Deleted Categories

        /// <summary>
        /// Deleted categories offer only removal, so this is the single action for that row type.
        /// </summary>
        private void RemoveDeletedCategory_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                if (button.DataContext is LaunchActionDeletedCategory viewModel)
                    viewModel.RemoveLaunchActionCategory();
            }
        }
        #endregion
    }

    /// <summary>
    /// Chooses the row template for the mixed list of disconnected layers, disconnected categories
    /// and deleted categories by each item's runtime type.
    /// </summary>
    public class DisconnectedItemsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DisconnectedLayerItemTemplate { get; set; }
        public DataTemplate DisconnectedCategoryItemTemplate { get; set; }
        public DataTemplate DeletedCategoryItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item gets the layer template rather than no template.
            if (item == null)
                return DisconnectedLayerItemTemplate;
            if (item is LaunchActionDisconnectedLayer)
                return DisconnectedLayerItemTemplate;
            if (item is LaunchActionDisconnectedCategory)
                return DisconnectedCategoryItemTemplate;
            if (item is LaunchActionDeletedCategory)
                return DeletedCategoryItemTemplate;

            // Any other item type gets no template from this selector, leaving WPF's default
            // presentation.
            return null;
        }
    }
}
