/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for OrthoProdPointCloudView.xaml
  /// </summary>
  internal partial class OrthoProdPointCloudView : UserControl
  {
    public OrthoProdPointCloudView()
    {
      // Named XAML elements stay null until this call builds them.
      InitializeComponent();
    }
  }
}
