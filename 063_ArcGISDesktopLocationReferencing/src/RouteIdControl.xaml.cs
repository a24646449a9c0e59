using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The route id boxes that the route edit views hold; the control makes its own view model, which
  /// the view hands to its view model after InitializeComponent.
  /// </summary>
  internal partial class RouteIdControl
  {
    public RouteIdControl()
    {
      InitializeComponent();
      var viewModel = new RouteIdControlViewModel();
      viewModel.PropertyChanged += ViewModel_PropertyChanged;
      DataContext = viewModel;
      ShowBoxes(viewModel);
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(RouteIdControlViewModel.IsAutoGenerateRouteId) || e.PropertyName == nameof(RouteIdControlViewModel.IsMultiFieldRouteId))
        ShowBoxes((RouteIdControlViewModel)sender);
    }

    /// <summary>The id box shows where the id is typed in; a multi-field id shows one box a field instead.</summary>
    private void ShowBoxes(RouteIdControlViewModel viewModel)
    {
      routeIdPanel.Visibility = viewModel.IsAutoGenerateRouteId ? Visibility.Collapsed : Visibility.Visible;
      routeIdBox.Visibility = viewModel.IsMultiFieldRouteId ? Visibility.Collapsed : Visibility.Visible;
    }
  }
}
