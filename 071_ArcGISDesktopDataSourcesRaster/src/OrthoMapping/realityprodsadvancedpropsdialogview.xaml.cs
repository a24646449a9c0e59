/*
 * Code-behind for a MetroWindow dialog; its constructor loads the layout and controls declared in
 * the matching XAML through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for RealityProdsAdvancedPropsDialogView.xaml
  /// </summary>
  internal partial class RealityProdsAdvancedPropsDialogView : MetroWindow
  {
    public RealityProdsAdvancedPropsDialogView()
    {
      InitializeComponent();
    }
  }
}
