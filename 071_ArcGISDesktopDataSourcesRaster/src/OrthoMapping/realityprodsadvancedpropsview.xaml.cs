/*
 * UserControl code-behind whose only work is the constructor's InitializeComponent call, which
 * loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for RealityProdsAdvancedPropsView.xaml
  /// </summary>
  internal partial class RealityProdsAdvancedPropsView : UserControl
  {
    public RealityProdsAdvancedPropsView()
    {
      InitializeComponent();
    }
  }
}
