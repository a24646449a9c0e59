/*
 * Code-behind for a user control whose data grid, on entering cell edit, selects all text in the
 * cell's masked text box so typing replaces the value.
 */
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.DataGrid;
using QuaneniaSoftware.Windows.Controls.Editors;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument
{
	/// <summary>
	/// Interaction logic for NameMappingView.xaml
	/// </summary>
	internal partial class NameMappingView : UserControl
	{
		public NameMappingView()
		{
			InitializeComponent();
		}

		private void NameMappingDataGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			MaskedTextBox mtb = CoreUtil.FindVisualChild<MaskedTextBox>(e.EditingElement);
			// Editors without a MaskedTextBox in their visual tree are left as they are.
			if (mtb != null)
			{
				mtb.SelectAll();
			}
		}
	}
}
