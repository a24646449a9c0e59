using System.Windows.Controls;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Interaction logic for AssociationsView.xaml
  /// </summary>
  internal partial class AssociationsView : UserControl
  {
    /// <summary>
    /// The XAML holds only an empty Grid, so nothing here needs wiring.
    /// </summary>
    public AssociationsView()
    {
      InitializeComponent();
    }
  }
}
