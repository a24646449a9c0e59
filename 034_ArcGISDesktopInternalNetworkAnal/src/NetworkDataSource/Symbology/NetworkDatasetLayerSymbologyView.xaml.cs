/*
 * WPF user control code-behind that only loads its XAML-defined layout and adds no behavior of its
 * own.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>
  /// Interaction logic for NetworkDatasetLayerSymbologyView.xaml
  /// </summary>
  internal sealed partial class NetworkDatasetLayerSymbologyView : UserControl
  {
    public NetworkDatasetLayerSymbologyView()
    {
      // Builds the content declared in the XAML; without this call the control would show nothing.
      this.InitializeComponent();
    }
  }
}
