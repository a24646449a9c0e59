using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for ProjectPackageView.xaml
  /// </summary>
  internal partial class ProjectPackageView : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Loads the layout holding the project package content host from XAML.
    /// </summary>
    public ProjectPackageView()
    {
      InitializeComponent();
    }
  }
}
