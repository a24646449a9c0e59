/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// Interaction logic for MDFunctionTemplatesView.xaml
  /// </summary>
  internal partial class MDFunctionTemplatesView : UserControl
  {
    public MDFunctionTemplatesView()
    {
      // Builds the visual tree from the XAML, so named elements exist only after this call.
      InitializeComponent();
    }
  }
}
