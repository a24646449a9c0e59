/*
 * UserControl code-behind whose constructor only calls InitializeComponent, building the controls
 * declared in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for RealityProdsAdvancedPropsPageView.xaml
  /// </summary>
  internal partial class RealityProdsAdvancedPropsPageView : UserControl
  {
    public RealityProdsAdvancedPropsPageView()
    {
      InitializeComponent();
    }
  }
}
