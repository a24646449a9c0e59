/*
 * Code-behind for a window whose content comes entirely from its markup, loaded by
 * InitializeComponent.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class ElevationVCSView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public ElevationVCSView()
    {
      InitializeComponent();
    }
  }
}
