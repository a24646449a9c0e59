namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Voxel
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for DisplayView.xaml
  /// </summary>
  internal partial class DisplayView : UserControl
  {
    /// <summary>
    /// Builds the controls declared in DisplayView.xaml.
    /// </summary>
    internal DisplayView()
    {
      this.InitializeComponent();
    }
  }
}
