/*
 * Code-behind for the unit ID operations pane; it only loads its XAML-defined layout.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal partial class UnitIDOperationsPaneView : System.Windows.Controls.UserControl
  {
    public UnitIDOperationsPaneView()
    {
      InitializeComponent();
    }
  }
}
