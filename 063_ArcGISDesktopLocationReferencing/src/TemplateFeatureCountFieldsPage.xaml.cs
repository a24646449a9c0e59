/*
 * Code-behind for the feature-count-fields wizard page. Each Loaded event links the footer view
 * model and calls Init. Grid selection changes rebuild the list of selected field rows in the
 * shared wizard data, and the selection method combo box is held at its first entry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
	/// <summary>
	/// Interaction logic for TemplateFeatureCountFieldsPage.xaml
	/// </summary>
	internal partial class TemplateFeatureCountFieldsPage : BaseWizardPageView<TemplateFeatureCountFieldsPageVM>
	{
		public TemplateFeatureCountFieldsPage()
		{
			InitializeComponent();
		}

		private void BaseWizardPageView_Loaded(object sender, RoutedEventArgs e)
		{
			var dataContext = DataContext as BaseWizardPageVM;
			dataContext.TemplateWizardPageFooterVM = TemplateWizardPageFooter.DataContext as TemplateWizardPageFooterVM;
			dataContext.Init();
		}

		private void FeatureCountFieldsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			List<TemplateFeatureCountField> selectedFeatureCountFields = new List<TemplateFeatureCountField>();

			// Only cells that have a column contribute. Each selected cell adds its row's item, so
			// a row with several selected cells appears several times.
			foreach (DataGridCellInfo item in FeatureCountFieldsDataGrid.SelectedCells)
			{
				if (item.Column != null)
				{
					// selected fields
					var selectedFeatureCountField = (TemplateFeatureCountField)item.Column.GetCellContent(item.Item).DataContext;
					selectedFeatureCountFields.Add(selectedFeatureCountField);
				}
			}

			BaseWizardPageVM vm = DataContext as BaseWizardPageVM;
			vm.WizardData.SelectedFeatureCountFields = selectedFeatureCountFields;
			// With no fields the index is -1. Otherwise the grid's SelectedIndex is stored
			// unchanged, and that is also -1 when nothing is selected.
			vm.WizardData.SelectedFeatureCountFieldIndex = vm.FeatureCountFields.Count == 0 ? -1 : FeatureCountFieldsDataGrid.SelectedIndex;
		}

		/// <summary>
		/// Resetting the index raises SelectionChanged again only when the value actually changes,
		/// so the reset settles after one extra call.
		/// </summary>
		private void SelectionMethodComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// always force it the first value
			SelectionMethodComboBox.SelectedIndex = 0;
		}
	}
}
