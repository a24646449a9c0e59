using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The route and measure method of an event edit: a route (typed, with the network's routes
  /// suggested as it is typed) and a measure on it for one end of the event.
  /// </summary>
  internal partial class RouteAndMeasureControl : UserControl
  {
    public RouteAndMeasureControl()
    {
      InitializeComponent();
      DataContext = new RouteAndMeasureControlViewModel();
    }

    /// <summary>Each key typed in a route box searches the routes that hold the text.</summary>
    private void Route_KeyUp(object sender, KeyEventArgs e)
    {
      if (DataContext is not RouteAndMeasureControlViewModel vm)
        return;
      string text = sender is ComboBox comboBox ? comboBox.Text : (sender as TextBox)?.Text;
      vm.SearchRoutesByPrefixAsync(text);
    }
  }
}
