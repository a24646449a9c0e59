/*
 * Code-behind for a WPF user control whose only work is building its XAML-defined visual tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for OrthoWksImageCollectionOptionsView.xaml
  /// </summary>
  internal partial class OrthoWksImageCollectionOptionsView : UserControl
  {
    public OrthoWksImageCollectionOptionsView()
    {
      // Loads the compiled XAML markup; named elements stay null until this call returns.
      InitializeComponent();
    }
  }
}
