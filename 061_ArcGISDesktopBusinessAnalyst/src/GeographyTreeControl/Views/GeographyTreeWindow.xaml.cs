using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.ViewModels;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Views
{
  /// <summary>
  /// The geography tree dialog: a double click opens a unit's units, Back goes up; OK takes the
  /// chosen unit.
  /// </summary>
  internal partial class GeographyTreeWindow : ProWindow
  {
    private readonly GeographyTreeViewModel _viewModel;

    public GeographyTreeWindow(GeographyTreeViewModel viewModel)
    {
      InitializeComponent();
      _viewModel = viewModel;
      DataContext = viewModel;
    }

    private async void Units_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      await _viewModel.OpenAsync(_viewModel.SelectedUnit);
    }

    private async void Back_Click(object sender, RoutedEventArgs e)
    {
      await _viewModel.BackAsync();
    }

    private void OK_Click(object sender, RoutedEventArgs e)
    {
      if (_viewModel.GetGeoUnit() != null)
        DialogResult = true;
    }
  }
}
