using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
	internal static class PropertyPagesUtil
	{
		/// <summary>
		/// Copies into the system clipboard the selection of a given DataGrid or, if no selection, the entire DataGrid contents.
		/// </summary>
		/// <param name="parameter"></param>
		internal static void CopyDataGrid(object parameter)
		{
			// An object array means several grids at once. Non-grid entries are dropped, and the
			// grids are copied whole only when none of them has a selection.
			object[] passedObjects = parameter as object[];
			if (passedObjects != null)
			{
				// We are getting an array of DataGrid(es).
				CopyEntireDataGrids(passedObjects
							  .Where(p => p is DataGrid)
							  .Select(p => (DataGrid)p)
							  .ToArray());
			}
			else if (parameter is DataGrid dataGrid)
			{
				// We are getting only one DataGrid.
				if (dataGrid.SelectedItems.Count > 0)
					ApplicationCommands.Copy.Execute(null, dataGrid);
				else
					CopyEntireDataGrids(new DataGrid[] { dataGrid });
			}
		}

		private static void CopyEntireDataGrids(DataGrid[] dataGrids)
		{
			if (!dataGrids.Any())
				return;

			// When any grid has a selection, only the selections are copied and the full contents
			// are skipped.
			if (IsAnyDataGridSelected(dataGrids))
				return;

			// If no selection, we need to copy the entire DataGrid contents.
			var dataGridString = new System.Text.StringBuilder();
			foreach (DataGrid dataGrid in dataGrids)
			{
				dataGridString.Append(DataGridToString(dataGrid));
			}

			// Clearing first replaces any earlier clipboard text instead of mixing with it.
			VirtualClipboard.Clear();
			VirtualClipboard.SetText(dataGridString.ToString());
		}

		private static bool IsAnyDataGridSelected(DataGrid[] dataGrids)
		{
			var anySelection = false;
			var selectionSb = new System.Text.StringBuilder();
			foreach (DataGrid dataGrid in dataGrids)
			{
				// Each grid's Copy command writes to the clipboard, so it is cleared before every
				// copy and read back to join all selections in grid order.
				if (dataGrid.SelectedItems.Count > 0)
				{
					VirtualClipboard.Clear();
					ApplicationCommands.Copy.Execute(null, dataGrid);
					selectionSb.Append(VirtualClipboard.GetText());
					anySelection = true;
				}
			}

			if (anySelection)
			{
				VirtualClipboard.Clear();
				VirtualClipboard.SetText(selectionSb.ToString());
			}

			return anySelection;
		}

		// Takes the contents of a DataGrid and produces a string out of it, with a line for each row and a tab for each column.
		private static string DataGridToString(DataGrid dataGrid)
		{
			if (dataGrid == null)
				return string.Empty;

			var dataGridSb = new System.Text.StringBuilder();
			foreach (var item in dataGrid.Items)
			{
				// Only these two row types produce output; rows of any other type are skipped, so
				// a grid of them adds nothing.
				if (item is NameValuePairViewModel nvpvm)
					dataGridSb.AppendLine($"{nvpvm.PropertyName}\t{nvpvm.PropertyValue}");
				else if (item is ExtentRowViewModel erwm)
					dataGridSb.AppendLine($"{erwm.ExtentName}\t{erwm.ExtentValue}\t{erwm.ExtentUnit}");
			}

			return dataGridSb.ToString();
		}
	}
}
