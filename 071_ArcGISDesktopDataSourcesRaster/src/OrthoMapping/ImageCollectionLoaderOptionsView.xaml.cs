/*
 * WPF user control whose content is defined by its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class ImageCollectionLoaderOptionsView : UserControl
  {
    public ImageCollectionLoaderOptionsView()
    {
      // Loads that markup, so named elements exist only after this call.
      InitializeComponent();
    }
  }
}
