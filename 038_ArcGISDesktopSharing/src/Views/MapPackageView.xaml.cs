using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for MapPackageView.xaml
  /// </summary>
  internal partial class MapPackageView : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Builds the layout from XAML; this view has no code-behind logic.
    /// </summary>
    public MapPackageView()
    {
      InitializeComponent();
    }
  }
}
