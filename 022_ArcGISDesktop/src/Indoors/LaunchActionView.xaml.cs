/*
 * Keeps the launch action's check boxes and its view model in step. Per-item handlers copy a box's
 * state onto the bound CategoryLayer or category group and then call UpdateVMProperties on the
 * view's LaunchActionViewModel. The select-all handlers set every model item, then every CheckBox
 * that FindVisualChildren finds in LayersList or CategoriesTreeView. Setting IsChecked from code
 * raises that box's Checked or Unchecked event when the value changes, so any per-item handlers on
 * those boxes run again.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CheckBox = System.Windows.Controls.CheckBox;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Interaction logic for LaunchActionView.xaml
	/// </summary>
	public partial class LaunchActionView : System.Windows.Controls.UserControl
	{
		public LaunchActionView()
		{
			InitializeComponent();
		}

		#region CategoryLayer CheckBox processing
		/// <summary>
		/// The CategoryLayer comes from the box's DataContext, but the view model to refresh comes
		/// from this view's DataContext, so UpdateVMProperties runs even when the box has no
		/// CategoryLayer.
		/// </summary>
		private void LayerListCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			CheckBox box = sender as CheckBox;
			if (box != null)
			{
				CategoryLayer categoryLayer = box.DataContext as CategoryLayer;
				if (categoryLayer != null)
				{
					categoryLayer.IsCategoryLayerSelected = true;
				}
				LaunchActionViewModel launchActionViewModel = this.DataContext as LaunchActionViewModel;
				launchActionViewModel.UpdateVMProperties();
			}
		}

		private void LayerListCheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			CheckBox box = sender as CheckBox;
			if (box != null)
			{
				CategoryLayer categoryLayer = box.DataContext as CategoryLayer;
				if (categoryLayer != null)
				{
					categoryLayer.IsCategoryLayerSelected = false;
				}
				LaunchActionViewModel launchActionViewModel = this.DataContext as LaunchActionViewModel;
				launchActionViewModel.UpdateVMProperties();
			}
		}


		/// <summary>
		/// This handler does not call UpdateVMProperties itself.
		/// </summary>
		private void AllLayersCheckbox_Checked(object sender, RoutedEventArgs e)
		{
			CheckBox allCategoryCheckbox = sender as CheckBox;
			if (allCategoryCheckbox != null)
			{
				LaunchActionViewModel viewModel = allCategoryCheckbox.DataContext as LaunchActionViewModel;
				if (viewModel != null)
				{
					// An indeterminate box, whose IsChecked is null, counts as unchecked.
					bool isAllCategorySelected = allCategoryCheckbox.IsChecked.HasValue ? allCategoryCheckbox.IsChecked.Value : false;
					// Select is lazy, so ToList forces the lambda to run on every CategoryLayer;
					// the list itself is discarded.
					viewModel.CategoryLayers.Select(c => { c.IsCategoryLayerSelected = isAllCategorySelected; return c; }).ToList<CategoryLayer>();

					// Only boxes present in the visual tree are reached, so the model update above
					// is what covers items without a generated box.
					foreach (var item in FindVisualChildren<CheckBox>(LayersList))
					{
						item.IsChecked = isAllCategorySelected;
					}
				}
			}
		}

		/// <summary>
		/// Walks depth first, testing and yielding each child before its descendants: for a panel
		/// holding A, whose child is B, and then C, the order is A, B, C.
		/// </summary>
		internal static IEnumerable<childItem> FindVisualChildren<childItem>(DependencyObject obj)
			where childItem : DependencyObject
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(obj, i);

				if (child != null && child is childItem)
					yield return (childItem)child;

				foreach (childItem childOfChild in FindVisualChildren<childItem>(child))
					if (childOfChild != null)
						yield return childOfChild;
			}
		}
		#endregion CategoryLayer CheckBox processing

		#region Categories CheckBox processing
		private void AllCategories_Checked(object sender, RoutedEventArgs e)
		{
			CheckBox allCategoryCheckbox = sender as CheckBox;
			if (allCategoryCheckbox != null)
			{
				LaunchActionViewModel viewModel = allCategoryCheckbox.DataContext as LaunchActionViewModel;
				if (viewModel != null)
				{
					bool isAllCategorySelected = allCategoryCheckbox.IsChecked.HasValue ? allCategoryCheckbox.IsChecked.Value : false;
					// ToList again forces the lazy Select, here setting IsCategorySelected on each
					// top-level category.
					viewModel.Categories.Select(c => { c.IsCategorySelected = isAllCategorySelected; return c; }).ToList<LaunchAction_CategoryGroupViewModel>();

					foreach (var item in FindVisualChildren<CheckBox>(CategoriesTreeView))
					{
						item.IsChecked = isAllCategorySelected;
					}
				}
			}
		}

		// Allow the user to check/uncheck the parent CheckBox which constitutes the CategoryGroup
		private void CategoryListCheckbox_Checked(object sender, RoutedEventArgs e)
		{
			CheckBox allCategoryCheckbox = sender as CheckBox;
			if (allCategoryCheckbox != null)
			{
				LaunchAction_CategoryGroupViewModel launchAction_CategoryGroupViewModel = allCategoryCheckbox.DataContext as LaunchAction_CategoryGroupViewModel;
				// A group with no children has nothing to propagate, but the refresh below still
				// runs.
				if (launchAction_CategoryGroupViewModel != null && launchAction_CategoryGroupViewModel.Children.Count > 0)
				{
					bool isGroupSelected = allCategoryCheckbox.IsChecked.HasValue ? allCategoryCheckbox.IsChecked.Value : false;
					// Each direct child is cast to LaunchAction_CategoryGroupViewModel and given
					// the group's state; deeper levels are not set here.
					launchAction_CategoryGroupViewModel.Children.Select(c => { ((LaunchAction_CategoryGroupViewModel)c).IsCategorySelected = isGroupSelected; return c; }).ToList<TreeViewItemViewModel>();
				}

			}
			LaunchActionViewModel launchActionViewModel = this.DataContext as LaunchActionViewModel;
			launchActionViewModel.UpdateVMProperties();
		}
		#endregion Categories CheckBox processing
	}
}
