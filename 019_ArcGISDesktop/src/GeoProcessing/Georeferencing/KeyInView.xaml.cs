using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.GeoProcessing.Georeferencing
{
  /// <summary>
  /// Interaction logic for KeyInView.xaml
  /// </summary>
  internal partial class KeyInView : MetroWindow
  {
    public KeyInView()
    {
      // Loads the markup; named elements stay null until this call runs.
      InitializeComponent();
    }

  }
}
