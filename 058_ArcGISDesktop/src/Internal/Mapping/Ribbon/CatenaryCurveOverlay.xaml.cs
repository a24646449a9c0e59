using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// Interaction logic for CatenaryCurveOverlay.xaml
  /// </summary>
  public partial class CatenaryCurveOverlay : UserControl
  {
    /// <summary>
    /// Code-behind only loads the XAML and holds no logic.
    /// </summary>
    public CatenaryCurveOverlay()
    {
      InitializeComponent();
    }
  }
}
