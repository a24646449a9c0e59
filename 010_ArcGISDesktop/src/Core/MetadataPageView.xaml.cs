using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for MetadataPageView.xaml
  /// </summary>
  internal partial class MetadataPageView : UserControl
  {
    /// <summary>
    /// Holds the summary box and tag control, with no code-behind logic.
    /// </summary>
    public MetadataPageView()
    {
      InitializeComponent();
    }
  }
}
