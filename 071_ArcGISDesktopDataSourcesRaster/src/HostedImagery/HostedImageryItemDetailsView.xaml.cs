/*
 * Code-behind for a WPF user control whose content comes entirely from its paired XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// Interaction logic for HostedImageryItemDetailsView.xaml
  /// </summary>
  internal partial class HostedImageryItemDetailsView : UserControl
  {
    public HostedImageryItemDetailsView()
    {
      // Loads the XAML content; named elements stay null until this call runs.
      InitializeComponent();
    }
  }
}
