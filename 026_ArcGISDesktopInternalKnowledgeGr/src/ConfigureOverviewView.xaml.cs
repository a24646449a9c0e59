using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for ConfigureOverviewView.xaml
  /// </summary>
  public partial class ConfigureOverviewView : UserControl
  {
    public ConfigureOverviewView()
    {
      // Creates popupsOptionControl from the markup; the field stays null until this runs.
      InitializeComponent();
    }
  }
}
