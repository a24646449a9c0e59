/*
 * Hosts a category suggestion template editor whose view model is assigned as DataContext and
 * initialized each time the view raises Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Indoors
{
	internal partial class EditCategorySuggestionTemplateView : EditCategoryPropertyBaseView
	{
		public EditCategorySuggestionTemplateView()
		{
			InitializeComponent();
		}

		public EditCategorySuggestionTemplateView(ref EditCategorySuggestionTemplateViewModel viewModel)
		{
			InitializeComponent();

			DataContext = viewModel;
		}

		private void EditCategorySuggestionTemplateView_Loaded(object sender, RoutedEventArgs e)
		{
			EditCategoryPropertyBaseViewModel viewModel = DataContext as EditCategoryPropertyBaseViewModel;
			// A null or mismatched DataContext makes the cast yield null, and no initialization
			// happens.
			if (viewModel != null)
				viewModel.Initialize();
		}
	}
}
