/*
 * Code-behind for the image support data property page view.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  internal partial class ImageSupportDataPropertyPageView : UserControl
  {
    public ImageSupportDataPropertyPageView()
    {
      InitializeComponent();
    }
  }
}
