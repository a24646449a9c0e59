/*
 * WPF user control code-behind whose only logic loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for OrthoProdConfigurationView.xaml
  /// </summary>
  internal partial class OrthoProdConfigurationView : UserControl
  {
    public OrthoProdConfigurationView()
    {
      // Named XAML elements stay unset until this call has run.
      InitializeComponent();
    }
  }
}
