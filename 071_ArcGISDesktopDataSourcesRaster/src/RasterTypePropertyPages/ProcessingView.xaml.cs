/*
 * Code-behind for the processing property page view; its constructor only loads the components
 * defined in XAML.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// Interaction logic for ProcessingView.xaml
  /// </summary>
  internal partial class ProcessingPageView : UserControl
  {
    public ProcessingPageView()
    {
      InitializeComponent();
    }

  }
}
