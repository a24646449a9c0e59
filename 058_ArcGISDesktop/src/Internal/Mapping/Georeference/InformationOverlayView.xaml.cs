using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  /// <summary>
  /// Interaction logic for InformationOverlayView.xaml
  /// </summary>
  public partial class InformationOverlayView : UserControl
  {
    /// <summary>
    /// Overlay view whose content comes entirely from its XAML markup.
    /// </summary>
    public InformationOverlayView()
    {
      InitializeComponent();
    }
  }
}
