/*
 * Hosts a field mappings editor for a category; the view model passed in becomes DataContext and
 * is initialized when WPF raises Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Interaction logic for EditCategoryFieldMappingsView.xaml
	/// </summary>
	internal partial class EditCategoryFieldMappingsView : EditCategoryPropertyBaseView
	{
		public EditCategoryFieldMappingsView()
		{
			InitializeComponent();
		}

		public EditCategoryFieldMappingsView(ref EditCategoryFieldMappingsViewModel viewModel)
		{
			InitializeComponent();

			DataContext = viewModel;
		}

		private void EditCategoryFieldMappingsView_Loaded(object sender, RoutedEventArgs e)
		{
			// Loaded can be raised again if the view re-enters the visual tree, so Initialize may
			// run more than once.
			EditCategoryPropertyBaseViewModel viewModel = DataContext as EditCategoryPropertyBaseViewModel;
			if (viewModel != null)
				viewModel.Initialize();
		}
	}
}
