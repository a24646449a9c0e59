/*
 * Code-behind for the terminal connections control; it only loads its XAML-defined layout.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal partial class ModifyTerminalConnectionsView : System.Windows.Controls.UserControl
  {
    public ModifyTerminalConnectionsView()
    {
      InitializeComponent();
    }
  }
}
