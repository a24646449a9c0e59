/*
 * Code-behind for a pairwise-weighting control that hands its visual elements to the bound view
 * model as they load. Each row's slider and left and right text blocks are stored on the
 * ComparisonRow in their DataContext, and the data grid is stored on the view model. Slider
 * changes pass the row to UpdatePairwiseTable, and the layout grid's rows are rebuilt from the
 * PWInvoker value.
 */
using ArcGIS.Desktop.Framework.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Geoprocessing.Controls
{
	public partial class saPairwiseWeightingView : UserControl
	{
		public saPairwiseWeightingView()
		{
			InitializeComponent();
		}

		private void Importance_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Finds the row from the slider's DataContext and asks the view model to update the table.
		/// Nothing happens if either context is missing.
		/// </summary>
		private void Importance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			saPairwiseWeightingViewModel.ComparisonRow row = ((FrameworkElement)(sender as Slider)).DataContext as saPairwiseWeightingViewModel.ComparisonRow;
			if (row != null) {
				saPairwiseWeightingViewModel? vm = base.DataContext as saPairwiseWeightingViewModel;
				if (vm != null)
					vm.UpdatePairwiseTable(row);
			}
		}

		private void Importance_Initialized(object sender, EventArgs e)
		{
			Slider? slider = sender as Slider;
			saPairwiseWeightingViewModel.ComparisonRow? row = ((FrameworkElement)slider).DataContext as saPairwiseWeightingViewModel.ComparisonRow;
			// A row keeps only the first slider that initializes for it, so later sliders for the
			// same row are not stored.
			if (row != null && (saPairwiseWeightingViewModel)base.DataContext != null && row.ComparisonSlider == null) {
				row.ComparisonSlider = slider;
				// An empty SelectionValue starts the slider at 80. Otherwise the stored string is
				// parsed, so "50" gives 50.0.
				double value = (string.IsNullOrEmpty(row.SelectionValue)) ? 80.0 : Convert.ToDouble(row.SelectionValue);
				row.ComparisonSlider.Value = value;
			}
		}

		private void EditSafeDataGrid_Loaded(object sender, RoutedEventArgs e)
		{
			saPairwiseWeightingViewModel vm = (saPairwiseWeightingViewModel)(object)base.DataContext;
			if (vm != null)
				vm.WeightMatrixGrid = sender as DataGrid;
		}

		private void LeftVariableTextBlock_Loaded(object sender, RoutedEventArgs e)
		{
			TextBlock block = sender as TextBlock;
			saPairwiseWeightingViewModel.ComparisonRow? row = (block != null) ? ((FrameworkElement)block).DataContext as saPairwiseWeightingViewModel.ComparisonRow : null;
			if (row != null)
				row.LeftVariableTextBlock = block;
		}

		private void RightVariableTextBlock_Loaded(object sender, RoutedEventArgs e)
		{
			TextBlock block = sender as TextBlock;
			saPairwiseWeightingViewModel.ComparisonRow? row = (block != null) ? ((FrameworkElement)block).DataContext as saPairwiseWeightingViewModel.ComparisonRow : null;
			if (row != null)
				row.RightVariableTextBlock = block;
		}

		private void Grid_Loaded(object sender, RoutedEventArgs e)
		{
			Grid grid = sender as Grid;
			saPairwiseWeightingViewModel viewModel = (grid != null) ? ((FrameworkElement)grid).DataContext as saPairwiseWeightingViewModel : null;
			if (viewModel != null) {
				// Clearing first stops a repeated load from stacking rows. Both "gp" and "sam" add
				// an Auto row above a Star row that takes the remaining height. Any other value
				// leaves the grid with no row definitions.
				grid.RowDefinitions.Clear();
				if (viewModel.PWInvoker == "gp") {
					RowDefinition newRowDefinition = new RowDefinition();
					newRowDefinition.Height = GridLength.Auto;
					grid.RowDefinitions.Add(newRowDefinition);
					grid.RowDefinitions.Add(new RowDefinition {
						Height = new GridLength(1.0, GridUnitType.Star)
					});
				} else if (viewModel.PWInvoker == "sam") {
					grid.RowDefinitions.Add(new RowDefinition {
						Height = GridLength.Auto
					});
					RowDefinition starRow = new RowDefinition();
					starRow.Height = new GridLength(1.0, GridUnitType.Star);
					grid.RowDefinitions.Add(starRow);
				}
			}
		}
	}
}
