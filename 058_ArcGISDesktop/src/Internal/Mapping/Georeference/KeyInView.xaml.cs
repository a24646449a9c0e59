using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  /// <summary>
  /// Interaction logic for KeyInView.xaml
  /// </summary>
  public partial class KeyInView : MetroWindow
  {
    /// <summary>
    /// Window whose content comes entirely from its XAML markup.
    /// </summary>
    public KeyInView()
    {
      InitializeComponent();
    }
  }
}
