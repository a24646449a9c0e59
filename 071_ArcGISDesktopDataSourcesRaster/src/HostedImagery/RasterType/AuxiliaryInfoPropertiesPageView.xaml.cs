/*
 * Code-behind for a WPF user control that adds no logic beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery.RasterType
{
  /// <summary>
  /// Interaction logic for AuxiliaryInfoPropertiesPageView.xaml
  /// </summary>
  internal partial class AuxiliaryInfoPropertiesPageView : UserControl
  {
    public AuxiliaryInfoPropertiesPageView()
    {
      // Builds the controls defined in XAML; without this call the view shows nothing.
      InitializeComponent();
    }
  }
}
