using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// Interaction logic for SimulationActiveView.xaml
  /// </summary>
  internal partial class SimulationActiveView : UserControl
  {
    /// <summary>
    /// The markup declares no content, so this control renders empty.
    /// </summary>
    public SimulationActiveView()
    {
      InitializeComponent();
    }
  }
}
