/*
 * Event handler for a resource dictionary that collapses data grid columns when the grid's view
 * model turns off symbology picker properties or color picking.
 */
using ArcGIS.Desktop.Framework;
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  internal class ClassifyColorizerViewHelper : ResourceDictionary
  {
    public void AdaptToReclassifyContext(object sender, RoutedEventArgs e)
    {
      var dataGrid = sender as DataGrid;
      // Returns without changes unless the sender's DataContext is a ClassifyColorizerViewModel.
      var vm = (dataGrid as FrameworkElement)?.DataContext as ClassifyColorizerViewModel;
      if (vm == null)
        return;

      // Columns are only collapsed here and never made visible again.
      if (!vm.CanShowSymbologyPickerProps)
        dataGrid.Columns[2].Visibility = Visibility.Collapsed;

      if (!vm.CanPickColors)
        dataGrid.Columns[0].Visibility = Visibility.Collapsed;
    }
  }
}
