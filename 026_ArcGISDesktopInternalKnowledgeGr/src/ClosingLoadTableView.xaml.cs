using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for ClosingLoadTableView.xaml
  /// </summary>
  internal partial class ClosingLoadTableView : MetroWindow
  {
    public ClosingLoadTableView()
    {
      // Loads the window layout from ClosingLoadTableView.xaml.
      InitializeComponent();
    }
  }
}
