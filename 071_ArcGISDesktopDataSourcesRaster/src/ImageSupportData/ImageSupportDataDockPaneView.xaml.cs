/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  internal partial class ImageSupportDataDockPaneView : UserControl
  {
    public ImageSupportDataDockPaneView()
    {
      InitializeComponent();
    }
  }
}
