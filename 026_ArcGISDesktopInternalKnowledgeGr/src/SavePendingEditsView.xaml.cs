using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for SavePendingEditsView.xaml
  /// </summary>
  internal partial class SavePendingEditsView : MetroWindow
  {
    public SavePendingEditsView()
    {
      // Loads the window layout from SavePendingEditsView.xaml.
      InitializeComponent();
    }
  }
}
