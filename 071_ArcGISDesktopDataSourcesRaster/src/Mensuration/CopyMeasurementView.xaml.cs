/*
 * Code-behind for a MetroWindow whose constructor only loads the content defined in its XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// Interaction logic for CopyMeasurementView.xaml
  /// </summary>
  internal partial class CopyMeasurementView : MetroWindow
  {
    public CopyMeasurementView()
    {
      InitializeComponent();
    }
  }
}
