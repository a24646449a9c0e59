/*
 * Code-behind for the length-fields wizard page. Each Loaded event links the footer view model and
 * calls Init. Grid selection changes rebuild the list of selected length field rows in the shared
 * wizard data, and the selection method combo box is held at its first entry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
	/// <summary>
	/// Interaction logic for TemplateLengthFieldsPage.xaml
	/// </summary>
	internal partial class TemplateLengthFieldsPage : BaseWizardPageView<TemplateLengthFieldsPageVM>
	{
		public TemplateLengthFieldsPage()
		{
			InitializeComponent();
		}

		private void BaseWizardPageView_Loaded(object sender, RoutedEventArgs e)
		{
			var dataContext = DataContext as BaseWizardPageVM;
			dataContext.TemplateWizardPageFooterVM = TemplateWizardPageFooter.DataContext as TemplateWizardPageFooterVM;
			dataContext.Init();
		}

		private void LengthFieldsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			List<TemplateLengthField> selectedLengthFields = new List<TemplateLengthField>();

			// Cells without a column are skipped, and a row with several selected cells is added
			// once per cell.
			foreach (DataGridCellInfo item in LengthFieldsDataGrid.SelectedCells)
			{
				if (item.Column != null)
				{
					// selected fields
					var selectedLengthField = (TemplateLengthField)item.Column.GetCellContent(item.Item).DataContext;
					selectedLengthFields.Add(selectedLengthField);
				}
			}

			BaseWizardPageVM vm = DataContext as BaseWizardPageVM;
			vm.WizardData.SelectedLengthFields = selectedLengthFields;
			// Unlike the feature-count page, index 0 is stored when fields exist but nothing is
			// selected. With 3 fields and SelectedIndex -1 the stored value is 0; with 0 fields it
			// is -1.
			vm.WizardData.SelectedLengthFieldIndex = vm.LengthFields.Count == 0 ? -1 : LengthFieldsDataGrid.SelectedIndex == -1 ? 0 : LengthFieldsDataGrid.SelectedIndex;
		}

		private void SelectionMethodComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// always force it the first value
			SelectionMethodComboBox.SelectedIndex = 0;
		}
	}
}
