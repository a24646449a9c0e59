/*
 * Code-behind for a WPF view that takes its view model as its DataContext and asks that view model
 * to initialize itself once the view has loaded; the parameterless constructor leaves DataContext
 * unset.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Interaction logic for EditCategorySuggestionTemplateView.xaml
  /// </summary>
  internal partial class EditCategorySuggestionTemplateView
  {
    public EditCategorySuggestionTemplateView()
    {
      InitializeComponent();
    }

    public EditCategorySuggestionTemplateView(ref EditCategorySuggestionTemplateViewModel viewModel)
    {
      this.InitializeComponent();
      this.DataContext = viewModel;
    }

    private void EditCategorySuggestionTemplateView_Loaded(object sender, RoutedEventArgs e)
    {
      // If DataContext is null or of any other type, the cast yields null and the handler does
      // nothing.
      EditCategoryPropertyBaseViewModel viewmodel = this.DataContext as EditCategoryPropertyBaseViewModel;
      if (viewmodel != null)
      {
        viewmodel.Initialize();
      }
    }
  }
}
