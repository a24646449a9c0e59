using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal partial class CreateRelationshipView
	{
		public CreateRelationshipView()
		{
			InitializeComponent();

			// wire event from EntitySearchControl to open/close embedded search textbox
			EntitySearchControl.SearchPopupClosed += EntitySearchControl_SearchPopupClosed;

			// Set focus on comboBox when first revealed
			Dispatcher.InvokeAsync(async () =>
			{
				RelationshipTypeComboBox.Focus();

				//this insures the focus does not come fromm the mouse pressing a new page in the frame
				await Task.Delay(100);
				RelationshipTypeComboBox.IsDropDownOpen = true;
			}, DispatcherPriority.Loaded);

			// Rows 0 and 2 are the two data grids; 60 and 40 match their 60* and 40* row heights.
			MainSplitter.SetTargetComponents(0, 2, 60, 40, false);
		}

		private void EntitySearchControl_SearchPopupClosed()
		{
			if (DataContext is CreateRelationshipViewModel vm)
			{
				//After the focus has checked close the popup, we know that the user did not nclick intop the search text box
				vm.ShowEntitySearch = false;
			}
		}

		private void PropertiesDataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// NET Core3.1: this was working in NET Framework 4.8 as is, but broke when the source was a ComboBoxItem (i.e. The new Date leels source)
			if (e.OriginalSource is ComboBoxItem && e.Key == Key.Tab)
			{
				// fixes tabbing in the following case: When first cell in Values column in focus and we tab we want to not go the the item selection combobox
				// but rather go to the next cell in the grid
				// After the grid is filled values list colums with textboxes will be and the normal tabbing takes over

				var cellInfo = PropertiesDataGrid.CurrentCell;
				var row = PropertiesDataGrid.ItemContainerGenerator.ContainerFromItem(cellInfo.Item) as DataGridRow;
				if (row != null)
				{
					var presenter = row.FindVisualChild<DataGridCellsPresenter>();
					if (presenter != null)
					{
						// DisplayIndex + 1 is the cell to the right of the current one; from the
						// last column no cell is found and focus stays put.
						var cell = presenter.ItemContainerGenerator.ContainerFromIndex(cellInfo.Column.DisplayIndex + 1) as DataGridCell;
						if (cell != null)
						{
							cell.IsEditing = true;
							cell.Focus();
						}
					}
				}
				// Tab from a drop-down item ends here, whether or not a next cell was found,
				// so the drop-down never sees it.
				e.Handled = true;
			}
		}

		private void EntitySearchTextBox_OnGotFocus(object sender, RoutedEventArgs e)
		{
			e.Handled = PrepareEntitySearchControl();
		}

		/// <summary>
		/// When getting the focus from the combobox, the GotFocus needs to change the
		/// textbox to actually be visible.  But when tabbing, it locks up so need to do
		/// in PreviewMouseUp.
		/// </summary>
		private void EntitySearchTextBox_OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = PrepareEntitySearchControl();
		}

		private bool PrepareEntitySearchControl()
		{
			var retVal = false;
			if (DataContext is CreateRelationshipViewModel vm)
			{
				retVal = true;
				//When we set ShowEntitySearch = true, it locks up as we tab to it.
				vm.ShowEntitySearch = true;
				if (vm.CurrentEntitySearchResult != null)
				{
					// Selecting the caption lets typing replace it straight away.
					EntitySearchControl.Text = vm.CurrentEntitySearchResult.Caption;
					EntitySearchControl.SelectAll();
				}
				else
				{
					EntitySearchControl.Text = string.Empty;
				}

				// Runs at Loaded priority so the panel opens after the ShowEntitySearch binding
				// has made the control visible.
				Dispatcher.InvokeAsync(() =>
				{
					EntitySearchControl.SetSearchPanelState(true);
				}, DispatcherPriority.Loaded);
			}
			// Returns false when there is no view model, leaving the event unhandled.
			return retVal;
		}
	}
}
