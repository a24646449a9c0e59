namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Voxel
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for ElevationView.xaml
  /// </summary>
  internal partial class ElevationView : UserControl
  {
    /// <summary>
    /// Builds the controls declared in ElevationView.xaml.
    /// </summary>
    internal ElevationView()
    {
      this.InitializeComponent();
    }
  }
}
