using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata
{
  /// <summary>
  /// Interaction logic for MetadataEditPaneView.xaml
  /// </summary>
  internal partial class MetadataEditPaneView : UserControl
  {
    public MetadataEditPaneView()
    {
      // Loads the XAML layout; named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
