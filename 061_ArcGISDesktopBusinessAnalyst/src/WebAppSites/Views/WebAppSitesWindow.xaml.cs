using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Views
{
  /// <summary>
  /// The Web App sites browser: the portal's projects under their category, the chosen project's
  /// sites to check; OK takes the checked sites.
  /// </summary>
  internal partial class WebAppSitesWindow : ProWindow
  {
    private readonly WebAppSitesViewModel _viewModel;

    public WebAppSitesWindow(WebAppSitesViewModel viewModel)
    {
      InitializeComponent();
      _viewModel = viewModel;
      DataContext = viewModel;
      CollectionViewSource.GetDefaultView(viewModel.Projects).GroupDescriptions.Add(new PropertyGroupDescription(nameof(WebAppProjectViewModel.Category)));
    }

    private void OK_Click(object sender, RoutedEventArgs e)
    {
      if (_viewModel.Sites.Any(site => site.IsChecked == true))
        DialogResult = true;
    }
  }
}
