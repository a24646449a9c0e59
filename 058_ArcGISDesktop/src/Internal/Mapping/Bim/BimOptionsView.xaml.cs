using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Bim
{
  /// <summary>
  /// Interaction logic for BimOptionsView.xaml
  /// </summary>
  internal partial class BimOptionsView : UserControl
  {
    public BimOptionsView()
    {
      // Content comes entirely from the view's XAML markup.
      InitializeComponent();
    }
  }
}
