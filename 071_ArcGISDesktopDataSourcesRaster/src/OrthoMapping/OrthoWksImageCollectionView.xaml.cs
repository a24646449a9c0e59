/*
 * Code-behind for a WPF user control whose constructor only loads the control's markup-defined
 * content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for OrthoWksImageCollectionView.xaml
  /// </summary>
  internal partial class OrthoWksImageCollectionView : UserControl
  {
    public OrthoWksImageCollectionView()
    {
      InitializeComponent();
    }
  }
}
