/*
 * Code-behind for the modify-controller control; it only loads its XAML-defined layout.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal partial class ModifyControllerView : System.Windows.Controls.UserControl
  {
    public ModifyControllerView()
    {
      InitializeComponent();
    }
  }
}
