/*
 * Field-mappings editor view: it makes the passed view model its DataContext and initializes that
 * view model when the view loads.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Interaction logic for EditCategoryFieldMappingsView.xaml
  /// </summary>
  internal partial class EditCategoryFieldMappingsView : EditCategoryPropertyBaseView
  {
    public EditCategoryFieldMappingsView()
    {
      this.InitializeComponent();
    }

		public EditCategoryFieldMappingsView(ref EditCategoryFieldMappingsViewModel viewModel) : this()
    {
      this.DataContext = viewModel;
    }

		/// <summary>
		/// Loaded can fire more than once, so the view model's Initialize must tolerate repeated
		/// calls.
		/// </summary>
		void EditCategoryFieldMappingsView_Loaded(object sender, RoutedEventArgs e)
    {
      var viewModel = this.DataContext as EditCategoryPropertyBaseViewModel;

      if (viewModel != null)
      {
        viewModel.Initialize();
      }
    }
  }
}
