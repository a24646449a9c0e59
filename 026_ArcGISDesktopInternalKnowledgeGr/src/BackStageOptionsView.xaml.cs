using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for BackStageOptionsView.xaml
  /// </summary>
  internal sealed partial class BackStageOptionsView : UserControl
  {
    public BackStageOptionsView()
    {
      // Loads the XAML; until then the named list and limit fields are null.
      InitializeComponent();
    }
  }
}
