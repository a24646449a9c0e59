using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
  /// <summary>
  /// Interaction logic for BDCFilterView.xaml
  /// </summary>
  internal partial class BDCFilterView : UserControl
  {
    public BDCFilterView()
    {
      // Applies the compiled BDCFilterView.xaml markup; without this call it is never loaded.
      InitializeComponent();
    }
  }
}
