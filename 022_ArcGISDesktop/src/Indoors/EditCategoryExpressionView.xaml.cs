/*
 * Hosts a category expression editor that uses its view model as DataContext and asks it to
 * initialize once the view loads.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Interaction logic for EditCategoryExpressionView.xaml
	/// </summary>
	internal partial class EditCategoryExpressionView : EditCategoryPropertyBaseView
	{
		public EditCategoryExpressionView()
		{
			InitializeComponent();
		}

		public EditCategoryExpressionView(ref EditCategoryExpressionViewModel viewModel)
		{
			InitializeComponent();

			DataContext = viewModel;
		}

		private void EditCategoryExpressionView_Loaded(object sender, RoutedEventArgs e)
		{
			EditCategoryPropertyBaseViewModel viewModel = DataContext as EditCategoryPropertyBaseViewModel;
			// The as cast yields null when DataContext is unset or of another type, so Initialize
			// is then skipped.
			if (viewModel != null)
				viewModel.Initialize();
		}
	}
}
