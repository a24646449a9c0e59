using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
  /// <summary>
  /// Interaction logic for BDCFileView.xaml
  /// </summary>
  internal partial class BDCFileView : UserControl
  {
    public BDCFileView()
    {
      // Applies the compiled BDCFileView.xaml markup; without this call it is never loaded.
      InitializeComponent();
    }
  }
}
