/*
 * Code-behind for the icon editing view: it binds the supplied view model and initializes it when
 * the view loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
  internal partial class EditCategoryIconsView : EditCategoryPropertyBaseView
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="EditCategoryIconsView"/> class.
    /// </summary>
    public EditCategoryIconsView()
    {
      InitializeComponent();
    }

    public EditCategoryIconsView(ref EditCategoryIconsViewModel viewModel)
    {
      InitializeComponent();
      DataContext = viewModel;
    }

    private void EditCategoryIconsView_Loaded(object sender, RoutedEventArgs e)
    {
      // Any EditCategoryPropertyBaseViewModel works here; with no DataContext nothing runs.
      var thisPane = DataContext as EditCategoryPropertyBaseViewModel;
      thisPane?.Initialize();
    }
  }
}
