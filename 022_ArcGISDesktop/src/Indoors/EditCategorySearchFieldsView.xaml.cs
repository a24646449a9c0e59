/*
 * Hosts a category search fields editor; its view model, given at construction, serves as
 * DataContext and is initialized on Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Interaction logic for EditCategorySearchFieldsView.xaml
	/// </summary>
	internal partial class EditCategorySearchFieldsView : EditCategoryPropertyBaseView
	{
		/// <summary>
		/// Without an argument the DataContext is left untouched here, so initialization depends on
		/// one being supplied otherwise.
		/// </summary>
		public EditCategorySearchFieldsView()
		{
			InitializeComponent();
		}

		public EditCategorySearchFieldsView(ref EditCategorySearchFieldsViewModel viewModel)
		{
			InitializeComponent();

			DataContext = viewModel;
		}

		private void EditCategorySearchFieldsView_Loaded(object sender, RoutedEventArgs e)
		{
			EditCategoryPropertyBaseViewModel viewModel = DataContext as EditCategoryPropertyBaseViewModel;
			if (viewModel != null)
				viewModel.Initialize();
		}
	}
}
