/*
 * Provides a WPF user control whose code-behind only builds the layout declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for OrthoProdDEMsView.xaml
  /// </summary>
  internal partial class OrthoProdDEMsView : UserControl
  {
    public OrthoProdDEMsView()
    {
      // Without this call the XAML-declared elements are never created.
      InitializeComponent();
    }
  }
}
