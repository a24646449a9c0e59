namespace ArcGIS.Desktop.Intelligence.Views
{
  using System.Windows;
  using System.Windows.Controls;
  using ArcGIS.Desktop.Framework.Controls;

  /// <summary>
  /// Interaction logic for CreateLinkSetView.xaml
  /// </summary>
  internal partial class CreateLinkSetView : ProWindow
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public CreateLinkSetView()
    {
      // Loads the XAML markup; without this call the window has no layout.
      InitializeComponent();
    }
  }
}
