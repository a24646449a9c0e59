using Microsoft.Win32;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  /// <summary>
  /// modal window for Image Support Data Node value.
  /// </summary>
  internal partial class ImageSupportDataNodeValueView : MetroWindow
  {
    public ImageSupportDataNodeValueView()
    {
      // Builds the visual tree declared in the matching XAML file.
      InitializeComponent();
    }
  }
}
