using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for MapImageProperties.xaml
  /// </summary>
  internal partial class MapImageProperties : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Loads the map, data, query and dynamic workspace checkboxes from XAML.
    /// </summary>
    public MapImageProperties()
    {
      InitializeComponent();
    }
  }
}
