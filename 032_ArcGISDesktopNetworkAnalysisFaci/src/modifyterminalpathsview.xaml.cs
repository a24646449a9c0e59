/*
 * Code-behind for the terminal paths control; it only loads its XAML-defined layout.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class ModifyTerminalPathsView : System.Windows.Controls.UserControl
  {
    public ModifyTerminalPathsView()
    {
      InitializeComponent();
    }
  }
}
