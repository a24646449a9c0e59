using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>The coordinates method of an event edit: a route and an x, y (and z) for one end of the event.</summary>
  internal partial class CoordinatesControl : UserControl
  {
    public CoordinatesControl()
    {
      InitializeComponent();
      DataContext = new CoordinatesControlViewModel();
    }
  }
}
