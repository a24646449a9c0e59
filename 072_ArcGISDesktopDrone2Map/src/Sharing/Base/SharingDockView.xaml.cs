namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for SharingDockView.xaml
  /// </summary>
  public partial class SharingDockView : UserControl
  {
    public SharingDockView()
    {
      // Must run first; it builds the XAML-declared content of the control.
      InitializeComponent();
    }
  }
}
