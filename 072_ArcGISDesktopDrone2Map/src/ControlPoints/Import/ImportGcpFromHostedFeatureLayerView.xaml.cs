/*
 * Code-behind for a WPF user control whose only logic is loading its XAML-defined layout when
 * constructed.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Import
{
  /// <summary>
  /// Interaction logic for ImportGcpFromHostedFeatureLayerView.xaml
  /// </summary>
  public partial class ImportGcpFromHostedFeatureLayerView : UserControl
  {
    public ImportGcpFromHostedFeatureLayerView()
    {
      // Must run before any named XAML element is touched, since it builds the visual tree.
      InitializeComponent();
    }
  }
}
