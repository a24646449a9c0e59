/*
 * Tracks an in-grid edit of a target name on rows whose data type is a network type, and passes
 * the old and new names to the view model once the edit is finished. OnCellEditEnding records the
 * edited row index and the selected item's target name, and marks the edit Modified both here and
 * in the view model. OnSelectedRow and OnMouseLeave each finish that edit the same way: they read
 * the row's new name from the view model, call UpdateJunctionName with both names, reset the edit
 * state and refresh the grid. Neither finishing handler does anything until a cell edit on a
 * network-type row has ended.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Catalog.DatabaseTools.CopyToDatabase.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.DatabaseTools.CopyToDatabase.Views
{
	/// <summary>
	/// Interaction logic for CopyToDatabaseView.xaml
	/// </summary>
	public partial class CopyToDatabaseView : MetroWindow
	{
		internal enum EditState
		{
			Unchanged,
			Modified
		}

		/// <summary>
		/// Gates the two finishing handlers; only OnCellEditEnding sets Modified, and only for a
		/// network-type row.
		/// </summary>
		private EditState _editState;
		/// <summary>
		/// A value of -1 means no row is waiting to be finished, and the finishing handlers check
		/// for currentRow &gt; -1.
		/// </summary>
		private int currentRow = -1;
		private int currentColumn = -1;
		private string newTargetName = string.Empty;
		/// <summary>
		/// Set from the selected item when the edit ends; while this is empty, no junction rename
		/// is made.
		/// </summary>
		private string oldTargetName = string.Empty;
		public CopyToDatabaseView()
		{
			InitializeComponent();
		}

		private void OnSelectedRow(object sender, RoutedEventArgs e)
		{
			if (!(sender is DataGrid dataGrid)) return;
			if (dataGrid.CurrentCell.IsValid && _editState == EditState.Modified)
			{
				if (dataGrid.SelectedItems == null)
					return;
				var viewModel = (sender as FrameworkElement)?.DataContext as CopyToDatabaseViewModel;

				if (_editState == EditState.Modified && currentRow > -1)
				{
					// The new name is read from the view model here, after the edit has ended,
					// rather than taken in OnCellEditEnding.
					newTargetName = viewModel.NewTargetName = viewModel.GetNewTargetName(currentRow);						
					// The state is reset even when either name is empty, so a rename that did not
					// happen is not tried again.
					_editState = EditState.Unchanged;

					if (!string.IsNullOrEmpty(newTargetName) && !string.IsNullOrEmpty(oldTargetName))
					{
						viewModel.UpdateJunctionName(oldTargetName, newTargetName);
						viewModel.SetEditModeUnchanged();
						viewModel.CurrentRow = -1;
						CopyToDatabaseViewModel.Refresh(dataGrid);
					}
				} 
			}
		}

		private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			DataGridColumn column = e.Column;
			DataGridRow row = e.Row;
			// The row index comes from the row's container, so it is the item's position in the
			// grid's items.
			currentRow = ((DataGrid)sender).ItemContainerGenerator.IndexFromContainer(row);
			currentColumn = column.DisplayIndex;

			if (!(sender is DataGrid dataGrid)) return;
			{
				var item = (CopyToDatabaseViewModel.SourceTargetNames)dataGrid.SelectedValue;
				var viewModel = (sender as FrameworkElement)?.DataContext as CopyToDatabaseViewModel;
				var type = viewModel.GetDataType(currentRow);
				if (viewModel.IsNetworkDataType(type.Trim()))

				{
					var items = viewModel.GetSourceTarget();
					int i = 0;
					// Walks the view model's source/target list to the edited row's position and
					// copies that entry's current target name; the Unchanged state set inside is
					// replaced by Modified below whenever this branch runs.
					foreach (var x in items)
					{
						if (currentRow >= 0 && i == currentRow)
						{
							newTargetName = viewModel.NewTargetName = x.TargetName;																														
							_editState = EditState.Unchanged;
							break;
						}

						i++;
					}

					// The old name comes from the selected item, which is the row being edited.
					oldTargetName = item.TargetName;
					_editState = EditState.Modified;
					viewModel.OldTargetName = oldTargetName;
					viewModel.CurrentRow = currentRow;
					viewModel.SetEditModeModified();
				}
				else
				{
					// A non-network row clears the position, so the finishing handlers skip it.
					currentRow = currentColumn = -1;
				}
			}
		}

		/// <summary>
		/// Repeats OnSelectedRow's steps, so moving the mouse out of the grid also finishes a
		/// pending rename.
		/// </summary>
		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			if (!(sender is DataGrid dataGrid)) return;
			if (dataGrid.CurrentCell.IsValid && _editState == EditState.Modified)
			{
				if (dataGrid.SelectedItems == null)
					return;
				var viewModel = (sender as FrameworkElement)?.DataContext as CopyToDatabaseViewModel;

				if (_editState == EditState.Modified && currentRow > -1)
				{
					newTargetName = viewModel.NewTargetName = viewModel.GetNewTargetName(currentRow);						
					_editState = EditState.Unchanged;

					if (!string.IsNullOrEmpty(newTargetName) && !string.IsNullOrEmpty(oldTargetName))
					{
						viewModel.UpdateJunctionName(oldTargetName, newTargetName);
						viewModel.SetEditModeUnchanged();
						viewModel.CurrentRow = -1;
						CopyToDatabaseViewModel.Refresh(dataGrid);
					}
				}
			}
		}
	}
}
