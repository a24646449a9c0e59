/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML
 * markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
internal partial class PortalItemDefaultsPageView : UserControl
{
  public PortalItemDefaultsPageView()
  {
    InitializeComponent();
  }
}
