/*
 * Code-behind for the save-before-build window; it only loads its XAML-defined content.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Views
{
  internal partial class SaveBeforeBuildView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public SaveBeforeBuildView()
    {
      InitializeComponent();
    }
  }
}
